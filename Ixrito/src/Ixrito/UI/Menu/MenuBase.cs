using UnityEngine;
using System;

namespace Ixrito.UI.Menu
{
	/// <summary>
	/// Per-menu state machine driven from Update: LIMBO, then Go, then INITIALIZING, then HIDDEN,
	/// then Show, UNVEILING, SHOWING, then Hide, HIDING and back to HIDDEN. Requests are flags read
	/// in the next frame.
	/// </summary>
	public abstract class MenuBase : MonoBehaviour 
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////////
		public	MenuID	ID;

		[SerializeField]
		protected	Touch[]	_buttons;
		/// <summary>
		/// Its visibility is set from the showBackButton argument each time the menu finishes
		/// unveiling.
		/// </summary>
		[Header("Only needed if you want to have this menu with and without a back-button.")]
		[Tooltip("Should also be in the Buttons array.")]
		[SerializeField]
		protected	Touch	_backButton;

		[Space(20)]
		[SerializeField]
		protected	GameObject	_ui;	// An encapsulating gameobject for the whole UI of the menu (if any)

		public	Camera		AlignCamera;

		private	STATE		_state;
		private	bool		_go;
		private	bool		_show;
		private	bool		_hide;
		private	bool		_showBackButton;

		protected	int		_lastPressedButtonID	= -1;

		public	Action			OnReady;
		public	Action			OnAppeared;
		public	Action			OnHidden;
		public	Action<int>		OnMenuButtonUp;
		public	Action<int>		OnMenuButtonDown;
		#endregion

		#region METHODS ///////////////////////////////////////////////////////////////////////////////
		protected abstract bool InitializingUpdateCallback();
		protected abstract void ShowCallback(bool show);
		protected abstract bool UnveilingUpdateCallback();
		protected abstract void ShowingUpdateCallback();
		protected abstract bool HidingCallback();
		protected abstract void ResetEventsCallback();

		/// <summary>
		/// Unsubscribes from the buttons so they hold no handlers for a destroyed menu.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if (_buttons != null)
			{
				int i, length;
				
				length = _buttons.Length;
				for (i = 0; i < length; i++)
				{
					_buttons[i].OnUp -= OnButtonUp;
					_buttons[i].OnDown -= OnButtonDown;
				}
			}
		}

		private void InitializeButtons()
		{
			int i;
			AlignToCamera aligner;

			// Buttons are wired only after initialization, so presses before that go unreported.
			for (i = 0; i < _buttons.Length; i++)
			{
				_buttons[i].OnUp	+= OnButtonUp;
				_buttons[i].OnDown	+= OnButtonDown;
				/* If this is a 3D-menu - initialize all subbuttons to call a certain camera
				 * if button hit. The way this is done should work GRWAT for menu with menu-buttons
				 * linking to other 3D-menus. */
				if (AlignCamera != null)
				{
					aligner = _buttons[i].GetComponent<AlignToCamera>();
					if (aligner != null)
					{
						aligner.AlignCamera = AlignCamera;
					}
				}
			}
		}

		private void OnButtonUp(int id)
		{
			// Records the ID before forwarding it, so subclasses can read the last press.
			_lastPressedButtonID = id;
			if (OnMenuButtonUp != null)
			{
				OnMenuButtonUp(id);
			}
		}

		private void OnButtonDown(int id)
		{
			if (OnMenuButtonDown != null)
			{
				OnMenuButtonDown(id);
			}
		}

		/* Called by MenuManager to signal that the Inheriting menu should startup */
		public void Go()
		{
			_go = true;
		}

		public bool IsReady()
		{
			// Ready once initialization has finished; any later state counts, even hidden.
			return (_state != STATE.LIMBO && _state != STATE.INITIALIZING);
		}

		public bool IsVisible()
		{
			return (_state == STATE.SHOWING);
		}

		public void ShowButtons(bool show)
		{
			int i, length;

			if (_buttons == null || _buttons.Length <= 0)
			{
				return;
			}

			length = _buttons.Length;

			for (i = 0; i < length; i++)
			{
				_buttons[i].gameObject.SetActive(show);
			}
		}

		/// <summary>
		/// Only sets a flag; takes effect in a later Update while the menu is HIDDEN.
		/// </summary>
		public void Show(bool showBackButton)
		{
			_show = true;
			_showBackButton = showBackButton;
		}

		public void Hide()
		{
			_hide = true;
		}

		private void ResetEvents()
		{
			// Requests are cleared only after a transition completes; a Hide made during
			// unveiling is kept, and a stale one is cleared when a Show starts.
			_go			= false;
			_show		= false;

			ResetEventsCallback();
		}

		private void Update()
		{
			switch(_state)
			{
			case STATE.LIMBO:
				if (_go == true)
				{
					_go = false;
					_state = STATE.INITIALIZING;
				}

				break;
			case STATE.INITIALIZING:
				if (InitializingUpdateCallback() == true)
				{
					InitializeButtons();

					if (OnReady != null)
					{
						OnReady();
					}

					if (_ui != null)
					{
						// UI starts inactive, so nothing is visible before the first Show.
						_ui.SetActive(false);
					}
					_state = STATE.HIDDEN;
				}

				break;
			case STATE.HIDDEN:
				if (_show == true)
				{
					// ShowCallback(true) runs before unveiling, and the UI is activated only once
					// unveiling ends.
					_hide = false;
					ShowCallback(true);
					_state = STATE.UNVEILING;
				}

				break;
			case STATE.UNVEILING:
				if (UnveilingUpdateCallback() == true)
				{
					ResetEvents();

					if (_backButton != null)
					{
						_backButton.gameObject.SetActive(_showBackButton);
					}

					if (_ui != null)
					{
						_ui.SetActive(true);
					}

					if (OnAppeared != null)
					{
						OnAppeared();
					}
		
					_state = STATE.SHOWING;
				}

				break;
			case STATE.SHOWING:
				if (_hide == true)
				{
					// Hide requests are checked only while SHOWING; in HIDDEN a hide flag stays
					// set until the next Show.
					ShowCallback(false);
					_state = STATE.HIDING;
				}
				else
				{
					ShowingUpdateCallback();
				}

				break;
			case STATE.HIDING:
				if (HidingCallback() == true)
				{
					ResetEvents();
					if (_ui != null)
					{
						_ui.SetActive(false);
					}

					if (OnHidden != null)
					{
						OnHidden();
					}

					_state = STATE.HIDDEN;
				}

				break;
			default:
				break;
			}
		}
		#endregion

		#region ENUMS ////////////////////////////////////////////////////////////////////////////////
		private enum STATE
		{
			LIMBO,				// Minimal state. Waiting for the go to initialize
			INITIALIZING,		// Starting up
			UNVEILING,
			SHOWING,
			HIDING,
			HIDDEN
		}
		#endregion
	}
}
