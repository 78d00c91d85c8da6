/*
 * Shows one interstitial ad per request through a three-state machine polled in Update. Show only
 * raises a flag; IDLE picks it up and starts a load, LOADING waits for the load callbacks, and
 * SHOWING waits for the ad to close. The ad event handlers only set flags that Update reads on a
 * later frame. Each path out of IDLE, LOADING or SHOWING calls Done, which destroys the ad and
 * raises OnAdDone so the caller can carry on whether or not an ad appeared.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class Admob : MonoBehaviour
{
    public string Android = string.Empty;
    public string IOS = string.Empty;

    /// <summary>
    /// IDLE waits for a Show request, LOADING waits for the load result, and SHOWING waits for the
    /// user to close the ad.
    /// </summary>
    private enum STATE { IDLE, LOADING, SHOWING }
    private STATE _state;

    /// <summary>
    /// Set by Show and cleared only in IDLE, so a Show call made while an ad is loading or showing
    /// stays pending and starts another ad once the state is back to IDLE.
    /// </summary>
    private bool _show;
    private bool _adLoaded;
    private bool _adFailed;
    private bool _adClosed;

    private InterstitialAd _interstitial;

    public System.Action OnAdDone;

    /// <summary>
    /// Clears the flags left by the previous ad, so a stale loaded or closed flag cannot skip the
    /// wait for the new one.
    /// </summary>
    private void ResetEvents()
    {
        _adLoaded = false;
        _adFailed = false;
        _adClosed = false;
    }

    void OnDestroy()
    {
        if(_interstitial != null)
        {
            _interstitial.Destroy();
            _interstitial = null;
        }
    }

    void Update()
    {
        switch(_state)
        {
            case STATE.IDLE:
                if (_show)
                {
                    _show = false;
                    ResetEvents();
                    // LoadAd returns false when there is no network, and Done is then called at
                    // once so OnAdDone still fires.
                    if (LoadAd())
                    {
                        _state = STATE.LOADING;
                    }
                    else
                    {
                        Done();
                    }
                }
                break;
            case STATE.LOADING:
                if(_adLoaded)
                {
                    // Checks IsLoaded again after the loaded event; if it reports false, the
                    // request ends through Done instead of showing.
                    if (_interstitial.IsLoaded())
                    {
                        _interstitial.Show();
                        _state = STATE.SHOWING;
                    }
                    else
                    {
                        Done();
                        _state = STATE.IDLE;
                    }
                }
                else if(_adFailed || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    Done();
                    _state = STATE.IDLE;
                }
                break;
            case STATE.SHOWING:
                // Done waits for the ad to close, so OnAdDone fires once the user has closed it.
                if (_adClosed)
                {
                    Done();
                    _state = STATE.IDLE;
                }
                break;
        }
    }

    /// <summary>
    /// Frees the current ad before notifying, so a handler that calls Show again starts from an
    /// empty slot.
    /// </summary>
    private void Done()
    {
        if(_interstitial != null)
        {
            _interstitial.Destroy();
            _interstitial = null;
        }
        if(OnAdDone != null)
        {
            OnAdDone();
        }
    }

    /// <summary>
    /// Replaces any earlier ad and returns true only when a load request was sent. Every platform
    /// other than Android uses the IOS unit id.
    /// </summary>
    private bool LoadAd()
    {
        bool result = false;

        if(_interstitial != null)
        {
            _interstitial.Destroy();
            _interstitial = null;
        }

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                _interstitial = new InterstitialAd(IOS);
            }
            else
            {
                _interstitial = new InterstitialAd(Android);
            }

            if(_interstitial != null)
            {                
                // Handlers are attached before LoadAd so the loaded or failed event cannot be
                // missed.
                _interstitial.OnAdLoaded += HandleOnAdLoaded;
                _interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
                _interstitial.OnAdOpening += HandleOnAdOpened;
                _interstitial.OnAdClosed += HandleOnAdClosed;
                _interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

                AdRequest request = new AdRequest.Builder().Build();
                _interstitial.LoadAd(request);
                result = true;
            }
        }
        return result;
    }

    private void HandleOnAdLoaded(object sender, EventArgs args)
    {
        _adLoaded = true;
    }

    private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        _adFailed = true;
    }
    
    private void HandleOnAdOpened(object sender, EventArgs args)
    {
    }

    private void HandleOnAdClosed(object sender, EventArgs args)
    {
        _adClosed = true;
    }
    
    private void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }
    
    /// <summary>
    /// Only queues the request; the ad starts on the next Update while the state is IDLE.
    /// </summary>
    public void Show()
    {
        _show = true;
    }

}
