using TMPro;
using UnityEngine;

/// <summary>
/// Which multiplier this timer drives depends on its GameObject name; any other name only counts
/// down.
/// </summary>
public class BoosterTimer : MonoBehaviour
{
    public float BoosterTime;
    public TextMeshProUGUI TimeLabel;
    private float CurrentBoosterTime;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    public void Force()
    {
        // Forcing a running timer restarts it at full length rather than adding time.
        CurrentBoosterTime = 0;
        gameObject.SetActive(true);

        // The name must match exactly; a renamed object still shows the countdown but changes no
        // scale.
        switch (name)
        {
            case "PriceTimer":
                GameInstance.current.PriceScale = 2.0f;
                break;
            case "LengthTimer":
                GameInstance.current.LenghtScale = 2.0f;
                break;    
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (CurrentBoosterTime >= BoosterTime)
        {
            CurrentBoosterTime = 0;
            gameObject.SetActive(false);
            
            switch (name)
            {
                case "PriceTimer":
                    GameInstance.current.PriceScale = 1.0f;
                    break;
                case "LengthTimer":
                    GameInstance.current.LenghtScale = 1.0f;
                    break;
            }
        }

        CurrentBoosterTime += Time.deltaTime;
        
        // The time left is rounded up first: e.g. 95.3 s left gives 96, shown as 1:36, and
        // 119.98 s gives 2:00.
        float minutes = Mathf.Floor(Mathf.CeilToInt(BoosterTime-CurrentBoosterTime) / 60);
        float seconds = Mathf.CeilToInt(BoosterTime - CurrentBoosterTime) % 60;
        
        TimeLabel.text = minutes+":"+Mathf.CeilToInt(seconds).ToString("00");
    }
}
