/*
 * Holds one vehicle's driving settings and mount points, and drives its visuals and audio from the
 * speed it is given. SetSpeed switches the Animator between Start and Stop and sets the engine and
 * movement pitch. SetTurret turns the turret and the steering. EnableTireTrack requests tire-track
 * colliders, which Update keeps on for a short window. SetMaterial passes the item's lock state to
 * the material setter.
 */
using UnityEngine;
using Ixrito.Persistence;

public class VehicleModel : MonoBehaviour {
    [SerializeField, HideInInspector]
    public int AgentTypeID;
    [SerializeField]
    private Animator _animator;
    public ItemLock Lock;
    public Transform TailPipe;
    public Transform[] GunBarrels;
    public Transform LeftBladeParent;
    public Transform RightBladeParent;
    [SerializeField]
    private MaterialSetter _materialSetter;
    [SerializeField]
    private GameObject[] _tireTrackColliders;
    [SerializeField]
    private Transform _turret;
    [SerializeField]
    private Transform _shadow;
    [SerializeField]
    private AudioSource _engineSound;
    [SerializeField]
    private AudioSource _movementSound;
    [SerializeField]
    private RotateWheels _steer;

    public float ComboChainTime = 2.0f;

    public float Speed = 100.0f;
    public float AngularSpeed = 720.0f;
    public float Acceleration = 200.0f;

    public float CursorDistance = 20.0f;

    public float EngineMinPitch = 0.5f;
    public float MovementMinPitch = 0.5f;

    public float EngineMaxPitch = 1.0f;
    public float MovementMaxPitch = 1.0f;

    private enum STATE {
        TRACKS_OFF, TRACKS_ON
    };
    private STATE _state;

    /// <summary>
    /// Length of each tire-track window, in seconds.
    /// </summary>
    private float _trackTime = 0.25f;
    private float _timeToStopTrack;

    private bool _enableTracks;

    /// <summary>
    /// -1 marks the collider count as not yet read. Update caches the array length on its first
    /// run; a null array leaves it at -1, so the loops are skipped.
    /// </summary>
    private int _totalTrackColliders = -1;

    public void SetMaterial() {
        _materialSetter.SetMaterial(PersistenceManager<PersistentData>.ItemIsLocked(Lock));
    }

    public void EnableTireTrack() {
        _enableTracks = true;
    }

    /// <summary>
    /// The rotation sets both the turret's local yaw and the wheel steering angle. Either part may
    /// be absent.
    /// </summary>
    public void SetTurret(float rotation) {
        if (_turret != null) {
            _turret.localRotation = Quaternion.Euler(0.0f, rotation, 0.0f);
        }

        if (_steer != null) {
            _steer.SteerAngle = rotation;
        }
    }

    public void SetSpeed(float speed) {
        if (_steer != null) {
            _steer.Speed.x = speed;
        }

        // Speeds within ±0.01 count as stopped: the movement sound goes silent and the engine
        // idles at its minimum pitch.
        if (speed < 0.01f && speed > -0.01f) {
            if (_movementSound != null) {
                _movementSound.volume = 0.0f;
            }

            if (_animator != null) {
                _animator.SetBool("Start", false);
                _animator.SetBool("Stop", true);
            }

            if (_engineSound != null) {
                _engineSound.volume = 1.0f;
                _engineSound.pitch = EngineMinPitch;
            }
        } else {
            if (_animator != null) {
                _animator.SetBool("Stop", false);
                _animator.SetBool("Start", true);
            }

            if (_movementSound != null) {
                _movementSound.volume = 1.0f;
                // Pitch is speed divided by top speed, then clamped. Example: Speed 100 and speed
                // 30 give 0.3, raised to the 0.5 minimum; speed 120 gives 1.2, cut to 1.0.
                float pitch = speed / Speed;

                if (pitch < MovementMinPitch) {
                    pitch = MovementMinPitch;
                }

                if (pitch > MovementMaxPitch) {
                    pitch = MovementMaxPitch;
                }

                _movementSound.pitch = pitch;
            }

            if (_engineSound != null) {
                _engineSound.volume = 1.0f;
                float pitch = speed / Speed;

                if (pitch < EngineMinPitch) {
                    pitch = EngineMinPitch;
                }

                if (pitch > EngineMaxPitch) {
                    pitch = EngineMaxPitch;
                }

                _engineSound.pitch = pitch;
            }
        }
    }

    /// <summary>
    /// Silences both audio sources by volume only. Vehicle calls this before switching away from a
    /// model.
    /// </summary>
    public void StopSound() {
        if (_movementSound != null) {
            _movementSound.volume = 0.0f;
        }

        if (_engineSound != null) {
            _engineSound.volume = 0.0f;
        }
    }

    private void Update() {
        int i = 0;
        float currentTime = Time.time;

        if (_totalTrackColliders < 0 && _tireTrackColliders != null) {
            _totalTrackColliders = _tireTrackColliders.Length;
        }

        if (currentTime < 0f) {
            currentTime = 0.0f;
        }

        switch (_state) {
        case STATE.TRACKS_OFF:
            // A request while tracks are off turns every collider on and opens a window of
            // _trackTime from now.
            if (_enableTracks) {
                _enableTracks = false;

                for (i = 0; i < _totalTrackColliders; i++) {
                    _tireTrackColliders[i].SetActive(true);
                }

                _timeToStopTrack = currentTime + _trackTime;

                _state = STATE.TRACKS_ON;
            }
            break;
        case STATE.TRACKS_ON:
            if (_enableTracks) {
                _enableTracks = false;
                // Requests while tracks are on add to the deadline instead of resetting it.
                // Example: tracks on at 10.0 end at 10.25; a request at 10.1 moves the end to
                // 10.5.
                _timeToStopTrack += _trackTime;
            }

            if (currentTime >= _timeToStopTrack) {
                for (i = 0; i < _totalTrackColliders; i++) {
                    _tireTrackColliders[i].SetActive(false);
                }

                _state = STATE.TRACKS_OFF;
            }
            break;
        }
    }
}
