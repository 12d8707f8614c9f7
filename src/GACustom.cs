/*
 * Starts GameAnalytics and sends named design events for level-ups and completed ads. Awake
 * initializes the SDK and stores itself in current only when current tests false.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class GACustom : MonoBehaviour
{
    private void Awake()
    {
        if (!current)
        {
            GameAnalytics.Initialize();
            current = this;
        }
    }
    public bool IsFirstStart=true;
    public static GACustom current=new GACustom();
    public void LevelUp(long level)
    {
        // The level number is folded into the event name, so each level is reported as its own
        // event.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LEVEL UP "+level);
    }
    public void RewardedAd()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded ad successfully");
    }
    public void InterstitialAd()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Interstitial ad successfully");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
