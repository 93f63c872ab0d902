/*
 * Keeps one persistent ad object across scenes and exposes static calls that show Appodeal
 * interstitial, non-skippable video or rewarded video ads. Start initializes the SDK for
 * interstitials with auto-caching, and regaining focus calls the SDK's resume hook.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;


using UnityEngine;

public class AdManager : MonoBehaviour
{

    private static AdManager Instance;
    private void Awake()
    {
        // A later copy, such as one from reloading its scene, destroys itself so only the first
        // survives.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        Appodeal.initialize("YOUR_APPODEAL_APP_KEY", Appodeal.INTERSTITIAL);
        Appodeal.setAutoCache(Appodeal.INTERSTITIAL, true);
        DontDestroyOnLoad(gameObject);
    }

    public static void ShowInter()
    {
        Appodeal.show(Appodeal.INTERSTITIAL);
    }

    public static void ShowVideo()
    {
        Appodeal.show(Appodeal.NON_SKIPPABLE_VIDEO);
    }

    public static void ShowRewarded()
    {
        Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            Appodeal.onResume();
        }
    }
}
