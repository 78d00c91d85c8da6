// Stand-in for Google Mobile Ads' InterstitialAd (GoogleMobileAds.Api): loads when the network is reachable; Show prints the ad.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private bool _loaded;
        private bool _destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        #endregion

        #region METHODS //////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// The ad unit id is ignored in this stub.
        /// </summary>
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            if (_destroyed)
            {
                return;
            }
            // Loading ends within the call, raising OnAdLoaded or OnAdFailedToLoad before LoadAd
            // returns, while the Google Mobile Ads SDK loads asynchronously and raises them later.
            _loaded = UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable;
            if (_loaded)
            {
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            }
            else if (OnAdFailedToLoad != null)
            {
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
            }
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>
        /// A loaded interstitial is shown once: prints it, then reports it opened and closed.
        /// </summary>
        public void Show()
        {
            if (!_loaded || _destroyed)
            {
                return;
            }
            _loaded = false;
            Console.WriteLine("Admob: interstitial shown");
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            _destroyed = true;
            _loaded = false;
            OnAdLoaded = null;
            OnAdFailedToLoad = null;
            OnAdOpening = null;
            OnAdClosed = null;
            OnAdLeavingApplication = null;
        }
        #endregion
    }
}
