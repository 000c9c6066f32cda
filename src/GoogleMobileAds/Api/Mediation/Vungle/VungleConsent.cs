/*
 * Enumerates three consent states, with UNKNOWN at zero and so the default.
 */
namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public enum VungleConsent
    {
        UNKNOWN = 0,
        ACCEPTED = 1,
        DENIED = 2
    }
}
