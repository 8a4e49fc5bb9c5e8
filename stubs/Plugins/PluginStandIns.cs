// Host API of the plug-in stand-ins (not part of any plug-in): Reset forgets their process-wide
// state, for tests that restart the game in one process, as a fresh launch would: Play Games
// sign-in and room (closed without callbacks), the rewarded-video singleton and its handlers,
// Facebook's Init, and purchases marked paid. Files in the data folder are left as they are.
namespace UnityEngine
{
    public static class PluginStandIns
    {
        public static void Reset()
        {
            GooglePlayGames.PlayGamesPlatform.ResetStandIn();
            GoogleMobileAds.Api.RewardBasedVideoAd.ResetStandIn();
            Facebook.Unity.FB.ResetStandIn();
            UnityEngine.Purchasing.StandInStore.ResetStandIn();
        }
    }
}
