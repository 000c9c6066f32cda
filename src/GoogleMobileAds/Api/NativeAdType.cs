/*
 * Enumerates native ad types; CustomTemplate, at zero, is its only member.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
