/*
 * A menu with no behaviour of its own: showing it changes nothing, its per-frame callbacks are
 * empty, and its hiding, initializing and unveiling callbacks return true immediately.
 */
using UnityEngine;
using Ixrito.UI.Menu;
using Ixrito.Core;
using Ixrito.Persistence;

public class LevelSelectMenu : MenuBase
{
    protected override bool HidingCallback()
    {
        return true;
    }

    protected override bool InitializingUpdateCallback()
    {
        return true;
    }

    protected override void ShowCallback( bool show )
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

}
