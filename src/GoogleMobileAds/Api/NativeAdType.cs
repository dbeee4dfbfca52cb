/*
 * Native ad kinds; CustomTemplate, at zero, is the only value.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
