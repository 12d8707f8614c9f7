using JalsaZo.Numbers;
using TMPro;
using UnityEngine;

public class UI : MonoBehaviour
{

    public LocationPanel LocationPanel;
    public WelcomePanel WelcomePanel;
    public LevelUpPanel LevelUpPanel;
	public static UI current;
    // Start is called before the first frame update
    void Start()
    {
		current = this;
        this.WelcomePanel.Open();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Opens the welcome panel when focus returns, unless it is already open, and saves the game
    /// whenever focus is lost.
    /// </summary>
    private void OnApplicationFocus(bool focus) {
        if (focus)
        {
            if (!WelcomePanel.gameObject.activeSelf)
                WelcomePanel.Open();
        }
        else {
            GameInstance.current.Save();
        }
    }
}
