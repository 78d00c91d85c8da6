/*
 * Enumerates native ad kinds; CustomTemplate is its only member.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
