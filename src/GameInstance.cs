/*
 * Exposes the player's progress as properties backed by Saves, so every read and write goes
 * straight to stored data. Upgrade levels are stored per location under keys such as
 * "0_SpeedLevel", so changing CurrentLocation changes which set they read. CurrentLocation itself
 * lives on LocationManager; setting it saves the index and spawns that location.
 */
using System;

using UnityEngine;

public class GameInstance
{
    private int currentLocation;
    private long currentExp;
    public float PriceScale = 1;
    public float LenghtScale = 1;
    public GameInstance()
    {

    }
    public int CurrentLocation
    {
        get => LocationManager.current.CurrentIndex;
        set
        {
            Saves.SetData("CurrentLocation", value);
            LocationManager.current.CurrentIndex = value;

        }
    }
    public static GameInstance current=new GameInstance();
    public int Level
    {
        get => Saves.GetIntData("Level",1);
        set
        {
            // Sends the analytics event only when the stored level actually changes, so writing
            // the same value again sends nothing.
            if(Saves.GetIntData("Level", 1)!=value)
            {
                GACustom.current.LevelUp(value);
            }
            Saves.SetData("Level", value);
        }
    }
    public long Money
    {
        get => Saves.GetLongData("Money", 0);
        set
        {
            Saves.SetData("Money", value);
        }
    }
    public void Save()
    {
        Saves.SetData("CurrentLocation", CurrentLocation);
        Saves.SetData("LastDate", DateTime.Now.Ticks);
    }

    public long CurrentExp
    {
        get=> Saves.GetLongData("CurrentExp",0);
        set
        {
            // Clamps at the level's cost: at Level 1 the cost is 185, so setting 200 stores 185
            // and counts as full.
            currentExp = value >= GameEconomy.current.CostLevel(Level) ? GameEconomy.current.CostLevel(Level) : value;
            if (currentExp == GameEconomy.current.CostLevel(Level))
            {
                // Reaching the cap shows the level-up help item only on the first two levels.
                if (Level == 1)
                {
                    HelpManager.current.HelpItems[2].Force();
                }
                if (Level == 2)
                {
                    HelpManager.current.HelpItems[3].Force();
                }
            }
            Saves.SetData("CurrentExp", currentExp);
        }
    }
    public int PriceLevel
    {
        // The default of 1 means an untouched location starts every upgrade at level 1.
        get => Saves.GetIntData(CurrentLocation+"_PriceLevel", 1);
        set
        {
            Saves.SetData(CurrentLocation + "_PriceLevel", value);
        }
    }
    public int SpeedLevel
    {
        get => Saves.GetIntData(CurrentLocation + "_SpeedLevel", 1);
        set
        {
            Saves.SetData(CurrentLocation + "_SpeedLevel", value);
        }
    }
    public int PowerLevel
    {
        get => Saves.GetIntData(CurrentLocation + "_PowerLevel", 1);
        set
        {
            Saves.SetData(CurrentLocation + "_PowerLevel", value);
        }
    }
    public int LengthLevel
    {
        get => Saves.GetIntData(CurrentLocation + "_LengthLevel", 1);
        set
        {
            Saves.SetData(CurrentLocation + "_LengthLevel", value);
        }
    }
    public int RespawnLevel
    {
        get => Saves.GetIntData(CurrentLocation + "_RespawnLevel", 1);
        set
        {
            Saves.SetData(CurrentLocation + "_RespawnLevel", value);
        }
    }
    public int OfflineLevel
    {
        get => Saves.GetIntData(CurrentLocation + "_OfflineLevel", 1);
        set
        {
            Saves.SetData(CurrentLocation + "_OfflineLevel", value);
        }
    }
    public void MoneyUp(float money)
    {
        // Both casts truncate, so 4.07 adds 4 to money and 4 to experience; the fraction is lost
        // on each call.
        Money += (long)(money);
        CurrentExp += (long)(money);
    }
}
