/*
 * A flat rectangle centred on the object, used to pick random points on the XZ plane.
 */
using UnityEngine;

public class SpawnArea : MonoBehaviour
{
    public float Width;
    public float Height;

    private float _widthOffset;
    private float _heightOffset;

    private Vector3 _pos;

    // Use this for initialization
    void Start()
    {
        // Cached once, so moving the object after Start does not move the area, and points drawn
        // before Start are placed relative to the origin.
        _pos = transform.position;

        _widthOffset = -(Width / 2);
        _heightOffset = -(Height / 2);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, new Vector3(Width, 0.0f, Height));
    }

    /// <summary>
    /// Writes only x and z, leaving y as the caller had it. Example: centre x 10 and Width 4 give x
    /// from 8 to 12.
    /// </summary>
    public void GetRandomPoint(ref Vector3 point)
    {
        float x = Random.Range(0, Width);
        float z = Random.Range(0, Height);

        point.x = x + _widthOffset + _pos.x;
        point.z = z + _heightOffset + _pos.z;
    }
} // class SpawnArea
