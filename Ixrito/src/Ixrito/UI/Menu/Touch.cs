using System;
using UnityEngine;

namespace Ixrito.UI.Menu
{
	/// <summary>
	/// A menu button: reports its ID through OnDown when the pointer is pressed on it and through
	/// OnUp when the pointer is released on it.
	/// </summary>
	public class Touch : MonoBehaviour
	{
		#region MEMBERS //////////////////////////////////////////////////////////////////////////
		public	int				ID;

		public	Action<int>		OnDown;
		public	Action<int>		OnUp;
		#endregion

		#region METHODS //////////////////////////////////////////////////////////////////////////
		private void OnMouseDown()
		{
			if (OnDown != null)
			{
				OnDown(ID);
			}
		}

		private void OnMouseUpAsButton()
		{
			if (OnUp != null)
			{
				OnUp(ID);
			}
		}
		#endregion
	}
}
