/*
 * Pause menu whose only behavior is showing the language button when Texts supports more than one
 * language and hiding it otherwise. The check runs each time the menu is shown, and an unassigned
 * button is skipped. The other callbacks return true or do nothing.
 */
using UnityEngine;
using Ixrito.UI.Menu;
using Ixrito.GPG;

public class PauseMenu : MenuBase
{
	#region MEMBERS /////////////////////////////////////////////////////////////////////////////////
	[SerializeField]
	private GameObject	_languageButton;
	[SerializeField]
	private GameObject	_achievementsButton;
	[SerializeField]
	private GameObject	_highScorebutton;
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
		if (show == true)
		{
			if (_languageButton != null)
			{
				if ( Ixrito.Language.Texts.SupportedNumberOfLanguages() > 1)
				{
					_languageButton.SetActive(true);
				}
				else
				{
					_languageButton.SetActive(false);
				}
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
