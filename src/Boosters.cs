/*
 * Offers boosters in turn and applies them once earned. Every BoostersShowTime seconds, Update
 * activates the next BoosterItem if a rewarded video can show. An item's reward calls Force with
 * its Index, which starts the BoosterTimer at the same position and plays the Blow effect. The two
 * arrays must be in matching order.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class Boosters : MonoBehaviour
{
    public ParticleSystem Blow;
    public float BoostersShowTime;
    public BoosterTimer[] BoosterTimers;
    public BoosterItem[] BoosterItems;
    private float CurrentBoostersShowTime;
    private long CurrentBoosterIndex = 0;
    private Vector3 BlowScale;
    
    // Start is called before the first frame update
    void Start()
    {
        Blow.gameObject.SetActive(false);
        BlowScale = Blow.transform.localScale;
        CurrentBoosterIndex = 0;
        CurrentBoostersShowTime = 0;
        
        for (int i = 0; i < BoosterItems.Length; i++)
        {
            BoosterItems[i].Index = i;
        }
    }

    /// <summary>
    /// index comes from BoosterItem.Index, so it must be a valid BoosterTimers position.
    /// </summary>
    public void Force(int index)
    {
        float shift = 0;
        int visibleCount = 0;
        BoosterTimers[index].Force();
        Blow.enableEmission = true;
        // The scale grows with LengthLevel against a base of 12; e.g. level 24 doubles the Start
        // scale.
        Blow.transform.localScale = BlowScale * GameInstance.current.LengthLevel / 12f;
        // Only x is checked; e.g. LengthLevel 6 halves the scale that Blow had at Start, and any x
        // below 10 sets all axes to 10.
        Blow.transform.localScale = Blow.transform.localScale.x < 10f ? new Vector3(10, 10, 10): Blow.transform.localScale;
        Blow.gameObject.SetActive(true);
        Blow.Play();

        for (int i = 0; i < BoosterTimers.Length; i++)
        {
            if (BoosterTimers[i].gameObject.activeSelf)
            {
                shift += BoosterTimers[i].GetComponent<RectTransform>().sizeDelta.x / 2 + 10*i;
                visibleCount++;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentBoostersShowTime >= BoostersShowTime)
        {
            if (AppodealAds.Unity.Api.Appodeal.canShow(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
            {
                // The modulo wraps the count; e.g. count 4 with 3 items picks item 1.
                BoosterItems[CurrentBoosterIndex % BoosterItems.Length].Force();
            }
            
            // Advances even when no video can show, so that item's turn is skipped.
            CurrentBoosterIndex++;
            CurrentBoostersShowTime = 0;
        }
        
        Debug.Log($"{CurrentBoosterIndex % BoosterItems.Length}:{BoosterItems.Length}");
        
        CurrentBoostersShowTime += Time.deltaTime;
        
    }
}
