/*
 * Owns which location is spawned and pays passive income from the other unlocked locations. Start
 * registers the instance and loads the saved index, which spawns that location. FixedUpdate then
 * credits income about once a second through GameInstance.MoneyUp.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationManager : MonoBehaviour
{
    public static LocationManager current;
    public Location[] List;
    private int currentIndex;
    public Location CurrentLocation;
    public float time = 0;
    // Start is called before the first frame update
    void Start()
    {
        LocationManager.current = this;
        this.CurrentIndex = Saves.GetIntData("CurrentLocation", 0);
        Debug.Log("_____________________________________________-");
        string str = CurrentIndex.ToString();
            for(int i=1;i<=100;i++) {
            str +="Level= "+ i+ "; location= " + 0 + "; math= "+GameEconomy.current.GetOffline(i, 0)+ "\n";
        }
        Debug.Log(str);
        Debug.Log("_____________________________________________-");
    }
    public int CurrentIndex
    {
        get => currentIndex;
        set
        {
            currentIndex = value;
            if(CurrentLocation!=null)
            {
                Destroy(CurrentLocation.gameObject);
            }
            // Each assignment replaces the spawned copy, even for the same index, and the index
            // must lie within List.
            CurrentLocation = Instantiate(List[currentIndex]);
        }
    }

    private void FixedUpdate()
    {
        if (time > 1)
        {
            float currentMoney = 0;
            for (int i = 0; i < List.Length; i++)
            {
                // Skips the location being played and any locked one: location i needs player
                // level i × 10.
                if (i == CurrentIndex || GameInstance.current.Level < i * 10)
                {
                    continue;
                }
                if(i == 1)
                {
                    HelpManager.current.HelpItems[4].Force();
                }
                // Divides per-minute income by 60: location 1 at offline level 1 adds 244 / 60 ≈
                // 4.07 per tick.
                currentMoney += GameEconomy.current.GetOffline(Saves.GetIntData(i + "_OfflineLevel", 1), i) / 60;
                Debug.Log("Loc." + i + " lvl." + Saves.GetIntData(i + "_OfflineLevel", 1) + " MONEY IN SECOND: " + GameEconomy.current.GetOffline(Saves.GetIntData(i + "_OfflineLevel", 1), i) / 60);
            }
            time = 0;
            GameInstance.current.MoneyUp(currentMoney);
        }
        time += Time.fixedDeltaTime;
    }
}
