/*
 * Spins drive wheels from a speed vector and sets steer wheels to a clamped steer angle plus the
 * same accumulated spin. The first frame with either array assigned caches the counts. After that,
 * each frame applies the rotation with a time step clamped to at most 0.1 seconds.
 */
using UnityEngine;

public class RotateWheels : MonoBehaviour
{
    [SerializeField]
    private Transform[] _driveWheels;
    [SerializeField]
    private Transform[] _steerWheels;

    /// <summary>
    /// Rotation rate per axis, scaled by SpeedMultiplier; only x feeds the steer wheels' spin.
    /// </summary>
    public Vector3  Speed = Vector3.zero;
    public float    SpeedMultiplier = 360.0f;
    public float    SteerAngle;
    public float    MinSteer = -45;
    public float    MaxSteer = 45;

    private float           _rotationAngle;

    private Vector3         _rot;

    private int             _totalDriveWheels;
    private int             _totalSteerWheels;
    private int             _index;

    private float           _deltaTime;
    private float           _step;
    private Vector3         _currentRotation = Vector3.zero;

    private STATE _state;

	// Update is called once per frame
	void Update()
    {
        switch (_state)
        {
            case STATE.LIMBO:
            {
                // Stays in LIMBO until at least one array is assigned; arrays replaced later keep
                // the counts cached here.
                if (_driveWheels != null || _steerWheels != null)
                {
                    if (_driveWheels != null)
                    {
                        _totalDriveWheels = _driveWheels.Length;
                    }
                    if (_steerWheels != null)
                    {
                        _totalSteerWheels = _steerWheels.Length;
                    }

                    _state = STATE.ROTATING;
                }
            }
            break;

            case STATE.ROTATING:
            {
                _deltaTime = Time.deltaTime;
                // Negative or large frame times become 0.1, so a hitch cannot produce a large
                // jump.
                if (_deltaTime > 0.1f || _deltaTime < 0.0f)
                {
                    _deltaTime = 0.1f;
                }
                // Example: Speed.x 1, a 0.02 s frame and multiplier 360 give 7.2 degrees this
                // frame.
                _currentRotation = Speed * _deltaTime * SpeedMultiplier;

                _rotationAngle += _currentRotation.x;

                // Keeps the accumulated angle within one turn either way, wrapping by a single
                // 360-degree step per frame.
                if (_rotationAngle >= 360)
                {
                    _rotationAngle -= 360;
                }
                if (_rotationAngle <= -360)
                {
                    _rotationAngle += 360;
                }

                // ROTATE DRIVE WHEELS
                for (_index = 0; _index < _totalDriveWheels; _index++)
                {
                    _driveWheels[_index].Rotate(_currentRotation, Space.Self);
                }

                // STEER
                _rot.x = _rotationAngle;
                // Example with the default limits: a SteerAngle of 60 gives 45, and -50 gives -45.
                if (SteerAngle < MinSteer)
                {
                    _rot.y = MinSteer;
                }
                else if (SteerAngle > MaxSteer)
                {
                    _rot.y = MaxSteer;
                }
                else
                {
                    _rot.y = SteerAngle;
                }
                _rot.z = 0;

                // ROTATE STEER WHEELS
                for (_index = 0; _index < _totalSteerWheels; _index++)
                {
                    // Steer wheels get absolute angles, while drive wheels rotate by a further
                    // step each frame.
                    _steerWheels[_index].localEulerAngles = _rot;
                }
            }
            break;
        }
    }

    #region RATATOUILLES___________
    private enum STATE
    {
        LIMBO,
        ROTATING,
    }
    #endregion RATATOUILLES________
} // class RotateWheels

/******	EOF	*****/
