/*
 * Shows a button that, once activated, counts up to BoosterTimer seconds while filling TimerLabel,
 * then hides itself. A click hides it and requests a rewarded video whose callback asks the parent
 * Boosters to apply booster Index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoosterItem : MonoBehaviour
{
    public Image TimerLabel;
    public float BoosterTimer;
    public int Index { get; set; }
    private float CurrentTime;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickHandler);
    }

    protected void ClickHandler()
    {
        AdsController.Instance.ShowRewardedVideo(OnReward);
        gameObject.SetActive(false);
    }

    void OnReward()
    {
        transform.parent.GetComponent<Boosters>().Force(Index);
    }

    public void Force()
    {
        gameObject.SetActive(true);
        CurrentTime = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentTime >= BoosterTimer)
        {
            gameObject.SetActive(false);
            CurrentTime = 0f;
        }


        // The fill grows from 0 toward 1; e.g. 3 s into a 10 s timer gives 0.3.
        TimerLabel.fillAmount = CurrentTime/BoosterTimer;
        
        CurrentTime += Time.deltaTime;
    }
}
