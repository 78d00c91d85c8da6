/*
 * Handles two cases, chosen by the ID this instance carries. As GAME_OVER_MENU, showing fills the
 * time, score and high-score labels from Game, GameBase and the persisted data, and hiding unmutes
 * the main music. With any other ID, showing plays the overflow sound and mutes the music, so the
 * music stays muted until the game-over menu is hidden. The remaining callbacks return true at
 * once, letting MenuBase move through its states without delay.
 */
using UnityEngine;
using Ixrito.UI.Menu;
using Ixrito.GameFrameWork;
using Ixrito.Persistence;
using Ixrito.Core;
using Ixrito.GPG;

public class GameOverMenu : MenuBase
{
	#region MEMBERS /////////////////////////////////////////////////////////////////////////////////
	[SerializeField]
	private ShopSubmenu _shopSubMenu;
	[SerializeField]
	private TextMesh _score;
	[SerializeField]
	private TextMesh _highScore;
	[SerializeField]
	private TextMesh _timePlayed;
	[SerializeField]
	private TrackManager _trackManager;
	[SerializeField]
	private AudioSource _mainMusic;

	#endregion

	#region METHODS ///////////////////////////////////////////////////////////////////////////////////
	protected override bool HidingCallback()
	{	
		return true;
	}

	protected override bool InitializingUpdateCallback()
	{
		return true;
	}

	protected override void ShowCallback(bool show)
	{		
		// The branch depends on the ID assigned to this instance, so one class serves the
		// game-over screen and any other menu given this component.
		if (ID == MenuID.GAME_OVER_MENU)
		{
			if (show == true)
			{
				int minutes, seconds, hundredths;
				float timePlayed = Game.TimePlayed;

				// Splits seconds into fields: 125.5 gives minutes 2, seconds 5 and hundredths 50,
				// shown as 02:05:50. D2 pads to two digits but does not cut longer values, so 100
				// minutes prints as 100.
				minutes = (int)(timePlayed/60f);
				seconds = (int)(timePlayed - minutes * 60);
				hundredths = (int)((timePlayed - (int)timePlayed) * 100f);

				_timePlayed.text = "" + minutes.ToString("D2") + ":" + seconds.ToString("D2") + ":" + hundredths.ToString("D2");

				_score.text = GameBase.SessionScore.ToString();
				// High scores are stored per track, so CurrentTrackIndex must be a valid index
				// into HighScore.
				_highScore.text = PersistenceManager<PersistentData>.Data.HighScore[_trackManager.CurrentTrackIndex].ToString();
			}
			else
			{
				// Undoes the mute that showing under the other menu ID set.
				_mainMusic.mute = false;
			}
		}
		else
		{
			if (show == true)
			{
				SoundManager.PlaySound(SoundManager.SOUND.OVERFLOW, false);
				_mainMusic.mute = true;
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
	
	protected override void ResetEventsCallback()
	{
	}
	#endregion
}
