using UnityEngine;

/// <summary>
/// Keeps each visible hint placed on its matching target.
/// </summary>
public class HelpManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        current = this;
    }
    public static HelpManager current;
    public HelpItem[] HelpItems;
    public RectTransform[] HelpTarget;
    private int CurrentIndex;
    // Update is called once per frame
    void Update()
    {

        for(CurrentIndex = 0;CurrentIndex < HelpItems.Length; CurrentIndex++)
        {
            if(HelpItems[CurrentIndex].gameObject.activeSelf)
            {
                // HelpTarget must be at least as long as HelpItems and share its order.
                HelpItems[CurrentIndex].transform.position = HelpTarget[CurrentIndex].transform.position;
            }
        }
    }
}
