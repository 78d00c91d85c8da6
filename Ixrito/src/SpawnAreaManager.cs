/*
 * Picks a random point from one of the child spawn areas.
 */
using UnityEngine;

public class SpawnAreaManager : MonoBehaviour
{
    private SpawnArea[] _areas;
    private int         _totalAreas;

    public void GetRandomPoint(ref Vector3 pos)
    {
        // Children are collected on the first call only, and each area is equally likely
        // regardless of its size.
        if (_areas == null)
        {
            _areas = GetComponentsInChildren<SpawnArea>();
            _totalAreas = _areas.Length;
        }

        if (_areas != null)
        {
            int i = Random.Range(0, _totalAreas);
            _areas[i].GetRandomPoint(ref pos);
        }
    }
} // Class SpawnAreaManager
