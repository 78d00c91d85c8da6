/*
 * Switches the active track by copying that track's start, tracker and spawn-area references into
 * public fields and moving the zombie pool to the track's pool position.
 */
using UnityEngine;
using Ixrito.ResourceManagement;

public class TrackManager : MonoBehaviour {
    [SerializeField]
    private Track[] _tracks;

    public int CurrentTrackIndex = -1;

    public Transform StartPos;
    public Transform TrackerPos;
    public SpawnAreaManager SpawnAreas;

    [SerializeField]
    private Pool _zombiePool;

    public void SetTrack(int trackIndex) {
        CurrentTrackIndex = trackIndex;

        Track track = _tracks[trackIndex];

        StartPos = track.StartPos;
        TrackerPos = track.TrackerPos;

        _zombiePool.transform.position = track.ZombiePoolPos.position;

        SpawnAreas = track.SpawnAreas;
    }

    public Transform GetTrackCenter() {
        // Needs SetTrack to have been called first, because with the initial index of -1 the array
        // lookup throws.
        return _tracks[CurrentTrackIndex].Center;
    }
}
