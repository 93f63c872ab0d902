// Stand-in for the parts of the Appodeal ad SDK that the game calls, not the SDK itself: there is no
// ad network here, so the Android client logs what was asked for.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;
        public const int NON_SKIPPABLE_VIDEO = 4;

        private static readonly IAppodealAdsClient _client = AppodealAdsClientFactory.GetAppodealAdsClient();

        public static void initialize(string appKey, int adTypes) => _client.initialize(appKey, adTypes);
        public static void setAutoCache(int adTypes, bool autoCache) => _client.setAutoCache(adTypes, autoCache);
        /// <summary>
        /// Returns nothing in this stub, while the real Appodeal SDK's show returns a bool that
        /// tells whether an ad was shown.
        /// </summary>
        public static void show(int adTypes) => _client.show(adTypes);
        public static void onResume() => _client.onResume();
    }
}

namespace AppodealAds.Unity.Common
{
    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        void setAutoCache(int adTypes, bool autoCache);
        void show(int adTypes);
        void onResume();
    }
}

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        public void initialize(string appKey, int adTypes) => Debug.Log($"Appodeal: initialize {Names(adTypes)} for app key {appKey}");
        public void setAutoCache(int adTypes, bool autoCache) => Debug.Log($"Appodeal: auto-cache {Names(adTypes)} {(autoCache ? "on" : "off")}");
        public void show(int adTypes) => Debug.Log($"Appodeal: show {Names(adTypes)}");
        public void onResume() => Debug.Log("Appodeal: resume");

        private static string Names(int adTypes) => adTypes switch
        {
            Api.Appodeal.INTERSTITIAL => "interstitial",
            Api.Appodeal.REWARDED_VIDEO => "rewarded video",
            _ => "non-skippable video",
        };
    }
}
