/*
 * Enumerates gender values, with Unknown at zero and so the enum's default.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
