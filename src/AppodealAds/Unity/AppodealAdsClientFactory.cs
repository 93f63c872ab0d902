/*
 * Supplies the Appodeal client implementation, always the Android one, whatever the platform.
 */
namespace AppodealAds.Unity
{
    internal class AppodealAdsClientFactory
    {
        internal static Common.IAppodealAdsClient GetAppodealAdsClient()
        {
            return new Android.AndroidAppodealClient();
        }
    }
}
