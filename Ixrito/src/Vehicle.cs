/*
 * Drives the player's vehicle from joystick input through a NavMeshAgent and manages which of
 * several vehicle models is in use. MainLoop turns the stick into an on-screen cursor, a turret
 * angle and an agent destination. It then passes the agent's speed to the current model for
 * animation and sound. StopCar and StartCar switch the agent, weapons and cursor off and on.
 * SetNextModel, SetPrevModel, SelectModel and ShowAllModels cycle, lay out and save the chosen
 * model, and unlocking goes through the persistence manager.
 */
using UnityEngine;
using UnityEngine.AI;
using BloodDrift;

public class Vehicle : MonoBehaviour {
    private enum CURSOR_STATE {
        INVISIBLE, VISIBLE
    }

    [SerializeField]
    private NavMeshAgent _nav;
    [SerializeField]
    private Transform _cursor;
    [SerializeField]
    private JoyStick _input;
    [SerializeField]
    private VehicleModel[] _models;
    [SerializeField]
    private Rigidbody _body;
    [SerializeField]
    private Transform _smoke;
    [SerializeField]
    private MachineGun _machineGun;
    [SerializeField]
    private Blades _blades;
    [SerializeField]
    private RaptorManager _raptors;
    [SerializeField]
    private MineLayer _mineLayer;
    [SerializeField]
    private Transform _leftBlade;
    [SerializeField]
    private Transform _rightBlade;

    public Transform Target;

    private int _currentModel;
    private int _totalModels;

    private Quaternion _startQuaternion;

    private float _cursorDistance = 20.0f;

    /// <summary>
    /// Mirrors whether the cursor object is active, so SetActive is called only when visibility
    /// changes.
    /// </summary>
    private CURSOR_STATE _cursorState;

    private void Start() {
        _totalModels = _models.Length;
        // A -45 degree turn about Y maps the stick axes onto the world. MainLoop applies it to
        // every input.
        _startQuaternion = Quaternion.AngleAxis(-45.0f, Vector3.up);

        _cursor.gameObject.SetActive(false);

        _cursorState = CURSOR_STATE.INVISIBLE;
    }

    public void MainLoop() {
        Vector3 direction = Vector3.zero;
        direction.x = _input.Direction.x;
        direction.z = _input.Direction.y;
        direction.y = 0.0f;

        direction = _startQuaternion * direction;

        Vector3 cursorPos;
        Vector3 cursorTest = this.transform.position + (direction * _cursorDistance);

        // Signed angle from the stick direction to the vehicle's forward about Y. Its negation
        // drives the turret.
        float angle = Vector3.SignedAngle(direction, this.transform.forward, Vector3.up);

        // With no input the direction is zero, so the destination below becomes the vehicle's own
        // position and the turret is centered.
        if (direction.x == 0.0f && direction.z == 0.0f) {
            if (_cursorState == CURSOR_STATE.VISIBLE) {
                _cursor.gameObject.SetActive(false);
                _cursorState = CURSOR_STATE.INVISIBLE;
            }
            _models[_currentModel].SetTurret(0.0f);
        } else {
            if (_cursorState == CURSOR_STATE.INVISIBLE) {
                _cursor.gameObject.SetActive(true);
                _cursorState = CURSOR_STATE.VISIBLE;
            }
            _models[_currentModel].SetTurret(-angle);
        }

        // Limits the steering target to at most 90 degrees off the vehicle's forward. Example: an
        // angle of -120 rotates direction by -30, leaving -90, so the agent heads sideways instead
        // of straight back.
        if (angle < -90.0f) {
            direction = Quaternion.AngleAxis(angle + 90.0f, Vector3.up) * direction;
            angle = Vector3.SignedAngle(direction, this.transform.forward, Vector3.up);
        } else if (angle > 90.0f) {
            direction = Quaternion.AngleAxis(angle - 90.0f, Vector3.up) * direction;
            angle = Vector3.SignedAngle(direction, this.transform.forward, Vector3.up);
        }


        cursorPos = this.transform.position + (direction * _cursorDistance);

        // The cursor shows the unclamped stick direction, while the agent is sent to the clamped
        // point.
        _cursor.position = cursorTest;

        if (_nav.enabled) {
            _nav.destination = cursorPos;
        }


        _models[_currentModel].SetSpeed(_nav.velocity.magnitude);
    }

    public void StopCar() {
        // The agent is told to stop only while it is enabled, and is then disabled. The model,
        // weapons and cursor are reset as well.
        if (_nav.enabled) {
            _nav.isStopped = true;
        }
        _nav.enabled = false;
        _input.ResetPos();

        _models[_currentModel].SetTurret(0.0f);
        _models[_currentModel].SetSpeed(0.0f);
        _machineGun.Stop();
        _raptors.Stop();
        _blades.Stop();
        _mineLayer.Stop();

        _cursor.gameObject.SetActive(false);
        _cursorState = CURSOR_STATE.INVISIBLE;
    }

    public void StartCar() {
        // Enabling comes first, so isStopped is set on an active agent.
        _nav.enabled = true;
        _nav.isStopped = false;
        _cursor.position = this.transform.position;

        _cursor.gameObject.SetActive(false);
        _cursorState = CURSOR_STATE.INVISIBLE;
    }

    [ContextMenu("SET TARGET")]
    private void SetTarget() {
        if(Target != null) {
            _nav.destination = Target.position;
        }
    }

    private void SetModel() {
        // Applies the model's navigation settings, moves the smoke and both blades onto the
        // model's mount points and takes its cursor distance. SetModelPos runs even when the index
        // is out of range.
        if (_currentModel >= 0 && _currentModel < _totalModels) {
            VehicleModel model = _models[_currentModel];

            _nav.agentTypeID = model.AgentTypeID;
            _nav.speed = model.Speed;
            _nav.angularSpeed = model.AngularSpeed;
            _nav.acceleration = model.Acceleration;

            if (model.TailPipe == null) {
                _smoke.gameObject.SetActive(false);
            } else {
                _smoke.gameObject.SetActive(true);
                _smoke.parent = model.TailPipe;
                _smoke.localPosition = Vector3.zero;
            }

            _machineGun.SetBarrels(model.GunBarrels);

            // Both blade animations run at double speed. The clip is looked up by name, and
            // inactive children are included.
            _leftBlade.GetComponentInChildren<Animation>(true)["Take 001"].speed = 2.0f;
            _rightBlade.GetComponentInChildren<Animation>(true)["Take 001"].speed = 2.0f;

            _leftBlade.parent = model.LeftBladeParent;
            _rightBlade.parent = model.RightBladeParent;
            _leftBlade.localPosition = Vector3.zero;
            _leftBlade.localScale = Vector3.one;
            _rightBlade.localPosition = Vector3.zero;
            _rightBlade.localScale = Vector3.one;

            _cursorDistance = model.CursorDistance;

            model.gameObject.SetActive(true);
            model.SetSpeed(0.0f);
        }

        SetModelPos();
    }

    private void DisableModel() {
        if (_currentModel >= 0 && _currentModel < _totalModels) {
            VehicleModel model = _models[_currentModel];

            model.StopSound();
        }
    }

    [ContextMenu("SET NextModel")]
    public void SetNextModel() {
        DisableModel();

        // Index changes wrap around: with 3 models, next from 2 goes to 0, and previous from 0
        // goes to 2.
        if (_currentModel < _totalModels - 1) {
            _currentModel++;
        } else {
            _currentModel = 0;
        }

        SetModel();
    }

    [ContextMenu("SET PrevModel")]
    public void SetPrevModel() {
        DisableModel();
        
        if (_currentModel > 0) {
            _currentModel--;
        } else {
            _currentModel = _totalModels - 1;
        }

        SetModel();
    }

    public void SelectModel() {
        // Leaves only the chosen model active and saves its index as the selected vehicle.
        for (int i = 0; i < _totalModels; i++) {
            _models[i].gameObject.SetActive(i == _currentModel);
        }

        Ixrito.Persistence.PersistenceManager<PersistentData>.Data.SelectedVehicleIndex = _currentModel;
        Ixrito.Persistence.PersistenceManager<PersistentData>.Save(false);
    }

    public void ShowAllModels() {
        // Restores the saved index and shows every model with the material for its lock state. It
        // then lays them out with the current model at the origin.
        _currentModel = Ixrito.Persistence.PersistenceManager<PersistentData>.Data.SelectedVehicleIndex;
        for (int i = 0; i < _totalModels; i++) {
            _models[i].gameObject.SetActive(true);
            _models[i].SetMaterial();
        }

        SetModelPos();
        SetModel();
    }

    private void SetModelPos() {
        int i;

        Vector3 modelPos = Vector3.zero;

        float Offset = 15.0f;

        // Models sit on a diagonal, 20 apart in X and 15 apart in Z, shifted so the current one is
        // at local zero. Example: current 2 gives (-40,0,-30), (-20,0,-15), (0,0,0).
        modelPos.x = _currentModel * -20;
        modelPos.z = _currentModel * -Offset;

        for (i = 0; i < _totalModels; i++) {
            _models[i].transform.localPosition = modelPos;

            modelPos.x += 20.0f;
            modelPos.z += Offset;
        }
    }

    public bool CurrentModelLocked() {
        return Ixrito.Persistence.PersistenceManager<PersistentData>.ItemIsLocked(_models[_currentModel].Lock);
    }

    public float GetComboChainTime() {
        return _models[_currentModel].ComboChainTime;
    }

    public int LockedModels() {
        int locked = 0;

        for (int i = 0; i < _totalModels; i++) {
            if (Ixrito.Persistence.PersistenceManager<PersistentData>.ItemIsLocked(_models[i].Lock)) {
                locked++;
            }
        }

        return locked;
    }

    public int UnlockRandomModel() {
        int index = -1;
        int i;

        int lockedModels = 0;

        lockedModels = LockedModels();

        int selection;

        // Picks the n-th locked model in array order. Example: locked models at 1 and 4 with
        // selection 1 give index 4. With nothing locked the loop never matches and -1 is returned.
        selection = Random.Range(0, lockedModels);

        int found = 0;

        bool stop = false;

        for (i = 0; !stop && i < _totalModels; i++) {
            if (Ixrito.Persistence.PersistenceManager<PersistentData>.ItemIsLocked(_models[i].Lock)) {
                if (selection == found) {
                    index = i;

                    Ixrito.Persistence.PersistenceManager<PersistentData>.UnlockItemWithBlocks(_models[i].Lock);
                    
                    stop = true;
                } else {
                    found++;
                }
            }
        }

        return index;
    }

    public void EnableTireTrack() {
        _models[_currentModel].EnableTireTrack();
    }

    public void ActivatePowerUp(PowerUpSettings powerupSettings) {
        // Each power-up type first configures its component from the settings and then starts it.
        // Any other type is ignored.
        switch (powerupSettings.Type) {
        case PowerUpPickUp.PICKUP.BLADES:
            _blades.Set(powerupSettings);
            _blades.Activate();
            break;
        case PowerUpPickUp.PICKUP.GUN:
            _machineGun.Set(powerupSettings);
            _machineGun.Fire();
            break;
        case PowerUpPickUp.PICKUP.EGG:
            _raptors.Set(powerupSettings);
            _raptors.Activate();
            break;
        case PowerUpPickUp.PICKUP.MINES:
            _mineLayer.Set(powerupSettings);
            _mineLayer.Activate();
            break;
        }
    }
}
