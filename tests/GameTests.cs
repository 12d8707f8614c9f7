/*
 * Drives the game end to end under xUnit. Each test writes saved values through Saves, builds a
 * GameScene, and feeds it player commands through Run: tap, wait with a number of seconds, click
 * with a button name, and focus or pause with on or off. It then checks the active objects, texts,
 * materials, positions and logged lines. All tests share the static engine state and one
 * PlayerPrefs path, so the constructor and Dispose reset that state around every test. Start or
 * Restart must come before Run, Find or any reading of GameInstance.current.
 */
using System;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using JalsaZo.Numbers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts an empty scene with empty PlayerPrefs in a file of its own, and plays the
// example's scene as a player would.
public class GameTests : IDisposable
{
    /// <summary>
    /// Catches everything written to standard error during a test. The stub Debug.Log writes there,
    /// so the analytics, ad and activation lines asserted below are read from this writer.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Kept so that Dispose can put the real stream back; otherwise later output would keep going
    /// into this test's StringWriter.
    /// </summary>
    readonly TextWriter standardError = Console.Error;
    /// <summary>
    /// Null until Start or Restart runs, so Run called before either throws.
    /// </summary>
    GameScene scene;

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. Setting File
    /// drops the cached prefs, DeleteAll empties them, and Save writes the empty set to disk, so a
    /// Restart in this test cannot read keys left by an earlier test. Ads start as ready; one test
    /// turns this off to hide the Collect x2 button.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.File = Path.Combine(Path.GetTempPath(), "saw-game-tests-PlayerPrefs.txt");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Appodeal.Ready = true;
        Console.SetError(log);
    }

    /// <summary>
    /// xUnit calls this after each test, whether it passed or failed.
    /// </summary>
    public void Dispose()
    {
        Engine.Clear();
        Console.SetError(standardError);
    }

    /// <summary>
    /// Values are written before the scene exists, so the game reads them as if they came from an
    /// earlier run. Their C# types matter: positions are floats, levels are ints, and Money,
    /// CurrentExp and LastDate are longs. The last test shows that a value of another type, such as
    /// a double, is not read back.
    /// </summary>
    void Start(params (string key, object value)[] saved)
    {
        foreach (var (key, value) in saved) Saves.SetData(key, value);
        scene = new GameScene();
    }

    // A new run of the game: PlayerPrefs read back from their file.
    void Restart()
    {
        // Assigning File to itself runs its setter, which clears the cached dictionary, so the
        // next read loads the file again.
        PlayerPrefs.File = PlayerPrefs.File;
        scene = new GameScene();
    }

    /// <summary>
    /// Returns the scene's reply; for example, clicking a button that is not active gives "no
    /// active button Collect x2".
    /// </summary>
    string Run(string command) => scene.Run(command);

    // An active object by name, or by "parent/child".
    static GameObject Find(string path)
    {
        // Only the first name must belong to an active object; Last picks the last match that
        // GameScene.Active yields and throws if there is none. Each later name must match exactly
        // one direct child, whether or not that child is active, or Single throws, so a wrong path
        // fails the test.
        string[] names = path.Split('/');
        GameObject found = GameScene.Active().Last(o => o.name == names[0]);
        foreach (string name in names.Skip(1))
            found = Enumerable.Range(0, found.transform.childCount).Select(i => found.transform.GetChild(i).gameObject).Single(o => o.name == name);
        return found;
    }

    /// <summary>
    /// Matches an active object at any depth, by its name alone.
    /// </summary>
    static bool Shown(string name) => GameScene.Active().Any(o => o.name == name);
    static string Text(string path) => Find(path).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Gives "hidden" while the renderer is off, and the material's name otherwise.
    /// </summary>
    static string Material(string name) => Find(name).GetComponent<Renderer>().enabled ? Find(name).GetComponent<Renderer>().material.name : "hidden";
    static Vector3 At(string name) => Find(name).transform.position;
    static long Money => GameInstance.current.Money;

    [Fact]
    public void StartSpawnsTheSavedLayoutAndOpensTheGame()
    {
        // 0SawX is stored as a float, so the saw starts at x = 2 and the camera starts on it.
        Start(("0SawX", 2f));
        Assert.Contains("FB: app activated", log.ToString());
        Assert.Contains("GameAnalytics: initialized", log.ToString());
        Assert.True(Shown("Farm(Clone)"));
        Assert.Equal(new Vector3(2, 0, 0), At("Saw"));
        Assert.Equal(At("Saw"), At("Main Camera"));
        Assert.Equal(0, Find("Main Camera").GetComponent<Animator>().speed);
        Assert.True(Shown("Hint Tap"));
        Assert.True(Shown("WelcomePanel"));
        // The money text has a sprite tag in front of the number.
        Assert.Equal("<sprite=0>0", Text("Amount"));
        Assert.Equal("LEVEL 1", Text("Level"));
    }

    [Fact]
    public void SawSwingsAtItsSpeedAndLengthAndATapOverGroundSwapsThePivot()
    {
        Start(("0_SpeedLevel", 50), ("0_LengthLevel", 3));
        Assert.True(At("SawRight").z > 0);
        Run("tap");
        Vector3 pivot = At("SawRight"), saved = At("Saw");
        // A default of -1 makes the check fail if the tap did not save the position.
        Assert.Equal(saved.x, Saves.GetFloatData("0SawX", -1));
        Assert.Equal(saved.z, Saves.GetFloatData("0SawZ", -1));
        Assert.False(Shown("Hint Tap"));
        // Index 0 is the tap hint, which the tap ends.
        Assert.True(HelpManager.current.HelpItems[0].IsEnd);

        // 15 frames at GetSpeed(50) = 200 degrees a second round the new pivot, the other way.
        Run("wait 0.25");
        // The swing is measured as the angle between the free end's offsets from the new pivot
        // before and after the wait: 0.25 s × 200°/s = 50°.
        Vector3 from = saved - pivot, to = At("SawLeft") - pivot;
        Assert.Equal(pivot, At("SawRight"));
        // While it swings, the free end keeps the level-3 length from the pivot, to 3 decimal
        // places.
        Assert.Equal(GameEconomy.current.GetLength(3), to.magnitude, 3);
        float turned = MathF.Acos((from.x * to.x + from.z * to.z) / (from.magnitude * to.magnitude)) * 180 / MathF.PI;
        Assert.Equal(50, turned, 1);
        // The sign of the y component of the cross product fixes the turning direction.
        Assert.True(from.z * to.x - from.x * to.z > 0);
    }

    [Fact]
    public void TapWhileTheFreeEndIsOverNothingPlaysTheCameraInstead()
    {
        Start();
        // After 0.9 s the free end is over nothing, so the tap starts the camera animator and
        // leaves the pivot where it was.
        Run("wait 0.9");
        Vector3 pivot = At("SawLeft");
        Run("tap");
        Assert.Equal(1, Find("Main Camera").GetComponent<Animator>().speed);
        Run("wait 0.2");
        Assert.Equal(pivot, At("SawLeft"));
        Assert.True(Shown("Hint Tap"));
    }

    [Fact]
    public void BuildingsInReachAreCutForMoneyAndExp()
    {
        Start();
        Run("wait 3.2");
        // The payout popup is found by the barn's x. After another second, the check on barnCut
        // fails because the stub's bool conversion treats a destroyed object as null.
        MoneyUp barnCut = GameScene.Active().Select(o => o.GetComponent<MoneyUp>()).Single(m => m && m.transform.position.x == At("Barn").x);
        Assert.Equal("+$3", barnCut.Text.text);
        Assert.True(Money > 3);
        // With no other income on a fresh start, exp grows by exactly the money earned.
        Assert.Equal(Money, GameInstance.current.CurrentExp);
        Assert.Equal("<sprite=0>" + Money, Text("Amount"));
        Run("wait 1");
        Assert.False(barnCut);
    }

    [Fact]
    public void OutOfReachBuildingsOnlySpark()
    {
        Start();
        Run("wait 2.6");
        // The spark is cloned as a child of the saw end that hit the tower.
        Assert.Contains(GameScene.Active(), o => o.name == "MetalHit(Clone)" && o.transform.parent.name == "SawRight");
        Assert.DoesNotContain(GameScene.Active(), o => o.GetComponent<MoneyUp>() && o.transform.position.x == At("Tower").x);
    }

    [Fact]
    public void ACutTakesAShareUpToTheSawCircleAndWhatIsLeftThenTheBuildingReturnsAfterTheRespawnTime()
    {
        // The saw stands far from the buildings, so only these cuts touch the barn.
        Start(("0SawX", -15f), ("0SawZ", -15f), ("0_PowerLevel", 50), ("0_PriceLevel", 10), ("0_RespawnLevel", 100));
        var barn = Find("Barn").GetComponent<DestructibleObject>();
        // The cuts pay 7, then 112, then 40 (159 in all). After the third cut the barn is hidden.
        // It is still hidden 20.5 s later and is back within one more second, and a new cut of the
        // same size pays 112 again.
        Assert.Equal(7, barn.Damage(0.5f, Vector3.zero));
        Assert.Equal(112, barn.Damage(3, Vector3.zero));
        Assert.Equal(40, barn.Damage(3, Vector3.zero));
        Run("wait 20.5");
        Assert.Equal("hidden", Material("Barn"));
        Run("wait 1");
        Assert.Equal("Brick", Material("Barn"));
        Assert.Equal(112, barn.Damage(3, Vector3.zero));
    }

    [Fact]
    public void ABuildingThatLeavesThePlayAreaIsHiddenAndComesBack()
    {
        Start();
        Run("tap");
        Run("wait 1");
        // The shack, pushed by the first swing after the tap, is hidden after 1 s. It is still
        // hidden at 180 s and is back by 181.5 s at its starting place.
        Assert.Equal("hidden", Material("Shack"));
        Run("wait 179");
        Assert.Equal("hidden", Material("Shack"));
        Run("wait 1.5");
        Assert.Equal("Brick", Material("Shack"));
        Assert.Equal(new Vector3(-9, 0.5f, 0), At("Shack"));
    }

    [Fact]
    public void CameraFollowsThePivotAndSeesThroughBuildings()
    {
        Start();
        Run("wait 0.1");
        // Expects 10 + 3^1.17 ≈ 13.616, to 3 decimal places.
        Assert.Equal(10 + MathF.Pow(3, 1.17f), Find("Main Camera").GetComponent<Camera>().orthographicSize, 3);
        Assert.Equal("Glass", Material("Tower"));
        Assert.Equal("Glass", Material("Barn"));
        Assert.Equal("Brick", Material("House"));
        Run("tap");
        Run("wait 2");
        // Two seconds after the tap, the camera has reached the new pivot to within 0.05.
        Assert.True(Vector3.Distance(At("SawRight"), At("Main Camera")) < 0.05f);
        Assert.Equal("Brick", Material("Tower"));
    }

    [Fact]
    public void AnUpgradePaysRaisesTheLevelAndEndsTheLengthHint()
    {
        Start(("Money", 100L));
        Run("wait 0.1");
        Assert.Equal("On", Find("Length").GetComponent<Image>().overrideSprite.name);
        Assert.True(Shown("Hint Length"));
        Run("click Length");
        // The first length upgrade costs 30 (100 becomes 70), and the next one shows $38.
        Assert.Equal(70, Money);
        Assert.Equal("LVL.2", Text("Length/Label"));
        Assert.Equal("$38", Text("Length/Cost"));
        // The upgrade particle is cloned under the Length button and starts playing.
        Assert.True(Find("Length/Upgrade Particle(Clone)").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(Shown("Hint Length"));
        Assert.Equal(2, GameInstance.current.LengthLevel);
        Assert.Equal(GameEconomy.current.GetLength(2), Vector3.Distance(At("SawLeft"), At("SawRight")), 3);
    }

    [Fact]
    public void AnUpgradeWithTooLittleMoneyOrAtLevel100DoesNothing()
    {
        // 40 is too little for the Price upgrade, and Speed at level 100 is at its maximum.
        Start(("Money", 40L), ("0_SpeedLevel", 100));
        Run("wait 0.1");
        Run("click Price");
        Assert.Equal("LVL.1", Text("Price/Label"));
        // The Price button shows its Off sprite while the upgrade cannot be afforded.
        Assert.Equal("Off", Find("Price").GetComponent<Image>().overrideSprite.name);
        Assert.Equal("MAX", Text("Speed/Cost"));
        Run("click Speed");
        Assert.Equal(100, GameInstance.current.SpeedLevel);
        Assert.Equal(40, Money);
    }

    [Fact]
    public void FullExpIsClaimedForTheLevelReward()
    {
        // One more exp point after the wait brings 184 to 185, which hides the level label and
        // shows the Claim hint.
        Start(("CurrentExp", 184L));
        Run("click Collect");
        Run("wait 1.2");
        Assert.Equal(185, GameInstance.current.CurrentExp);
        Assert.False(Shown("Level"));
        Assert.True(Shown("Hint Claim"));
        Run("click Claim");
        Assert.True(Shown("LevelUpPanel"));
        Assert.Equal("<sprite=0>165", Text("Reward"));
        long before = Money;
        Run("click Collect");
        Assert.False(Shown("LevelUpPanel"));
        Assert.Equal(before + 165, Money);
        Assert.Equal(2, GameInstance.current.Level);
        Assert.Equal(0, GameInstance.current.CurrentExp);
        Assert.Contains("GameAnalytics: LEVEL UP 2", log.ToString());
        // At level 2 the interstitial is reported to analytics, but the ad-played line is absent;
        // the next test shows it appears when leveling from 5.
        Assert.Contains("GameAnalytics: Interstitial ad successfully", log.ToString());
        Assert.DoesNotContain("interstitial played", log.ToString());
        Assert.True(HelpManager.current.HelpItems[2].IsEnd);
        Assert.Equal("LEVEL 2", Text("Level"));
    }

    [Fact]
    public void InterstitialPlaysFromLevel5AndCollectX2NeedsARewardedVideo()
    {
        long cost = GameEconomy.current.CostLevel(5), reward = GameEconomy.current.LevelReward(5);
        Start(("Level", 5), ("CurrentExp", cost));
        Run("click Claim");
        Run("click Collect");
        Assert.Contains("Appodeal: interstitial played", log.ToString());
        Assert.Equal(6, GameInstance.current.Level);

        // Level and exp are set back so that the same scene can be claimed again. The 0.1 s waits
        // give the buttons a frame to follow the new ad readiness.
        GameInstance.current.Level = 5;
        GameInstance.current.CurrentExp = cost;
        Run("wait 0.1");
        Appodeal.Ready = false;
        Run("click Claim");
        // With no ad ready, Collect x2 is not active and Run answers with a message instead of
        // clicking.
        Assert.Equal("no active button Collect x2", Run("click Collect x2"));
        Appodeal.Ready = true;
        long before = Money;
        Run("wait 0.1");
        Run("click Collect x2");
        Assert.Equal(before + 2 * reward, Money);
        Assert.Contains("GameAnalytics: Rewarded ad successfully", log.ToString());
    }

    [Fact]
    public void AnUnlockedLocationReplacesTheLayoutAndItsUpgradeLevels()
    {
        // Upgrade keys are prefixed with the location's index: 0_ for Farm and 1_ for City, which
        // is why City comes up with a length level of 5.
        Start(("Level", 10), ("1_LengthLevel", 5));
        Run("click Locations");
        Assert.True(Shown("LocationPanel"));
        Assert.Equal("LVL.0", Text("Farm/Unlock"));
        Assert.Equal("LVL.10", Text("City/Unlock"));
        Assert.Equal("+$244/min.", Text("City/Income"));
        Assert.True(Find("Airport/Locked").activeSelf);
        Run("click City");
        Assert.False(Shown("LocationPanel"));
        Assert.True(Shown("City(Clone)"));
        Assert.False(Shown("Farm(Clone)"));
        Assert.True(HelpManager.current.HelpItems[4].IsEnd);
        Run("wait 0.1");
        Assert.Equal(5, GameInstance.current.LengthLevel);
        Assert.Equal(GameEconomy.current.GetLength(5), Vector3.Distance(At("SawLeft"), At("SawRight")), 3);
    }

    [Fact]
    public void ALockedLocationIgnoresATap()
    {
        // Level 9 is one short of City's unlock level of 10.
        Start(("Level", 9));
        Run("click Locations");
        Run("click City");
        Assert.True(Shown("LocationPanel"));
        Assert.True(Shown("Farm(Clone)"));
        Assert.False(Shown("City(Clone)"));
    }

    [Fact]
    public void OtherUnlockedLocationsPayEverySecondAndShowTheLocationHint()
    {
        // The saw stands out of reach, so the 8 in money and in exp can only come from the other
        // location's payouts.
        Start(("Level", 10), ("0SawX", -15f), ("0SawZ", -15f));
        Run("wait 3.05");
        Assert.Equal(8, Money);
        Assert.Equal(8, GameInstance.current.CurrentExp);
        Assert.True(Shown("Hint Location"));
        Run("click Locations");
        // Opening the location panel hides the hint, and closing it shows the hint again.
        Assert.False(Shown("Hint Location"));
        Run("click Locations");
        Assert.True(Shown("Hint Location"));
    }

    [Fact]
    public void ABoosterOfferGivesADoubledPriceForItsTime()
    {
        Start();
        // The offer has appeared after 60 s and is still up 14 s later.
        Run("wait 60.1");
        Assert.True(Shown("Price Booster"));
        Run("wait 14");
        Assert.True(Shown("Price Booster"));
        Run("click Price Booster");
        Assert.False(Shown("Price Booster"));
        Assert.Contains("Appodeal: rewarded video played", log.ToString());
        Assert.True(Shown("Blow"));
        Assert.Equal(2, GameInstance.current.PriceScale);
        Assert.Equal("2:00", Text("PriceTimer/Time"));
        Run("wait 1");
        Assert.Equal("1:59", Text("PriceTimer/Time"));
        // The 2:00 timer counts down: 0:01 is left after 119 s, and both the timer and the doubled
        // scale are gone 1.1 s after that.
        Run("wait 118");
        Assert.Equal("0:01", Text("PriceTimer/Time"));
        Run("wait 1.1");
        Assert.False(Shown("PriceTimer"));
        Assert.Equal(1, GameInstance.current.PriceScale);
    }

    [Fact]
    public void BoostersDoubleCutPayoutsAndTheSawLength()
    {
        Start();
        var boosters = Find("Boosters").GetComponent<Boosters>();
        boosters.Force(0);
        Run("wait 3.2");
        // +$6 is twice the +$3 that the barn pays without a booster at the same moment in
        // BuildingsInReachAreCutForMoneyAndExp.
        Assert.Contains(GameScene.Active(), o => o.GetComponent<MoneyUp>() && o.GetComponent<MoneyUp>().Text.text == "+$6");
        boosters.Force(1);
        Run("wait 0.1");
        // The length booster makes the distance between the two saw ends 6.
        Assert.Equal(6, Vector3.Distance(At("SawLeft"), At("SawRight")), 3);
    }

    [Fact]
    public void WelcomeBackPaysTheMinutesAwayAndProgressSurvivesARestart()
    {
        // LastDate is stored as ticks in a long; being away 10.5 minutes at level 10 gives 610.
        Start(("LastDate", DateTime.Now.AddMinutes(-10.5).Ticks), ("Level", 10));
        Assert.Equal("<sprite=0>610", Text("WelcomePanel/Money"));
        Run("click Collect");
        Assert.False(Shown("WelcomePanel"));
        Assert.Equal(610, Money);
        Run("tap");
        Run("click Locations");
        Run("click City");
        Run("focus off");
        Run("focus on");
        // Losing and regaining focus at once shows the panel again with nothing earned.
        Assert.Equal("<sprite=0>0", Text("WelcomePanel/Money"));

        Vector3 saw = At("Saw");
        // After the restart, money, level, location and saw position come back from the file, and
        // the ended tap hint stays hidden.
        Restart();
        Assert.Equal(610, Money);
        Assert.Equal("LEVEL 10", Text("Level"));
        Assert.True(Shown("City(Clone)"));
        Assert.Equal(saw, At("Saw"));
        Assert.False(Shown("Hint Tap"));
        Assert.True(Shown("WelcomePanel"));
    }

    [Fact]
    public void LevelChangesGoToAnalyticsAndAResumeActivatesTheApp()
    {
        Start();
        GameInstance.current.Level = 3;
        // Setting the same level twice logs the level-up only once.
        GameInstance.current.Level = 3;
        Assert.Single(log.ToString().Split('\n'), line => line.Trim() == "GameAnalytics: LEVEL UP 3");
        int activations = log.ToString().Split('\n').Count(line => line.Trim() == "FB: app activated");
        Run("pause on");
        Run("pause off");
        // One pause and resume adds exactly one more activation line.
        Assert.Equal(activations + 1, log.ToString().Split('\n').Count(line => line.Trim() == "FB: app activated"));
    }

    [Fact]
    public void ExpIsCappedAtTheLevelCostAndAHintShowsOnlyUntilItEnds()
    {
        Start();
        GameInstance.current.CurrentExp = 10_000;
        Assert.Equal(GameEconomy.current.CostLevel(1), GameInstance.current.CurrentExp);
        HelpItem hint = HelpManager.current.HelpItems[2];
        Assert.True(hint.gameObject.activeSelf);
        // Once a hint has ended, Force does not show it again, and after Restart the full exp
        // still leaves it hidden.
        hint.End();
        hint.Force();
        Assert.False(hint.gameObject.activeSelf);
        Restart();
        GameInstance.current.CurrentExp = 10_000;
        Assert.False(HelpManager.current.HelpItems[2].gameObject.activeSelf);
    }

    [Fact]
    public void SavesKeepLongsAndShrinkGivesShortForms()
    {
        // 5,000,000,000 is above the int range; it is read back as a long after the prefs are
        // reloaded.
        Saves.SetData("Money", 5_000_000_000L);
        Saves.SetData("Ignored", 2.5);
        PlayerPrefs.File = PlayerPrefs.File;
        Assert.Equal(5_000_000_000L, Saves.GetLongData("Money", 0));
        // A double is not kept, so the default of 7 comes back.
        Assert.Equal(7L, Saves.GetLongData("Ignored", 7));
        Assert.Equal("999", 999L.Shrink());
        Assert.Equal("1.5K", 1500L.Shrink());
        // Shrink cuts digits rather than rounding: 1999 gives 1.9K and 3,250,000,000 gives 3.2B,
        // and it drops a .0, as in 2M.
        Assert.Equal("1.9K", 1999L.Shrink());
        Assert.Equal("2M", 2_000_000L.Shrink());
        Assert.Equal("3.2B", 3_250_000_000L.Shrink());
        // T is the largest unit, so 10^18 is written as 1000T.
        Assert.Equal("1000T", 1_000_000_000_000_000L.Shrink());
        // A float is cut to its whole part: 12.7 gives 12.
        Assert.Equal("12", 12.7f.Shrink());
    }
}
