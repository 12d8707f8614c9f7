using UnityEngine;

public class LocationPanel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Hint 4 is hidden while the panel is open and shown again on close if it was forced and not
    /// finished.
    /// </summary>
    private void OnEnable()
    {
        HelpManager.current.HelpItems[4].gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        if(HelpManager.current.HelpItems[4].isForced && !HelpManager.current.HelpItems[4].IsEnd)
        {
            HelpManager.current.HelpItems[4].gameObject.SetActive(true);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
