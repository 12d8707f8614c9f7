/*
 * Shows the player's level and experience progress. Once experience reaches the level cost, it
 * swaps the bar for a button that opens the level-up panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour
{
    public TextMeshProUGUI Label;
    public Button button;
    public Transform Component;
    public ProgressBar ProgressBar;
    /// <summary>
    /// Starting at -1 makes the first Update see a change and draw the bar.
    /// </summary>
    protected long CurrentExp = -1;
    protected int Level = -1;
    // Start is called before the first frame update
    void Start()
    {
        button.gameObject.SetActive(false);
        button.onClick.AddListener(ClickHandler);
    }

    protected void ClickHandler()
    {
        Taptic.Vibrate();
        Label.gameObject.SetActive(true);
        button.gameObject.SetActive(false);
        Component.gameObject.SetActive(true);
        UI.current.LevelUpPanel.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentExp != GameInstance.current.CurrentExp || Level != GameInstance.current.Level)
        {
            Level = GameInstance.current.Level;
            CurrentExp = GameInstance.current.CurrentExp;
            // The bar shows the fraction of the cost earned: 92 of 185 fills about 0.5.
            this.ProgressBar.Value = (float)CurrentExp / GameEconomy.current.CostLevel(Level);

            Label.text = "LEVEL " + Level;

            // The hidden label and component come back only through ClickHandler.
            if (CurrentExp >= GameEconomy.current.CostLevel(Level))
            {
                Label.gameObject.SetActive(false);
                Component.gameObject.SetActive(false);
                button.gameObject.SetActive(true);
            }
        }
    }
}
