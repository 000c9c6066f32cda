// Stand-in for the mediation adapters of the Google Mobile Ads plug-in (AppLovin, Vungle): they
// keep the values they are given; nothing is contacted.
namespace GoogleMobileAds.Api.Mediation
{
    public abstract class MediationExtras
    {
        public string[] placements;

        public void SetAllPlacements(string[] placements) => this.placements = placements;
    }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public class VungleInterstitialMediationExtras : MediationExtras { }

    public class VungleRewardedVideoMediationExtras : MediationExtras { }
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public static class AppLovin
    {
        public static bool initialized, hasUserConsent, isAgeRestrictedUser;

        public static void Initialize() => initialized = true;

        public static void SetHasUserConsent(bool consent) => hasUserConsent = consent;

        public static void SetIsAgeRestrictedUser(bool ageRestricted) => isAgeRestrictedUser = ageRestricted;
    }
}
