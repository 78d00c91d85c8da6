// Stand-in for Google Mobile Ads' AdRequest and event arguments (GoogleMobileAds.Api): AdRequest.Builder, AdFailedToLoadEventArgs, CustomNativeEventArgs.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
