/*
 * Shows and retires a one-time tutorial hint. Whether it has been completed is remembered in Saves
 * under the object's name.
 */
using UnityEngine;

public class HelpItem : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public bool isForced
    {
        get;set;
    }
    public void Force()
    {
        if(isForced)
        {
            return;
        }
        // A stored 1 means the hint was already ended, so it never reappears.
        if(Saves.GetIntData(this.name, 0) == 0)
        {
            isForced = true;
            this.gameObject.SetActive(true);
        }
    }

    public bool IsEnd
    {
        get => Saves.GetIntData(this.name, 0) == 1;
    }
    public void End()
    {
        if (Saves.GetIntData(this.name, 0) == 0)
        {
            isForced = false;
            this.gameObject.SetActive(false);
            Saves.SetData(this.name,1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
