/*
 * In-game HUD menu. ShowCallback chooses which panels are visible for the current Game mode. The
 * game then pushes values through the Set methods, which rewrite TextMesh labels. Health, score
 * and high score are written to every label in their arrays, so all copies always show the same
 * text. Only ShowCallback acts on MenuBase state changes; the other callbacks finish immediately.
 */
using UnityEngine;
using Ixrito.UI.Menu;
using Ixrito.GameFrameWork;

public class InGameMenu : MenuBase
{
	#region ENUMS /////////////////////////////////////////////////////////////////////////////////////
	public enum MODE
	{
		HIGH_SCORE,
		FREE_ROAM
	};
	#endregion

	#region MEMBERS /////////////////////////////////////////////////////////////////////////////////
	[SerializeField]
	private GameObject	_healthRoot;
	[SerializeField]
	private TextMesh[]	_health;
	[SerializeField]
	private TextMesh[]	_score;
	[SerializeField]
	private TextMesh[]	_hiScore;
	[SerializeField]
	private TextMesh	_combo;
	[SerializeField]
	private TextMesh	_comboShadow;
	[SerializeField]
	private GameObject	_comboLabel;
	[SerializeField]
	private GameObject	_levelContainer;
	[SerializeField]
	private TextMesh	_level;
	[SerializeField]
	private TextMesh	_levelProgress;
	#endregion

	#region METHODS ///////////////////////////////////////////////////////////////////////////////////
	protected override bool InitializingUpdateCallback()
	{
		return true;
	}

	protected override void ShowingUpdateCallback()
	{
	}
	
	protected override void ShowCallback(bool show)
	{
		if (show)
		{
			// Free roam hides both health and level; level mode shows both; any other mode shows
			// health only.
			if (Game.GameMode == Game.GAME_MODE.FREE_ROAM)
			{
				_healthRoot.SetActive(false);
				_levelContainer.SetActive(false);
			}
			else
			{
				_healthRoot.SetActive(true);
				if (Game.GameMode == Game.GAME_MODE.HIGHSCORE_LEVELS)
				{
					_levelContainer.SetActive(true);
				}
				else
				{
					_levelContainer.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// A combo shows only for values above 1; 0 or 1 clears both texts and hides the label, so a
	/// single hit never displays a combo.
	/// </summary>
	public void SetCombo(int combo)
	{
		if (combo > 1)
		{
			_comboLabel.SetActive(true);
			_combo.text = "" + combo;
			_comboShadow.text = "" + combo;
		}
		else
		{
			_combo.text = string.Empty;
			_comboShadow.text = string.Empty;
			_comboLabel.SetActive(false);
		}
	}

	/// <summary>
	/// Health is treated as a time in seconds and formatted like the game-over timer: 61.25 gives
	/// 01:01:25, and negative values clamp to 00:00:00.
	/// </summary>
	public void SetHealth(float health)
	{
		int minutes, seconds, hundredths;
		int length, i;

		if (health < 0f)
		{
			health = 0f;
		}

		minutes = (int)(health/60f);
		seconds = (int)(health - minutes * 60);
		hundredths = (int)((health - (int)health) * 100f);

		length = _health.Length;

		// Every label receives the same string; an empty array updates nothing.
		for (i = 0; i < length; i++)
		{
			_health[i].text = "" + minutes.ToString("D2") + ":" + seconds.ToString("D2") + ":" + hundredths.ToString("D2");
		}
	}

	public void SetScore(int score)
	{
		int length, i;
		length = _score.Length;
		for (i = 0; i < length; i++)
		{
			_score[i].text = score.ToString();
		}
	}

	public void SetHiScore(int score)
	{
		int length, i;
		length = _hiScore.Length;
		for (i = 0; i < length; i++)
		{
			_hiScore[i].text = score.ToString();
		}
	}

	public void SetLevel(int level)
	{
		_level.text = level.ToString();
	}

	/// <summary>
	/// Shown as current/target, for example 3/10; the two values are not checked against each
	/// other.
	/// </summary>
	public void SetLevelProgress(int current, int target)
	{
		_levelProgress.text = current.ToString() + "/" + target.ToString();
	}

	protected override bool UnveilingUpdateCallback()
	{
		return true;
	}

	protected override bool HidingCallback()
	{	
		return true;
	}
	
	protected override void ResetEventsCallback()
	{
	}
	#endregion
}
