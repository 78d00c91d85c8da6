/*
 * Looks up the settings for a 1-based level number and copies them into the caller's object, using
 * fixed fallback values when no entry exists.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
    [SerializeField]
    private LevelSettings[] _levelSettings;

    public void GetLevelSettings( ref LevelSettings settings, int level )
    {
        int LevelSetsCount;

        if (_levelSettings != null)
        {
            LevelSetsCount = _levelSettings.Length;
        }
        else
        {
            LevelSetsCount = 0;
        }
        // Levels count from 1, so level 1 reads entry 0. A null list counts as empty. Level 0, or
        // a level past the end (e.g. level 4 with three entries), gets the fallback below, where
        // Coins equals the level number.
        int Index = level - 1;
        if ( Index >= 0 && Index < LevelSetsCount)
        {
            _levelSettings[Index].Copy( ref settings );
        }
        else
        {
            settings.Coins = level;
            settings.ZombiesToKill = 50;
            settings.StartTimeInSeconds = 10;
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
