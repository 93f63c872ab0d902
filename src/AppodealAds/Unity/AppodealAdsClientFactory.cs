namespace AppodealAds.Unity
{
    internal class AppodealAdsClientFactory
    {
        /// <summary>
        /// Always returns the Android client; no other platform is chosen here.
        /// </summary>
        internal static Common.IAppodealAdsClient GetAppodealAdsClient()
        {
            Android.AndroidAppodealClient client = new Android.AndroidAppodealClient();
            return client;
        }
    }
}
