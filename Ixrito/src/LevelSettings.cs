/*
 * Per-level values editable in the inspector. Copy overwrites the target's three fields rather
 * than replacing the caller's reference.
 */
using UnityEngine;

[System.Serializable]
public class LevelSettings {
    public int Coins;
    public int ZombiesToKill = 50;
    public int StartTimeInSeconds = 60;

    public void Copy( ref LevelSettings target)
    {
        target.Coins = Coins;
        target.ZombiesToKill = ZombiesToKill;
        target.StartTimeInSeconds = StartTimeInSeconds;
    }
}
