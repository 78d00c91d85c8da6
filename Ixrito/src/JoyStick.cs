using UnityEngine;

/// <summary>
/// This class allows for basic handling of on-screen joy stick inputs for use with navigating a vehicle.
/// Pressing in the lower part of the screen places the stick; Direction is the normalized
/// vector from the stick center to the current pointer position.
/// </summary>
public class JoyStick : MonoBehaviour {
    private enum STATE
    {
        LIMBO,
        UP,
        DOWN
    }

    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private Transform _area;
    [SerializeField]
    private Transform _stick;
    public float AreaRadius = 5;

    private STATE _state;
    public Vector3 Direction = Vector3.zero;

    public void ResetPos()
    {
        _stick.position = _area.position;
        Direction = Vector3.zero;
        _state = STATE.UP;
    }

    private void Update()
    {
        bool Down;
        Vector3 MousePosition = Vector3.zero;
        Vector3 CenterPoint = Vector3.zero;
        Vector3 CurrentPoint = Vector3.zero;

        Down = Input.GetMouseButton(0);

        if (Down)
        {
            MousePosition = Input.mousePosition;
            // Distance from the camera used when turning the screen point into a world point.
            MousePosition.z = 5;
        }

        switch( _state )
        {
            case STATE.LIMBO:
                Direction = Vector3.zero;
                _state = STATE.UP;
                break;
            case STATE.UP:
                if (Down)
                {
                    // Only a press in the lower 60% of the screen (mouse y counts up from the
                    // bottom) places the stick.
                    if (MousePosition.y < Screen.height * 0.6f)
                    {
                        CenterPoint = _camera.ScreenToWorldPoint(MousePosition);
                        _area.position = CenterPoint;
                        _stick.position = CenterPoint;
                        _state = STATE.DOWN;
                    }
                }
                break;
            case STATE.DOWN:
                if (!Down)
                {
                    _stick.position = _area.position;
                    Direction = Vector3.zero;
                    _state = STATE.UP;
                }
                else
                {
                    CenterPoint = _area.position;
                    CurrentPoint = _camera.ScreenToWorldPoint(MousePosition);
                    // Direction is a unit vector even inside the radius, so steering does not
                    // depend on how far the stick is pushed.
                    Direction = (CurrentPoint - CenterPoint).normalized;
                    // cut off at area radius
                    if (Vector3.Distance(CurrentPoint, CenterPoint) > AreaRadius)
                    {
                        // Holds the drawn stick on the edge of the area; Direction stays the same.
                        CurrentPoint = CenterPoint + Direction * AreaRadius;
                    }
                    _stick.position = CurrentPoint;
               }
               break;
        }
    }
}
