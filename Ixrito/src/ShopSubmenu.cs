/*
 * Shows or hides the shop panel and, on showing, chooses which buttons and texts appear from the
 * platform and from the ad and purchase state. Visibility is decided only when Show(true) is
 * called, so state that changes while the panel is open is not reflected until it is shown again.
 */
using UnityEngine;
using Ixrito;

public class ShopSubmenu : MonoBehaviour
{
    [SerializeField]
    private AdRemover   _adRemover;

    [SerializeField]
    private AdManager   _adManager;

    [SerializeField]
    private GameObject  _removeAdsButton;
    [SerializeField]
    private TextMesh    _removeAdsPrice;

    [SerializeField]
    private GameObject  _delayAdsButton;
    [SerializeField]
    private GameObject  _nextVehicleMessage;
    [SerializeField]
    private Ixrito.Language.MultiLanguageText _delayAdsText;
    [SerializeField]
    private TextMesh    _delayTimeText;
    [SerializeField]
    private TextMesh    _nextTimeText;

    [SerializeField]
    private Vehicle     _vehicle;

    [SerializeField]
    private GameObject  _restorePurchasesButton;

    [SerializeField]
    private GameObject  _ui;

    public void Show(bool show)
    {
        if (show)
        {
            // RESTORE PURCHASES BUTTON
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                _restorePurchasesButton.SetActive(true);
            }
            else
            {
                _restorePurchasesButton.SetActive(false);
            }


            // REMOVE ADS ACTIVATE/DEACTIVATE BUTTON
            if (_adRemover.NoAds())
            {
                _removeAdsButton.SetActive(false);
            }
            else if (_adRemover.IsInitialized())
            {
                _removeAdsButton.SetActive(true);
                _removeAdsPrice.text = _adRemover.GetPrice();
            }
            else
            {
                _removeAdsButton.SetActive(false);
            }

            // ADS ACTIVATE/DEACTIVATE BUTTON
            if (_adManager.IsRewardedReady())
            {
                // While vehicles are locked, the rewarded ad offers a free vehicle; if AdsDelayed
                // reports true, the button gives way to a message showing the time from
                // DelayTimeLeft.
                if (_vehicle.LockedModels() > 0)
                {
                    _delayAdsText.SetText(Ixrito.Language.TEXT_ID.FREE_VEHICLE);
                    if (_adRemover.AdsDelayed())
                    {
                        _delayAdsButton.SetActive(false);
                        _nextVehicleMessage.SetActive(true);
                        _nextTimeText.text = _adRemover.DelayTimeLeft();
                    }
                    else
                    {
                        _delayAdsButton.SetActive(true);
                        _nextVehicleMessage.SetActive(false);
                        _delayTimeText.text = "NOW!";
                    }
                }
                else
                {
                    // REMOVE ADS
                    if (_adRemover.NoAds() == false)
                    {
                        _delayAdsText.SetText(Ixrito.Language.TEXT_ID.REMOVE_ADS_24H);
                        _delayTimeText.text = "24H";
                        _delayAdsButton.SetActive(true);
                        _nextVehicleMessage.SetActive(false);
                    }
                    else
                    {
                        _delayAdsButton.SetActive(false);
                        _nextVehicleMessage.SetActive(false);
                    }
                }
            }   // ADS WATCH
            else
            {
                _delayAdsButton.SetActive(false);
                _nextVehicleMessage.SetActive(false);
            }
            _ui.SetActive(true);
        }
        else
        {
            _ui.SetActive(false);
        }
    }
}
