/*
 * Runs one upgrade button whose GameObject name picks which of six stats it buys: Price, Speed,
 * Length, Power, Respawn or Offline. A click goes through ClickHandler to Buy. Buy checks the
 * level cap and the money in GameInstance.current against the cost from GameEconomy.current, then
 * charges, raises the level, plays a particle burst and rewrites the labels. Update polls the same
 * shared state every frame and redraws the level text, the price or MAX, and the On/Off sprite.
 * The two paths share needchange and the Length button's HelpManager tip at index 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Coffee.UIExtensions;
using JalsaZo.Numbers;
/// <summary>
/// Label holds the level text and Price holds the cost or MAX, while Touch's override sprite
/// doubles as the affordable state that Update reads back.
/// </summary>
public class MainButton : MonoBehaviour {
    public TextMeshProUGUI Label;
    public TextMeshProUGUI Price;
    /// <summary>
    /// Off and On are the only two sprites Update puts into Touch.overrideSprite.
    /// </summary>
    public Sprite Off;
    public Sprite On;
    /// <summary>
    /// Up is shown, and its animator runs, only while the button shows On.
    /// </summary>
    public Image Up;
    public Image Touch;
    /// <summary>
    /// Particle prefab cloned under this button on each successful purchase.
    /// </summary>
    public UIParticle pa;
    /// <summary>
    /// Starts true so the first Update redraws the button. Buy sets it on every call, and so does
    /// any affordable stat. Only a redraw for one of the six known names clears it.
    /// </summary>
    public bool needchange = true;

    // Use this for initialization
    void Start() {
        // Needs a Button on the same GameObject, since GetComponent returns null otherwise and
        // AddListener would throw.
        this.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ClickHandler);
    }

    protected void ClickHandler() {
        // Passes the GameObject's name, so renaming the object in the scene changes which stat it
        // buys, and a name outside the six cases makes clicks do nothing.
        Buy(name);
    }
    void Buy(string name) {
        // Set before the checks, so even a failed purchase forces a redraw on the next Update.
        needchange = true;
        UIParticle spawnedObj;
        // Every case follows the same steps, and both the affordability test and the charge read
        // the cost at the current level, before the level changes.
        switch (name) {
            case "Price":
                // Level 100 is the cap: at 99 a purchase is still allowed and lifts the level to
                // 100, after which this test fails. For example, with Money 500 and a cost of 200
                // at the current level, the purchase leaves 300 and raises the level by one.
                if (GameInstance.current.PriceLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostPrice(GameInstance.current.PriceLevel)) {
                    spawnedObj = Instantiate(pa, this.transform);
                    spawnedObj.transform.localPosition = new Vector3(0, 0, 0);
                    spawnedObj.cachedParticleSystem.Play();
                    // The burst sits at the button's local origin and is destroyed after its main
                    // duration, so clones do not pile up.
                    Destroy(spawnedObj.gameObject, spawnedObj.cachedParticleSystem.main.duration);
                    // Charge before incrementing, because the cost function is looked up by the
                    // level being bought.
                    GameInstance.current.Money -= GameEconomy.current.CostPrice(GameInstance.current.PriceLevel);
                    GameInstance.current.PriceLevel++;
                    Label.text = "LVL." + GameInstance.current.PriceLevel;
                    // The price shown is for the next level, read after the increment. If this
                    // purchase reached level 100, Update replaces it with MAX on the next frame,
                    // since needchange is true.
                    Price.text = "$" + GameEconomy.current.CostPrice(GameInstance.current.PriceLevel).Shrink();
                    Taptic.Vibrate();
                    needchange = true;
                }
                break;
            case "Speed":
                if (GameInstance.current.SpeedLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostSpeed(GameInstance.current.SpeedLevel)) {
                    spawnedObj = Instantiate(pa, this.transform);
                    spawnedObj.transform.localPosition = new Vector3(0, 0, 0);
                    spawnedObj.cachedParticleSystem.Play();
                    Destroy(spawnedObj.gameObject, spawnedObj.cachedParticleSystem.main.duration);
                    GameInstance.current.Money -= GameEconomy.current.CostSpeed(GameInstance.current.SpeedLevel);
                    GameInstance.current.SpeedLevel++;
                    Label.text = "LVL." + GameInstance.current.SpeedLevel;
                    Price.text = "$" + GameEconomy.current.CostSpeed(GameInstance.current.SpeedLevel).Shrink();
                    Taptic.Vibrate();
                    needchange = true;
                }
                break;
            case "Length":
                if (GameInstance.current.LengthLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostLength(GameInstance.current.LengthLevel)) {
                    spawnedObj = Instantiate(pa, this.transform);
                    spawnedObj.transform.localPosition = new Vector3(0, 0, 0);
                    spawnedObj.cachedParticleSystem.Play();
                    Destroy(spawnedObj.gameObject, spawnedObj.cachedParticleSystem.main.duration);
                    GameInstance.current.Money -= GameEconomy.current.CostLength(GameInstance.current.LengthLevel);
                    GameInstance.current.LengthLevel++;
                    Label.text = "LVL." + GameInstance.current.LengthLevel;
                    Price.text = "$" + GameEconomy.current.CostLength(GameInstance.current.LengthLevel).Shrink();
                    // Buying the first Length upgrade, from level 1 to 2, ends the help tip that
                    // Update forces while level 1 is affordable.
                    if (GameInstance.current.LengthLevel == 2)
                        HelpManager.current.HelpItems[1].End();
                    Taptic.Vibrate();
                    needchange = true;
                }
                break;
            case "Power":
                if (GameInstance.current.PowerLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostPower(GameInstance.current.PowerLevel)) {
                    spawnedObj = Instantiate(pa, this.transform);
                    spawnedObj.transform.localPosition = new Vector3(0, 0, 0);
                    spawnedObj.cachedParticleSystem.Play();
                    Destroy(spawnedObj.gameObject, spawnedObj.cachedParticleSystem.main.duration);
                    GameInstance.current.Money -= GameEconomy.current.CostPower(GameInstance.current.PowerLevel);
                    GameInstance.current.PowerLevel++;
                    Label.text = "LVL." + GameInstance.current.PowerLevel;
                    Price.text = "$" + GameEconomy.current.CostPower(GameInstance.current.PowerLevel).Shrink();
                    Taptic.Vibrate();
                    needchange = true;
                }
                break;
            case "Respawn":
                if (GameInstance.current.RespawnLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostRespawn(GameInstance.current.RespawnLevel)) {
                    spawnedObj = Instantiate(pa, this.transform);
                    spawnedObj.transform.localPosition = new Vector3(0, 0, 0);
                    spawnedObj.cachedParticleSystem.Play();
                    Destroy(spawnedObj.gameObject, spawnedObj.cachedParticleSystem.main.duration);
                    GameInstance.current.Money -= GameEconomy.current.CostRespawn(GameInstance.current.RespawnLevel);
                    GameInstance.current.RespawnLevel++;
                    Label.text = "LVL." + GameInstance.current.RespawnLevel;
                    Price.text = "$" + GameEconomy.current.CostRespawn(GameInstance.current.RespawnLevel).Shrink();
                    Taptic.Vibrate();
                    needchange = true;
                }
                break;
            case "Offline":
                if (GameInstance.current.OfflineLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostOffline(GameInstance.current.OfflineLevel)) {
                    spawnedObj = Instantiate(pa, this.transform);
                    spawnedObj.transform.localPosition = new Vector3(0, 0, 0);
                    spawnedObj.cachedParticleSystem.Play();
                    Destroy(spawnedObj.gameObject, spawnedObj.cachedParticleSystem.main.duration);
                    GameInstance.current.Money -= GameEconomy.current.CostOffline(GameInstance.current.OfflineLevel);
                    GameInstance.current.OfflineLevel++;
                    Label.text = "LVL." + GameInstance.current.OfflineLevel;
                    Price.text = "$" + GameEconomy.current.CostOffline(GameInstance.current.OfflineLevel).Shrink();
                    Taptic.Vibrate();
                    needchange = true;
                }
                break;
            // Unknown names make no purchase, though needchange has already been set true.
            default:
                break;

        }
    }

    /// <summary>
    /// Every button checks all six stats, not only its own, so any affordable upgrade anywhere
    /// triggers a redraw of every button. This keeps the On/Off sprite in step as money rises, and a
    /// button that shows On redraws too, so it turns Off once money falls below its cost.
    /// </summary>
    void Update() {

        if (GameInstance.current.PriceLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostPrice(GameInstance.current.PriceLevel)) {
            needchange = true;
        }
        if (GameInstance.current.SpeedLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostSpeed(GameInstance.current.SpeedLevel)) {
            needchange = true;
        }
        if (GameInstance.current.LengthLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostLength(GameInstance.current.LengthLevel)) {
            needchange = true;
        }
        if (GameInstance.current.PowerLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostPower(GameInstance.current.PowerLevel)) {
            needchange = true;
        }
        if (GameInstance.current.RespawnLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostRespawn(GameInstance.current.RespawnLevel)) {
            needchange = true;
        }
        if (GameInstance.current.OfflineLevel < 100 && GameInstance.current.Money >= GameEconomy.current.CostOffline(GameInstance.current.OfflineLevel)) {
            needchange = true;
        }
        // Touch.overrideSprite is compared to On by reference, so it must only ever hold On or Off
        // for this test to mean affordable.
        if (needchange == false && Touch.overrideSprite != On) return;
        // Each case redraws in a fixed order: level text, then price, then sprite by
        // affordability, then the two overrides for the level-100 cap.
        switch (name) {
            case "Price":
                needchange = false;
                Label.text = "LVL." + GameInstance.current.PriceLevel;
                Price.text = "$" + GameEconomy.current.CostPrice(GameInstance.current.PriceLevel).Shrink();
                Touch.overrideSprite = GameInstance.current.Money >= GameEconomy.current.CostPrice(GameInstance.current.PriceLevel) ? On : Off;
                // The cap overrides come after the affordability test, so at level 100 the button
                // is Off and shows MAX even when money covers the cost still computed for level
                // 100.
                Touch.overrideSprite = GameInstance.current.PriceLevel >= 100 ? Off : Touch.overrideSprite;
                Price.text = GameInstance.current.PriceLevel >= 100 ? "MAX" : Price.text;
                break;
            case "Speed":
                needchange = false;
                Label.text = "LVL." + GameInstance.current.SpeedLevel;
                Price.text = "$" + GameEconomy.current.CostSpeed(GameInstance.current.SpeedLevel).Shrink();
                Touch.overrideSprite = GameInstance.current.Money >= GameEconomy.current.CostSpeed(GameInstance.current.SpeedLevel) ? On : Off;
                Touch.overrideSprite = GameInstance.current.SpeedLevel >= 100 ? Off : Touch.overrideSprite;
                Price.text = GameInstance.current.SpeedLevel >= 100 ? "MAX" : Price.text;
                break;
            case "Length":
                needchange = false;
                // While Length is still at level 1 and affordable, the help tip is forced on every
                // redraw of this button. Buy ends it when level 2 is reached.
                if (GameInstance.current.LengthLevel == 1 && GameInstance.current.Money >= GameEconomy.current.CostLength(GameInstance.current.LengthLevel)) {
                    HelpManager.current.HelpItems[1].Force();
                }
                Label.text = "LVL." + GameInstance.current.LengthLevel;
                Price.text = "$" + GameEconomy.current.CostLength(GameInstance.current.LengthLevel).Shrink();
                Touch.overrideSprite = GameInstance.current.Money >= GameEconomy.current.CostLength(GameInstance.current.LengthLevel) ? On : Off;
                Touch.overrideSprite = GameInstance.current.LengthLevel >= 100 ? Off : Touch.overrideSprite;
                Price.text = GameInstance.current.LengthLevel >= 100 ? "MAX" : Price.text;
                break;
            case "Power":
                needchange = false;
                Label.text = "LVL." + GameInstance.current.PowerLevel;
                Price.text = "$" + GameEconomy.current.CostPower(GameInstance.current.PowerLevel).Shrink();
                Touch.overrideSprite = GameInstance.current.Money >= GameEconomy.current.CostPower(GameInstance.current.PowerLevel) ? On : Off;
                Touch.overrideSprite = GameInstance.current.PowerLevel >= 100 ? Off : Touch.overrideSprite;
                Price.text = GameInstance.current.PowerLevel >= 100 ? "MAX" : Price.text;
                break;
            case "Respawn":
                needchange = false;
                Label.text = "LVL." + GameInstance.current.RespawnLevel;
                Price.text = "$" + GameEconomy.current.CostRespawn(GameInstance.current.RespawnLevel).Shrink();
                Touch.overrideSprite = GameInstance.current.Money >= GameEconomy.current.CostRespawn(GameInstance.current.RespawnLevel) ? On : Off;
                Touch.overrideSprite = GameInstance.current.RespawnLevel >= 100 ? Off : Touch.overrideSprite;
                Price.text = GameInstance.current.RespawnLevel >= 100 ? "MAX" : Price.text;
                break;
            case "Offline":
                needchange = false;
                Label.text = "LVL." + GameInstance.current.OfflineLevel;
                Price.text = "$" + GameEconomy.current.CostOffline(GameInstance.current.OfflineLevel).Shrink();
                Touch.overrideSprite = GameInstance.current.Money >= GameEconomy.current.CostOffline(GameInstance.current.OfflineLevel) ? On : Off;
                Touch.overrideSprite = GameInstance.current.OfflineLevel >= 100 ? Off : Touch.overrideSprite;
                Price.text = GameInstance.current.OfflineLevel >= 100 ? "MAX" : Price.text;
                break;
        }

        // Both animators follow Up's active flag, so they run only while the upgrade is affordable
        // and below the cap.
        Up.gameObject.SetActive(Touch.overrideSprite==On);
        Up.GetComponent<Animator>().enabled = Up.gameObject.activeSelf;
        Touch.GetComponent<Animator>().enabled = Up.gameObject.activeSelf;
    }
}
