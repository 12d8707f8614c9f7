/*
 * Pays out the level-up reward and advances the level, with an optional ad first. Collect pays
 * once, possibly after an interstitial, and CollectX2 pays double after a rewarded video. Both end
 * in LevelUp, which hides the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPanel : MonoBehaviour
{
    public Button Collect;
    public Button CollectX2;
    public TextMeshProUGUI Money;
    protected long Multiple;
    // Start is called before the first frame update
    void Start()
    {
        Collect.onClick.AddListener(CollectHandler);
        CollectX2.onClick.AddListener(CollectX2Handler);
    }
    protected void OnEnable()
    {
        Money.text = "<sprite=0>"+JalsaZo.Numbers.xShrink.Shrink(GameEconomy.current.LevelReward(GameInstance.current.Level));
    }
    protected void CollectHandler()
    {
        Multiple = 1;
        Taptic.Vibrate();
        // The interstitial plays only when Appodeal has one ready and the player is at level 5 or
        // higher; otherwise the reward is paid at once.
        if (AppodealAds.Unity.Api.Appodeal.canShow(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL))
        {
            if(GameInstance.current.Level >= 5)
            {
                AdsController.Instance.ShowInterstitial(LevelUp);
            }
            else
            {
                LevelUp();
            }

        }
        else
        {
            LevelUp();
        }
    }
    protected void CollectX2Handler()
    {
        Multiple = 2;
        Taptic.Vibrate();
        AdsController.Instance.ShowRewardedVideo(LevelUp);
    }
    protected void LevelUp()
    {
        if (Multiple == 1)
        {
            GACustom.current.InterstitialAd();
        }
        if (Multiple == 2)
        {
            GACustom.current.RewardedAd();
        }
        GameInstance.current.CurrentExp = 0;
        // The reward is added before Level++, so the payout uses the level being left; a Multiple
        // of 2 doubles it.
        GameInstance.current.Money += GameEconomy.current.LevelReward(GameInstance.current.Level)*Multiple;
        GameInstance.current.Level++;
        // After the increment, level 2 or 3 means the hint forced at level 1 or level 2 is
        // completed.
        if (GameInstance.current.Level == 2)
        {
            HelpManager.current.HelpItems[2].End();
        }
        if (GameInstance.current.Level == 3)
        {
            HelpManager.current.HelpItems[3].End();
        }
        this.gameObject.SetActive(false);
         
    }
    // Update is called once per frame
    void Update()
    {
        CollectX2.interactable= AppodealAds.Unity.Api.Appodeal.canShow(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);

        // Hides both level-up hints on every frame while the panel is open.
        HelpManager.current.HelpItems[2].gameObject.SetActive(false);
        HelpManager.current.HelpItems[3].gameObject.SetActive(false);
    }
}
