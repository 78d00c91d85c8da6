/*
 * Sets every listed wheel's yaw to a given angle, keeping its current x and z rotation.
 */
using UnityEngine;

public class SteerWheels : MonoBehaviour
{
    [SerializeField]
    private Transform[] _wheels;

    private int         _index;
    private int         _totalWheels = -1;

    private Vector3     _rot;

    public void SetWheels(float angle)
    {
        if (_wheels != null)
        {
            // The count is cached on the first call, so later changes to the array length are not
            // seen.
            if (_totalWheels < 0)
            {
                _totalWheels = _wheels.Length;
            }

            for (_index = 0; _index < _totalWheels; _index++)
            {
                _rot = _wheels[_index].localRotation.eulerAngles;
                _wheels[_index].localRotation = Quaternion.Euler(_rot.x, angle, _rot.z);
            }
        }
    }
} // class SteerWheels
