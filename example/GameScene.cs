// The host's part of the game, as Unity would do it: builds in code the scene that the scripts
// expect, with the values an Inspector would hold, and plays it on the Unity stand-in from
// typed commands. The tests build and play the same scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Coffee.UIExtensions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameScene
{
    public static readonly string[] LocationNames = { "Farm", "City", "Airport", "Farm 2", "City 2", "Airport 2" };
    public static readonly string[] UpgradeNames = { "Price", "Speed", "Length", "Power", "Respawn", "Offline" };
    static readonly string[] HintNames = { "Hint Tap", "Hint Length", "Hint Claim", "Hint Claim 2", "Hint Location" };

    readonly Material brick = new Material { name = "Brick" }, glass = new Material { name = "Glass" };
    readonly Sprite on = new Sprite { name = "On" }, off = new Sprite { name = "Off" };

    // Builds the scene on an empty stage and plays its first frame.
    public GameScene()
    {
        Engine.Clear();
        GameInstance.current = new GameInstance();
        Build();
        Engine.Frame();
    }

    static GameObject Make(string name, Transform parent = null, bool active = true, bool ui = true)
    {
        var obj = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        obj.SetActive(active);
        obj.transform.SetParent(parent, false);
        return obj;
    }

    static T Child<T>(string name, Transform parent) where T : Graphic
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Button ButtonOn(GameObject obj)
    {
        var button = obj.AddComponent<Button>();
        button.targetGraphic = obj.AddComponent<Image>();
        return button;
    }

    void Build()
    {
        GameObject cameraObject = Make("Main Camera", ui: false);
        cameraObject.transform.rotation = Quaternion.Euler(45, 0, 0);
        var camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = 10;
        camera.nearClipPlane = -30;
        var cameraMain = cameraObject.AddComponent<CameraMain>();
        cameraMain.This = camera;
        cameraMain.Animator = cameraObject.AddComponent<Animator>();
        // The play field is the box round the camera's view; a building that it leaves is hidden.
        GameObject area = Make("DestroyArea", cameraObject.transform, ui: false);
        area.transform.localRotation = Quaternion.Euler(-45, 0, 0);
        var areaBox = area.AddComponent<BoxCollider>();
        areaBox.isTrigger = true;
        areaBox.size = new Vector3(20, 20, 20);
        area.AddComponent<DestroyArea>();

        Make("EventSystem").AddComponent<EventSystem>();
        Make("GameAnalytics").AddComponent<GACustom>();
        Make("Facebook").AddComponent<FacebookController>();
        Make("Ads").AddComponent<AdsController>();

        Transform canvas = Make("Canvas").transform;
        Transform hud = Make("HUD", canvas).transform;
        var money = Make("Money", hud).AddComponent<MoneyHolder>();
        money.Label = Child<TextMeshProUGUI>("Amount", money.transform);

        GameObject levelBarObject = Make("LevelBar", hud);
        var levelBar = levelBarObject.AddComponent<LevelBar>();
        levelBar.Label = Child<TextMeshProUGUI>("Level", levelBarObject.transform);
        levelBar.button = ButtonOn(Make("Claim", levelBarObject.transform));
        levelBar.ProgressBar = Make("Progress", levelBarObject.transform).AddComponent<ProgressBar>();
        levelBar.ProgressBar.Bar = Child<Image>("Bar", levelBar.ProgressBar.transform);
        levelBar.Component = levelBar.ProgressBar.transform;

        var upgradeParticle = Asset("Upgrade Particle");
        upgradeParticle.AddComponent<ParticleSystem>();
        var particle = upgradeParticle.AddComponent<UIParticle>();
        var buttons = new Dictionary<string, GameObject>();
        for (int i = 0; i < UpgradeNames.Length; i++)
        {
            GameObject obj = buttons[UpgradeNames[i]] = Make(UpgradeNames[i], hud);
            obj.transform.localPosition = new Vector3(-450 + 180 * i, -800, 0);
            var button = ButtonOn(obj);
            var upgrade = obj.AddComponent<MainButton>();
            upgrade.Label = Child<TextMeshProUGUI>("Label", obj.transform);
            upgrade.Price = Child<TextMeshProUGUI>("Cost", obj.transform);
            upgrade.On = on;
            upgrade.Off = off;
            upgrade.Up = Child<Image>("Up", obj.transform);
            upgrade.Up.gameObject.AddComponent<Animator>();
            upgrade.Touch = (Image)button.targetGraphic;
            upgrade.Touch.gameObject.AddComponent<Animator>();
            upgrade.pa = particle;
        }
        GameObject locationButton = Make("Locations", hud);
        ButtonOn(locationButton);
        locationButton.AddComponent<LocationButton>();

        GameObject boostersObject = Make("Boosters", hud);
        var boosters = boostersObject.AddComponent<Boosters>();
        boosters.Blow = Make("Blow", boostersObject.transform).AddComponent<ParticleSystem>();
        boosters.BoostersShowTime = 60;
        boosters.BoosterTimers = new[] { "PriceTimer", "LengthTimer" }.Select(name =>
        {
            GameObject obj = Make(name, boostersObject.transform, false);
            ((RectTransform)obj.transform).sizeDelta = new Vector2(200, 80);
            var timer = obj.AddComponent<BoosterTimer>();
            timer.BoosterTime = 120;
            timer.TimeLabel = Child<TextMeshProUGUI>("Time", obj.transform);
            return timer;
        }).ToArray();
        boosters.BoosterItems = new[] { "Price Booster", "Length Booster" }.Select(name =>
        {
            GameObject obj = Make(name, boostersObject.transform, false);
            ButtonOn(obj);
            var item = obj.AddComponent<BoosterItem>();
            item.TimerLabel = Child<Image>("Timer", obj.transform);
            item.BoosterTimer = 15;
            return item;
        }).ToArray();

        var ui = canvas.gameObject;
        GameObject locationPanelObject = Make("LocationPanel", canvas, false);
        var locationPanel = locationPanelObject.AddComponent<LocationPanel>();
        for (int i = 0; i < LocationNames.Length; i++)
        {
            GameObject obj = Make(LocationNames[i], locationPanelObject.transform);
            obj.AddComponent<Button>();
            var entry = obj.AddComponent<LocationButtonPanel>();
            entry.Index = i;
            entry.Locked = Child<Image>("Locked", obj.transform);
            entry.Unlocked = Child<Image>("Unlocked", obj.transform);
            entry.UnlockLabel = Child<TextMeshProUGUI>("Unlock", obj.transform);
            entry.MoneyLabel = Child<TextMeshProUGUI>("Income", obj.transform);
        }
        GameObject welcomeObject = Make("WelcomePanel", canvas, false);
        var welcome = welcomeObject.AddComponent<WelcomePanel>();
        welcome.Money = Child<TextMeshProUGUI>("Money", welcomeObject.transform);
        welcome.Collect = ButtonOn(Make("Collect", welcomeObject.transform));
        GameObject levelUpObject = Make("LevelUpPanel", canvas, false);
        var levelUp = levelUpObject.AddComponent<LevelUpPanel>();
        levelUp.Money = Child<TextMeshProUGUI>("Reward", levelUpObject.transform);
        levelUp.Collect = ButtonOn(Make("Collect", levelUpObject.transform));
        levelUp.CollectX2 = ButtonOn(Make("Collect x2", levelUpObject.transform));

        GameObject helpObject = Make("Help", canvas);
        var help = helpObject.AddComponent<HelpManager>();
        help.HelpItems = HintNames.Select(name => Make(name, helpObject.transform, false).AddComponent<HelpItem>()).ToArray();
        help.HelpTarget = new[] { Make("Field", canvas).transform, buttons["Length"].transform, levelBar.button.transform,
            levelBar.button.transform, locationButton.transform }.Cast<RectTransform>().ToArray();

        var locations = Make("LocationManager", ui: false).AddComponent<LocationManager>();
        locations.List = Enumerable.Range(0, LocationNames.Length).Select(LocationPrefab).ToArray();

        var main = ui.AddComponent<UI>();
        main.LocationPanel = locationPanel;
        main.WelcomePanel = welcome;
        main.LevelUpPanel = levelUp;
    }

    static GameObject Asset(string name) => Engine.Prefab(new GameObject(name));

    // A location: the ground, the saw in the middle, buildings round it.
    Location LocationPrefab(int index)
    {
        GameObject root = Asset(LocationNames[index]);
        var location = root.AddComponent<Location>();
        location.NameDisplay = LocationNames[index];
        location.LevelAvailable = index * 10;

        // The ground ends at z = 2: past that the saw's free end is over nothing.
        GameObject ground = Make("Ground", root.transform, ui: false);
        ground.transform.localPosition = new Vector3(0, -1, -9);
        ground.AddComponent<BoxCollider>().size = new Vector3(40, 1, 22);

        GameObject sawObject = Make("Saw", root.transform, ui: false);
        var saw = sawObject.AddComponent<SawController>();
        sawObject.AddComponent<BoxCollider>();
        sawObject.AddComponent<BoxCollider>().isTrigger = true;
        saw.SawLeft = Make("SawLeft", sawObject.transform, ui: false).transform;
        saw.Rope = Make("Rope", sawObject.transform, ui: false).transform;
        saw.SawRight = Make("SawRight", sawObject.transform, ui: false).transform;
        GameObject popup = Asset("MoneyUp");
        saw.MoneyUp = popup.AddComponent<MoneyUp>();
        saw.MoneyUp.Text = popup.AddComponent<TextMeshProUGUI>();
        sawObject.AddComponent<CameraController>().TransperentMaterial = glass;

        Building(root, "Barn", new Vector3(1.35f, 1.5f, 0), new Vector3(4, 4, 4));
        Building(root, "House", new Vector3(-2.1f, 1, 0), new Vector3(2.8f, 3, 2.8f));
        Building(root, "Tower", new Vector3(0, 3.5f, -3.5f), new Vector3(2, 8, 2));
        Building(root, "Shack", new Vector3(-9, 0.5f, 0), new Vector3(2, 2, 2));
        return location;
    }

    void Building(GameObject root, string name, Vector3 position, Vector3 size)
    {
        GameObject obj = Make(name, root.transform, ui: false);
        obj.transform.localPosition = position;
        obj.transform.localScale = size;
        obj.AddComponent<BoxCollider>();
        obj.AddComponent<Renderer>().material = brick;
        obj.AddComponent<DestructibleObject>().TransperentMaterial = glass;
    }

    // One command a line: wait S, tap, click NAME, focus on|off, pause on|off, show.
    public string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                int frames = (int)Math.Round(double.Parse(argument, CultureInfo.InvariantCulture) * 60);
                for (int i = 0; i < frames; i++) Engine.Frame();
                return "";
            case "tap":
                Engine.Tap();
                return "";
            case "click":
                Button button = Active().Where(o => o.name == argument).Select(o => o.GetComponent<Button>()).LastOrDefault(b => b && b.interactable);
                if (!button) return "no active button " + argument;
                button.onClick.Invoke();
                Engine.Frame();
                return "";
            case "focus":
                Engine.Focus(argument == "on");
                return "";
            case "pause":
                Engine.Pause(argument == "on");
                return "";
            case "show":
                return Show();
            case "":
                return "";
            default:
                return "commands: wait S, tap, click NAME, focus on|off, pause on|off, show";
        }
    }

    // Every active object, depth first.
    public static IEnumerable<GameObject> Active()
    {
        var stack = new Stack<GameObject>(Engine.Roots.Where(o => o.activeSelf).Reverse());
        while (stack.Count > 0)
        {
            GameObject obj = stack.Pop();
            yield return obj;
            for (int i = obj.transform.childCount - 1; i >= 0; i--)
                if (obj.transform.GetChild(i).gameObject.activeSelf) stack.Push(obj.transform.GetChild(i).gameObject);
        }
    }

    // What the screen shows: each active object's name and place, with its text, image, material
    // or animation where it has one.
    public static string Show()
    {
        var text = new StringBuilder();
        foreach (GameObject obj in Active())
        {
            text.Append(obj.name).Append(' ').Append(obj.transform.position);
            if (obj.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI label && label) text.Append(" \"").Append(label.text).Append('"');
            if (obj.GetComponent<Image>() is Image image && image)
                text.Append(string.Format(CultureInfo.InvariantCulture, " fill {0:0.00}", image.fillAmount))
                    .Append(image.overrideSprite ? " sprite " + image.overrideSprite.name : "");
            if (obj.GetComponent<Renderer>() is Renderer renderer && renderer)
                text.Append(renderer.enabled ? " material " + renderer.material.name : " hidden");
            if (obj.GetComponent<Animator>() is Animator animator && animator)
                text.Append(animator.enabled ? " animator speed " + animator.speed : " animator off");
            text.AppendLine();
        }
        return text.ToString().TrimEnd();
    }
}
