/*
 * Coordinates a fixed set of MenuBase menus. After Go, it subscribes to block changes, shows the
 * coin count, starts every menu, and waits until all of them report ready. Show requests are
 * queued and taken one per transition: the requested menu gets Show and every other menu gets
 * Hide. A TRANSITIONING frame then clears the flags before the next request is taken. Button-up
 * events from any menu pass through ButtonUpHandler, which handles the sound toggle itself and
 * forwards every ID to OnButtonUp.
 */
using UnityEngine;
using Ixrito.Core;
using System;
using System.Collections.Generic;
using Ixrito.Persistence;

namespace Ixrito.UI.Menu
{
	public class MenuManager : MonoBehaviour
	{
		#region MEMBERS /////////////////////////////////////////////////////////////////////////////////
		[SerializeField]
		private MenuBase[]	_menus;
		private int			_totalMenus;
		[SerializeField]
		private SoundToggle	_soundToggle;
		[SerializeField]
		private TextMesh	_coins;

		private STATE		_state;

		private bool		_go;
		private bool		_hide;
		private bool		_initialized;
		
		public	Action<int>	OnButtonUp;

		/// <summary>
		/// First-in, first-out queue of show requests; Show may be called before initialization,
		/// and requests wait until READY.
		/// </summary>
		private List<SHOW_EVENT>	_showMenu		= new List<SHOW_EVENT>();
		#endregion

		#region METHODS ///////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Runs on the TRANSITIONING and HIDING frames, so a Hide requested in any state other than
		/// SHOWING_MENU is cleared before it can act.
		/// </summary>
		private void ResetEvents()
		{
			_go		= false;
			_hide	= false;
		}

		private void Update()
		{
			switch(_state)
			{
			case STATE.LIMBO:
				// The block-change subscription and the first coin display happen here, before the
				// menus start.
				if (_go == true)
				{
					_go = false;
					PersistenceManager<PersistentData>.OnBlocksChanged += BlockChangeHandler;
					SetCoins(PersistenceManager<PersistentData>.Data.Blocks);
					InitializeMenus();
					_state = STATE.LOADING;
				}
				break;
			case STATE.LOADING:
				// Polled every frame, so loading lasts until the slowest menu finishes
				// initializing.
				if (MenusReady() == true)
				{
					_initialized = true;
					_state = STATE.READY;
				}

				break;
			case STATE.READY:
				if (ShowMenu() == true)
				{
					_state = STATE.TRANSITIONING;
				}

				break;
			// A one-frame pause: flags are cleared, and the next queued request is taken no
			// earlier than the following frame.
			case STATE.TRANSITIONING:
				ResetEvents();
				_state = STATE.SHOWING_MENU;

				break;
			case STATE.SHOWING_MENU:
				// A pending Hide wins over queued Show requests; those stay queued and are shown
				// once the manager is back in READY.
				if (_hide == true)
				{
					HideMenus();
					_state = STATE.HIDING;
				}
				else if (ShowMenu() == true)
				{
					_state = STATE.TRANSITIONING;
				}

				break;
			case STATE.HIDING:
				ResetEvents();
				_state = STATE.READY;

				break;
			default:
				break;
			}
		}

		private void InitializeMenus()
		{
			int i;

			_totalMenus = _menus.Length;
			
			for (i = 0; i < _totalMenus; i++)
			{
				_menus[i].OnMenuButtonUp += ButtonUpHandler;
				_menus[i].Go();
			}
		}

		/// <summary>
		/// Checks every menu without stopping at the first that is not ready; an empty menu array
		/// counts as ready.
		/// </summary>
		private bool MenusReady()
		{
			int i;
			bool ready = true;

			for (i = 0; i < _totalMenus; i++)
			{
				if (_menus[i].IsReady() == false)
				{
					ready = false;
				}
			}

			return ready;
		}

		/// <summary>
		/// Takes only the oldest request per call. If its ID matches no menu, every menu is hidden,
		/// the request is still removed, and false keeps the current state. If several menus share
		/// the ID, all of them are shown.
		/// </summary>
		private bool ShowMenu()
		{
			bool ret = false;

			if (_showMenu.Count > 0)
			{
				int i;
				SHOW_EVENT show = _showMenu[0];
				for (i = 0; i < _totalMenus; i++)
				{
					if (show.ID == _menus[i].ID)
					{
						_menus[i].Show(show.BackButton);
						ret = true;
					}
					else
					{
						_menus[i].Hide();
					}
				}
				_showMenu.RemoveAt(0);
			}

			return ret;
		}

		private void HideMenus()
		{
			int i;
			for (i = 0; i < _totalMenus; i++)
			{
				_menus[i].Hide();
			}
		}
		
		/// <summary>
		/// Read only in LIMBO, so calling it again after start-up does nothing.
		/// </summary>
		public void Go()
		{
			_go = true;
		}

		public bool IsInitialized()
		{
			return _initialized;
		}

		/// <summary>
		/// The back button is shown by default; the flag is handed on to MenuBase.Show.
		/// </summary>
		public void Show(MenuID menu, bool showBackButton = true)
		{
			SHOW_EVENT e = new SHOW_EVENT();
			e.ID = menu;
			e.BackButton = showBackButton;
			_showMenu.Add(e);
		}

		public void Hide()
		{
			_hide = true;
		}

		/// <summary>
		/// The sound toggle is switched here, and its ID is still forwarded to OnButtonUp like any
		/// other.
		/// </summary>
		private void ButtonUpHandler(int buttonID)
		{
			/* Sound toggle button is handled locally in this case. */
			if (buttonID == (int)MenuButtons.SOUND_TOGGLE)
			{
				_soundToggle.Toggle();
			}

			if (OnButtonUp != null)
			{
				OnButtonUp(buttonID);
			}
		}

		public void SetCoins(int coins)
		{
			_coins.text = coins.ToString();
		}

		private void BlockChangeHandler(int blocks)
		{
			SetCoins(blocks);
		}
		#endregion

		#region Structs & Enums ////////////////////////////////////////////////////////////////////
		private enum STATE
		{
			LIMBO,
			LOADING,
			READY,
			TRANSITIONING,
			SHOWING_MENU,
			HIDING
		}

		private struct SHOW_EVENT
		{
			public MenuID ID;
			public bool BackButton;
		}
		#endregion
	}
}
