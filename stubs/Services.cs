// Stand-ins for the outside services that the game calls, with no network: Appodeal ads,
// GameAnalytics, the Facebook SDK and the Taptic vibration plug-in. Each writes what it was asked
// to do to the player log.
using System;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 128;

        // An ad is ready unless a test's own call sets this to false.
        public static bool Ready = true;

        public static bool canShow(int adTypes) => Ready;

        public static bool show(int adTypes)
        {
            if (!Ready) return false;
            Debug.Log("Appodeal: " + (adTypes == INTERSTITIAL ? "interstitial" : "rewarded video") + " played");
            return true;
        }
    }
}

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics: initialized");
        public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics: " + eventName);
    }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("FB: initialized");
            onInitComplete();
        }

        public static void ActivateApp() => Debug.Log("FB: app activated");
    }
}

// There is no motor here.
public static class Taptic
{
    public static void Vibrate() { }
}
