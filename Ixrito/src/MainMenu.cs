/*
 * Main menu. On showing, it picks the logo by platform and shows every vehicle model. It shows
 * free roam only when ads are removed in saved data, or when the ad remover is initialized and
 * reports a purchase. It shows the language button only if more than one language is supported,
 * then updates the start button. On both show and hide, it passes the flag to the shop submenu.
 */
using UnityEngine;
using Ixrito.UI.Menu;
using Ixrito.Persistence;
using Ixrito.GPG;

public class MainMenu : MenuBase
{
	#region MEMBERS /////////////////////////////////////////////////////////////////////////////////
	[SerializeField]
	private AdRemover	_adRemover = null;
	[SerializeField]
	private GameObject	_startButton;
	[SerializeField]
	private GameObject	_freeRoamButton;
	[SerializeField]
	private Vehicle		_vehicle;
	[SerializeField]
	private ShopSubmenu	_shopSubMenu;
	[SerializeField]
	private GameObject	_languageButton;
	[SerializeField]
	private GameObject	_achievementsButton;
	[SerializeField]
	private GameObject	_highScorebutton;
	[SerializeField]
	private GameObject _bloodLogo;
	[SerializeField]
	private GameObject _confettiLogo;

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
            // Android shows the confetti logo; every other platform shows the blood logo.
            if (Application.platform == RuntimePlatform.Android)
            {
                _bloodLogo.SetActive(false);
                _confettiLogo.SetActive(true);
            }
            else
            {
                _bloodLogo.SetActive(true);
                _confettiLogo.SetActive(false);
            }

            _vehicle.ShowAllModels();

			// The persisted AdsRemoved flag is checked first; the ad remover is asked about a
			// purchase only after it reports being initialized.
			if (PersistenceManager<PersistentData>.Data.AdsRemoved || (_adRemover.IsInitialized() && _adRemover.Bought()))
			{
				_freeRoamButton.SetActive(true);
			}
			else
			{
				_freeRoamButton.SetActive(false);
			}

			// An unassigned language button is skipped.
			if (_languageButton != null)
			{
				if (Ixrito.Language.Texts.SupportedNumberOfLanguages() > 1)
				{
					_languageButton.SetActive(true);
				}
				else
				{
					_languageButton.SetActive(false);
				}
			}

			// Runs after the free-roam check and hides free roam again if the current vehicle
			// model is locked.
			UpdateStartButton();
		}

		// Runs on hide as well, so the shop submenu follows this menu's visibility.
		_shopSubMenu.Show(show);
	}

	public void UpdateStartButton()
	{
		// A locked model hides both start and free roam; otherwise start shows and free roam
		// follows the same ads rule as ShowCallback.
		if (_vehicle.CurrentModelLocked() == true)
		{
			_startButton.SetActive(false);
			_freeRoamButton.SetActive(false);
		}
		else
		{
			_startButton.SetActive(true);
			if (PersistenceManager<PersistentData>.Data.AdsRemoved || (_adRemover.IsInitialized() && _adRemover.Bought()) )
			{
				_freeRoamButton.SetActive(true);
			}
			else
			{
				_freeRoamButton.SetActive(false);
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
