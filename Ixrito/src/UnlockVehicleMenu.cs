/*
 * Menu screen for unlocking vehicles. While it is shown the main music is muted and a transition
 * sound plays, and ShowModel displays one vehicle model.
 */
using UnityEngine;
using Ixrito.Persistence;
using Ixrito.UI.Menu;
using Ixrito.Core;

public class UnlockVehicleMenu : MenuBase {
    [SerializeField]
    private GameObject[] _models;
    [SerializeField]
    private AudioSource _mainMusic;

    protected override bool HidingCallback() {
        return true;
    }

    protected override bool InitializingUpdateCallback() {
        return true;
    }

    protected override void ResetEventsCallback() {
    }

    protected override void ShowCallback(bool show) {
        if (show) {
            _mainMusic.mute = true;
            SoundManager.PlaySound(SoundManager.SOUND.TRANSITION, false);
        } else {
            _mainMusic.mute = false;
        }
    }

    protected override void ShowingUpdateCallback() {
    }

    protected override bool UnveilingUpdateCallback() {
        return true;
    }

    public void ShowModel(int modelIndex) {
        // Activates only the model at modelIndex and hides the rest. An out-of-range index hides
        // them all.
        for (int i = 0; i < _models.Length; i++) {
            _models[i].SetActive(i == modelIndex);
        }
    }

    [ContextMenu("Addblocks")]
    private void AddBlocks() {
        PersistenceManager<PersistentData>.AddBlocks(100);
    }
}
