/*
 * Holds the balance formulas that turn an upgrade or player level into a stat, an income or a
 * price. Most costs are multiplied by (CurrentLocation + 1)^4, so moving from location 0 to
 * location 1 makes them 16 times dearer.
 */
using UnityEngine;

public class GameEconomy
{
    public static GameEconomy current = new GameEconomy();
    public GameEconomy()
    {

    }

    public float GetSpeed(int Level)
    {
        return 100 + 2 * Level;
    }
    public float GetLength(int Level)
    {
        // Linear: Level 1 gives 3.0, and Level 5 gives 5.304.
        return 2.424f+0.576f*Level;
    }

    public float GetPrice(int Level)
    {
        // Level 2 gives 2 at location 0, and 2 × 2^2.5 ≈ 11.3 at location 1.
        return Level * Mathf.Pow((GameInstance.current.CurrentLocation + 1), 2.5f);
    }
    public float BuildingShear
    {
        get => 20f;
    }
    public float GetPower(int Level)
    {
        return Level / 100f;
    }

    public float GetOffline(int Level,int index)
    {
        // Income per minute for one location: level 1 gives 61 at index 0 and 244 at index 1.
        return (60f+Mathf.Pow(Level,1.35f))*Mathf.Pow(index+1,2f);
    }
    public float GetRespawn(int Level)
    {
        // Uses integer division, so Level 3 gives 20 + 53 = 73.
        return 20 + 160 / Level;
    }
    //=======================COSTS================================================

    public long CostRespawn(int Level)
    {
        return (long)(2f * Mathf.Pow(Level, 1.35f) * Mathf.Pow((GameInstance.current.CurrentLocation+1), 4));
    }
    public long CostOffline(int Level)
    {
        return (long)(15f*Mathf.Pow(Level, 1.55f)*Mathf.Pow((GameInstance.current.CurrentLocation + 1), 4));
    }
    public long CostPower(int Level)
    {
        return (long)(20f * Mathf.Pow(Level, 1.25f) * Mathf.Pow((GameInstance.current.CurrentLocation + 1), 4));
    }

    public long CostLevel(int Level)
    {
        // Not scaled by location. The cast truncates, so Level 1 gives 10 + 175.5, stored as 185.
        return (long)(10f + 90f * Mathf.Pow(1.95f, Level));
    }
    public long LevelReward(int Level)
    {
        return (long)(30 + 90f * Mathf.Pow(1.5f, Level));
    }

    public long CostSpeed(int Level)
    {
        return (long)(22f * Mathf.Pow(1.23f, Level) * Mathf.Pow((GameInstance.current.CurrentLocation + 1), 4));
    }
    public long CostLength(int Level)
    {
        return (long)(24f * Mathf.Pow(1.26f, Level) * Mathf.Pow((GameInstance.current.CurrentLocation + 1), 4));
    }
    public long CostPrice(int Level)
    {
        return (long)(36f * Mathf.Pow(1.28f, Level) * Mathf.Pow((GameInstance.current.CurrentLocation + 1), 4));
    }
}
