using System;
using JalsaZo.Numbers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pays the money earned while the game was away: whole minutes since the last save times the
/// offline income of the current location.
/// </summary>
public class WelcomePanel : MonoBehaviour
{
    public TextMeshProUGUI Money;
    public Button Collect;
    private long earned;

    void Start()
    {
        Collect.onClick.AddListener(CollectHandler);
    }

    public void Open()
    {
        long now = DateTime.Now.Ticks;
        long minutes = (long)TimeSpan.FromTicks(now - Saves.GetLongData("LastDate", now)).TotalMinutes;
        earned = (long)(minutes * GameEconomy.current.GetOffline(GameInstance.current.OfflineLevel, GameInstance.current.CurrentLocation));
        Money.text = "<sprite=0>" + earned.Shrink();
        gameObject.SetActive(true);
    }

    protected void CollectHandler()
    {
        Taptic.Vibrate();
        GameInstance.current.Money += earned;
        Saves.SetData("LastDate", DateTime.Now.Ticks);
        gameObject.SetActive(false);
    }
}
