/*
 * Drives one button in the location picker. It shows a locked or unlocked look by comparing its
 * unlock level with the player's level, and it shows that location's offline income per minute. On
 * click it switches LocationManager to its Index. The Locked graphic also serves as the lock flag,
 * since ClickHandler ignores clicks while it is the button's target graphic.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LocationButtonPanel : MonoBehaviour
{
    protected Button Main;
    public Graphic Locked;
    public Graphic Unlocked;
    public TextMeshProUGUI UnlockLabel;
    public TextMeshProUGUI MoneyLabel;
    public int Index;

    /// <summary>
    /// Starts below any unlock level so the first UnlockLevel assignment, 0 included, updates the
    /// label.
    /// </summary>
    private int unlockLevel = -1;
    /// <summary>
    /// The setter only redraws when the value differs, so this tiny nonzero start lets the first
    /// real income, such as 61, fill the label.
    /// </summary>
    private float offlineMoney = 0.00001f;
    public int UnlockLevel
    {
        get => unlockLevel;
        set
        {
            if (unlockLevel != value)
            {
                unlockLevel = value;
                UnlockLabel.text = "LVL." + unlockLevel;
            }
        }
    }

    public float OfflineMoney
    {
        get => offlineMoney;
        set
        {
            if (offlineMoney != value)
            {
                offlineMoney = value;
                MoneyLabel.text = "+$" + JalsaZo.Numbers.xShrink.Shrink(offlineMoney) + "/min.";
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        Main = this.GetComponent<Button>();
        Main.onClick.AddListener(ClickHandler);
        // The unlock level comes from the object's name. Any other name keeps -1, which is below
        // the stored level (starting at 1), so that button shows as unlocked.
        switch (this.name)
        {
            case "Farm":
                UnlockLevel = 0;
                break;
            case "City":
                UnlockLevel = 10;
                break;
            case "Airport":
                UnlockLevel = 20;
                break;
            case "Farm 2":
                UnlockLevel = 30;
                break;
            case "City 2":
                UnlockLevel = 40;
                break;
            case "Airport 2":
                UnlockLevel = 50;
                break;
        }
    }

    protected void ClickHandler()
    {
        if (Main.targetGraphic == Locked)
        {
            return;
        }
        if (Index == 1)
        {
            HelpManager.current.HelpItems[4].End();
        }
        Taptic.Vibrate();
        // Setting the index destroys the shown location and spawns the chosen one.
        LocationManager.current.CurrentIndex = Index;
        UI.current.LocationPanel.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (unlockLevel <= GameInstance.current.Level)
        {
            Main.targetGraphic = Unlocked;
            Locked.gameObject.SetActive(false);
            Unlocked.gameObject.SetActive(true);
        }
        else
        {
            Main.targetGraphic = Locked;
            Locked.gameObject.SetActive(true);
            Unlocked.gameObject.SetActive(false);
        }
        // Reads the offline level straight from Saves under this Index's key, since GameInstance's
        // properties only cover the current location.
        OfflineMoney = GameEconomy.current.GetOffline(Saves.GetIntData(Index + "_OfflineLevel", 1), Index);
    }
}
