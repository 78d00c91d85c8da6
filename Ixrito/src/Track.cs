/*
 * Holds a track's scene reference points and its spawn area manager for other components to read.
 */
using UnityEngine;

public class Track : MonoBehaviour
{
    public Transform        StartPos;
    public Transform        ZombiePoolPos;
    public Transform        TrackerPos;

    public SpawnAreaManager SpawnAreas;

    public Transform        Center;

} // class Track
