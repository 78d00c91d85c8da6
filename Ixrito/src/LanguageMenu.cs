/*
 * Language picker menu. When shown, each button whose ID maps to a language is activated only if
 * Texts marks that language as supported. Buttons with other IDs keep whatever active state they
 * had. The other callbacks return true or do nothing, so MenuBase moves through its states
 * immediately.
 */
using UnityEngine;
using Ixrito.UI.Menu;
using Ixrito.Language;

public class LanguageMenu : MenuBase
{
	#region METHODS ///////////////////////////////////////////////////////////////////////////////////
	protected override void ShowCallback(bool show)
	{
		if (show == true)
		{
			int i;

			for (i = 0; i < _buttons.Length; i++)
			{
				int language;
				// Button IDs map to LANGUAGE values; unmatched IDs get LANGUAGE.NONE.
				switch(_buttons[i].ID)
				{
				case (int)MenuButtons.ENGLISH:
					language = (int)LANGUAGE.ENGLISH;
					break;
				case (int)MenuButtons.FRENCH:
					language = (int)LANGUAGE.FRENCH;
					break;
				case (int)MenuButtons.ITALIAN:
					language = (int)LANGUAGE.ITALIAN;
					break;
				case (int)MenuButtons.GERMAN:
					language = (int)LANGUAGE.GERMAN;
					break;
				case (int)MenuButtons.SPANISH:
					language = (int)LANGUAGE.SPANISH;
					break;
				case (int)MenuButtons.PORTUGUESE:
					language = (int)LANGUAGE.PORTUGUESE;
					break;
				case (int)MenuButtons.RUSSIAN:
					language = (int)LANGUAGE.RUSSIAN;
					break;
				case (int)MenuButtons.CHINESE:
					language = (int)LANGUAGE.CHINESE;
					break;
				case (int)MenuButtons.DUTCH:
					language = (int)LANGUAGE.DUTCH;
					break;
				default:
					language = (int)LANGUAGE.NONE;
					break;
				}

				// A value below zero skips the button and leaves its active state untouched; any
				// other value must be a valid index into Texts.SupportedLanguages.
				if (language >= 0)
				{
					if (Texts.SupportedLanguages[language] == true)
					{
						_buttons[i].gameObject.SetActive(true);
					}
					else
					{
						_buttons[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}

	protected override bool InitializingUpdateCallback()
	{
		return true;
	}

	protected override bool UnveilingUpdateCallback()
	{
		return true;
	}
	
	protected override void ShowingUpdateCallback()
	{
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
