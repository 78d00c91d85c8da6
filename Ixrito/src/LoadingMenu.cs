/*
 * A MenuBase with no behavior of its own: each callback does nothing, and those returning bool
 * return true. As a result, MenuBase finishes every initializing, unveiling and hiding step on its
 * first frame.
 */
using UnityEngine;
using Ixrito.UI.Menu;
using Ixrito.Language;
using Ixrito.GameFrameWork;
using Ixrito.Core;

public class LoadingMenu : MenuBase
{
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
