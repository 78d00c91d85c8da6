/*
 * Moves a camera in LateUpdate to follow a target, with the strategy picked by _mode. Drag and
 * Ahead read the target in the tracking plane's local space and turn that offset into a
 * translation in the camera's own space. LOCK places the camera at a fixed world offset from the
 * target. LateUpdate runs after every Update, so the target has already moved that frame.
 */
using UnityEngine;

public class Tracker : MonoBehaviour {
    [SerializeField]
    private Transform _camera;
    [SerializeField]
    private Transform _target;
    [SerializeField]
    private Transform _trackingPlane;

    private enum MODE {
        DRAG, AHEAD, LOCK, TEST
    };

    public float HalfWidth;
    public float HalfHeight;
    [SerializeField]
    private MODE _mode;

    [SerializeField]
    private float _speedX = 10.0f;
    [SerializeField]
    private float _speedZ = 10.0f;

    [SerializeField]
    private float _speed = 0.1f;
    [SerializeField]
    private float _lockOffsetX = 50.0f;
    [SerializeField]
    private float _lockOffsetZ = 50.0f;

    /// <summary>
    /// Per-frame steps for Drag. Track overwrites them on every call before they are used, so they
    /// carry nothing between frames.
    /// </summary>
    private float _directionX = 1.0f;
    private float _directionZ = 1.0f;

    private enum AHEAD_STATE {
        IDLE, FORWARD, BACKWARD
    }

    [SerializeField]
    private AHEAD_STATE _stateX;
    [SerializeField]
    private AHEAD_STATE _stateZ;

    private void LateUpdate() {
        switch (_mode) {
        case MODE.DRAG:
            Drag();
            break;
        case MODE.AHEAD:
            Ahead();
            break;
        case MODE.LOCK:
            Lock2();
            break;
        case MODE.TEST:
            Test();
            break;
        }
    }

    private void OnDrawGizmos() {
    }

    private void Lock() {
        Vector3 localPos;

        Vector3 newPos = Vector3.zero;

        localPos = _trackingPlane.InverseTransformPoint(_target.position);

        newPos.x = localPos.x;
        newPos.z = localPos.z;


        _camera.Translate(newPos, Space.Self);
    }

    private void Lock2() {
        Vector3 newPos = _target.position;
        newPos.x += _lockOffsetX;
        newPos.z += _lockOffsetZ;
        // Keeps the camera's current height, so only the horizontal position follows the target.
        newPos.y = _camera.transform .position.y;

        _camera.transform.position = newPos;
    }

    private void Test() {
        // Slides the camera along world -X at 75 units per second, using smoothDeltaTime.
        float dist = (75.0f * Time.smoothDeltaTime);
        _camera.transform.Translate(-1.0f * dist, 0.0f, 0.0f, Space.World);
    }

    private void Drag() {
        Vector3 localPos;

        Vector3 newPos = Vector3.zero;

        localPos = _trackingPlane.InverseTransformPoint(_target.position);

        float distX = localPos.x;
        float distZ = localPos.z;

        Track(distX, ref _directionX, HalfWidth);
        Track(distZ, ref _directionZ, HalfHeight);

        // The raw overshoot is the step, with no speed factor or delta time, so the move size does
        // not depend on frame rate.
        newPos.x = _directionX;
        newPos.z = _directionZ;


        _camera.Translate(newPos, Space.Self);
    }

    /// <summary>
    /// Dead-zone rule: a distance inside ±range gives 0, otherwise it gives the amount beyond the
    /// edge with its sign kept. With range 5, a distance of 8 gives 3 and -7 gives -2.
    /// </summary>
    private void Track(float distance, ref float direction, float range) {
        if (distance > range || distance < -range) {
            if (distance > range) {
                direction = distance - range;
            } else {
                direction = distance + range;
            }
        } else {
            direction = 0.0f;
        }
    }

    private void Ahead() {
        Vector3 localPos;

        Vector3 newPos = Vector3.zero;

        localPos = _trackingPlane.InverseTransformPoint(_target.position);

        float distX = localPos.x;
        float distZ = localPos.z;

        // Each axis keeps its own AHEAD_STATE, so X and Z can lead in different directions at the
        // same time.
        newPos.x = TrackAhead(ref _stateX, distX, _speedX);
        newPos.z = TrackAhead(ref _stateZ, distZ, _speedZ);

        _camera.Translate(newPos, Space.Self);
    }

    /// <summary>
    /// Per-axis state machine that follows the target once it passes twice HalfWidth, then keeps
    /// creeping at speed so the camera leads it. HalfWidth is used for both axes, even for Z.
    /// </summary>
    private float TrackAhead(ref AHEAD_STATE state, float localPos, float speed) {
        float direction = 0.0f;
        float delta = Time.deltaTime;

        // A negative frame time would reverse the creep, so it is treated as zero.
        if (delta < 0.0f) {
            delta = 0.0f;
        }

        switch (state) {
        case AHEAD_STATE.IDLE:
            if (localPos > HalfWidth * 2.0f) {
                state = AHEAD_STATE.FORWARD;
            } else if (localPos < -(HalfWidth * 2.0f)) {
                state = AHEAD_STATE.BACKWARD;
            }
            break;
        case AHEAD_STATE.FORWARD:
            if (localPos < -(HalfWidth * 2.0f)) {
                state = AHEAD_STATE.BACKWARD;
            } else {
                if (localPos > HalfWidth * 2.0f) {
                    // Example with HalfWidth 5, speed 10 and delta 0.02: localPos 12 gives 12 - 10
                    // = 2, and the creep adds 0.2 for a step of 2.2.
                    direction = (localPos - HalfWidth * 2.0f);
                }

                // The creep continues until the target falls behind -HalfWidth, so the camera
                // keeps moving forward ahead of the target.
                if (localPos > (-HalfWidth)) {
                    direction += (speed * delta);
                }

                // Clamping stops a FORWARD axis from ever stepping backward. To reverse, the
                // target must first cross -2·HalfWidth and switch the state.
                if (direction < 0.0f) {
                    direction = 0.0f;
                }
            }
            break;
        case AHEAD_STATE.BACKWARD:
            if (localPos > HalfWidth * 2.0f) {
                state = AHEAD_STATE.FORWARD;
            } else {
                if (localPos < (-HalfWidth * 2.0f)) {
                    direction = (localPos + HalfWidth * 2.0f);
                }

                if (localPos < HalfWidth) {
                    direction -= (speed * delta);
                }

                if (direction > 0.0f) {
                    direction = 0.0f;
                }
            }
            break;
        }

        return direction;
    }
}
