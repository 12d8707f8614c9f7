using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles the location picker panel open and closed.
/// </summary>
public class LocationButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(ClickHandler);
    }

    protected void ClickHandler()
    {
        Taptic.Vibrate(); UI.current.LocationPanel.gameObject.SetActive(!UI.current.LocationPanel.gameObject.activeSelf);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
