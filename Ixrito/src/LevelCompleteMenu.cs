/*
 * Each time this menu is shown, it fills one text mesh per track with that track's stored high
 * score. The other menu callbacks are empty or return true straight away.
 */
using UnityEngine;
using Ixrito.UI.Menu;
using Ixrito.Core;
using Ixrito.Persistence;

/// <summary>
/// This class holds the logic for displaying the stored high score of each track.
/// </summary>
public class LevelCompleteMenu : MenuBase
{
    [SerializeField]
    private TextMesh[] _trackScore;

    protected override bool HidingCallback()
    {
        return true;
    }

    protected override bool InitializingUpdateCallback()
    {
        return true;
    }

    protected override void ResetEventsCallback()
    {
    }

    protected override void ShowCallback( bool show )
    {
        if (show)
        {
            // The loop runs over the text meshes, not the score list. HighScore must have at least
            // as many entries as _trackScore, and index i in both refers to the same track.
            for (int TrackIndex = 0; TrackIndex < _trackScore.Length; ++TrackIndex)
            {
                _trackScore[TrackIndex].text = PersistenceManager<PersistentData>.Data.HighScore[TrackIndex].ToString();
            }
        }

    }

    protected override void ShowingUpdateCallback()
    {
    }

    protected override bool UnveilingUpdateCallback()
    {
        return true;
    }

}
