using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Made in the Splash scene and kept across scene loads. GameM, Mainmenu and levelSelection reach
/// it through instance.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    public string gameId = "0000000";
    public bool testMode = true;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    public void InitialAds()
    {
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, testMode);
        }
    }
    public void ShowUnityAd()
    {
        Advertisement.Show("video");
    }
    public void ShowInterstitial()
    {
        Advertisement.Show("interstitial");
    }
}
