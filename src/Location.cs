using TMPro;
using UnityEngine;

/// <summary>
/// Location prefab data: display name, cost and unlock level.
/// </summary>
public class Location : MonoBehaviour
{
    public string NameDisplay;
    public long Cost;
    public int LevelAvailable;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
