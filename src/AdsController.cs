using System;
using AppodealAds.Unity.Api;
using UnityEngine;

/// <summary>
/// Scene singleton that plays Appodeal's ads for the panels and boosters.
/// </summary>
public class AdsController : MonoBehaviour
{
    public static AdsController Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The reward is given only if the video played.
    /// </summary>
    public void ShowRewardedVideo(Action onReward)
    {
        if (Appodeal.show(Appodeal.REWARDED_VIDEO))
        {
            onReward();
        }
    }

    /// <summary>
    /// The game goes on after the interstitial whether or not it played.
    /// </summary>
    public void ShowInterstitial(Action onClosed)
    {
        Appodeal.show(Appodeal.INTERSTITIAL);
        onClosed();
    }
}
