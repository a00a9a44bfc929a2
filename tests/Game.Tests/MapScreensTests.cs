/*
 * Exercises the global map, the level maps and the season end screen by running their scripts
 * against hand-built scenes. A test registers a builder with Open, and the constructor hooks Build
 * into scene loading, so any later load of a registered scene is rebuilt, whether it comes from a
 * tap or a reload. Sprite and clip fields are fresh instances, so Assert.Same shows which one a
 * script picked. Progress is seeded through SaveLevels or Game's save methods before a scene
 * opens, and values read after Restart show what survives it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using ObviVo.Unity.Base.Implementations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 6: the global map with its upsell, the level maps and the season end, through their scripts. Each scene
// is built, when it loads, from the objects its scripts look up; ads go through the SDK's device stand-in.
public class MapScreensTests : GameTest, IDisposable
{
    /// <summary>
    /// Maps a scene name to its builder; a loaded scene with no entry gets no objects.
    /// </summary>
    readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    readonly Sprite pinOpen = new Sprite(), pinClosed = new Sprite(), iconOpen = new Sprite(), iconClosed = new Sprite(), starFull = new Sprite();
    readonly Sprite franceEnd = new Sprite(), russiaEnd = new Sprite();
    readonly AudioClip unhide = new AudioClip();
    /// <summary>
    /// Ten distinct sprites for the digits 0-9; Counter turns a shown sprite back into its digit by
    /// its index in this list.
    /// </summary>
    readonly List<Sprite> digits = Enumerable.Range(0, 10).Select(i => new Sprite()).ToList();
    GlobalMapManagerScript map;
    UpsellManager upsell;

    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so each test's handler
    /// is added here and removed in Dispose.
    /// </summary>
    public MapScreensTests() { EngineHost.SceneLoading += Build; }

    public void Dispose() { EngineHost.SceneLoading -= Build; }

    void Build(string scene)
    {
        Action build;
        if (scenes.TryGetValue(scene, out build)) build();
    }

    // Opens a scene, rebuilt whenever it loads again, and runs its first frame.
    void Open(string scene, Action build)
    {
        // Stored before loading so that reloads of the same scene, such as the one after a
        // progress clear, are rebuilt the same way.
        scenes[scene] = build;
        EngineHost.LoadScene(scene);
        EngineHost.Step();
    }

    static GameObject Child(string name, GameObject parent, float x, float y)
    {
        GameObject go = Button(name, x, y);
        // Passing false keeps the local values, so the x and y given become offsets from the
        // parent, and a dialog parked at y -20 takes its buttons with it.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Panels in these scenes sit at y -20 when hidden and at 0 or their built y when shown, so
    /// tests read visibility from this.
    /// </summary>
    static float Y(string name) { return GameObject.Find(name).transform.localPosition.y; }

    static string Scene { get { return EngineHost.LastLoadedScene; } }

    static void SaveLevels(string season, params int[] levels)
    {
        // Switches to the given season, copies the levels over its array from index 0, saves, then
        // selects france again. A test that needs another season current must call that season's
        // init again afterwards.
        Game.initVariables(season);
        levels.CopyTo(Game.levels, 0);
        Game.saveLevelsProgress();
        Game.initVariables("france");
    }

    static void AssertTracked(string name, string level)
    {
        // Only the most recent tracked event is checked; a null level skips the parameter check,
        // as for transitionToMenu.
        EvvanorNative.TrackedEvent e = EvvanorNative.TrackedEvents.Last();
        Assert.Equal(name, e.Name);
        if (level != null) Assert.Equal(level, e.Parameters["level"]);
    }

    void MoneyCounter()
    {
        MoneyCounterScript counter = Make("MapMoneyCounter").AddComponent<MoneyCounterScript>();
        counter.digits = digits;
        counter.isTotalMoneyCounter = true;
        // Seven digit slots, mdc1 the lowest and mdc7 the millions.
        for (int k = 1; k <= 7; k++) Make("mdc" + k).AddComponent<SpriteRenderer>();
    }

    // The digits the money counter shows, from the millions down.
    string Counter()
    {
        string shown = "";
        for (int k = 7; k >= 1; k--)
        {
            SpriteRenderer digit = Find<SpriteRenderer>("mdc" + k);
            // Slots with zero alpha are hidden and skipped, so 1250 reads "1250" with no leading
            // zeros.
            if (digit.color.a > 0) shown += digits.IndexOf(digit.sprite);
        }
        return shown;
    }

    // ---- scenes ----

    GameObject Icon(string name, float x)
    {
        // Icons start not clickable. The tests expect the map script to make an open season's icon
        // clickable and to rename a closed one with a _close suffix, which is the name they tap.
        GameObject icon = Button(name, x, 2);
        icon.AddComponent<SpriteRenderer>();
        ButtonScript button = icon.AddComponent<ButtonScript>();
        button.notClickable = true;
        button.buttonName = icon;
        return icon;
    }

    void BuildGlobalMap()
    {
        Camera();
        // The comic starts black; a test later waits for its red channel to reach 1 as it fades
        // in.
        Make("startComix").AddComponent<SpriteRenderer>().color = Color.black;
        Make("LoadingText").AddComponent<Text>();
        Button("france_icon", -4, 2);
        GameObject russia = Icon("russia_icon", 0), japan = Icon("japan_icon", 4);
        Make("russia_pin").AddComponent<SpriteRenderer>();
        Make("japan_pin").AddComponent<SpriteRenderer>();
        Button("skipButton", 20, -4);
        Button("backToMainmenu", -5, -4);
        Button("clearTheProgress", 5, -4);
        GameObject dialog = Make("confirmProgressDialog", 0, -20);
        Child("progressConfirmButton", dialog, -1, 0);
        Child("progressCloseButton", dialog, 1, 0);

        upsell = Make("Upsell").AddComponent<UpsellManager>();
        upsell.russiaUpsell = Make("russiaUpsell").AddComponent<RectTransform>();
        upsell.japanUpsell = Make("japanUpsell").AddComponent<RectTransform>();
        // Upsell panels start at zero scale and the fade transparent and inactive; an open upsell
        // shows as scale 0.75 with an active fade.
        upsell.russiaUpsell.localScale = upsell.japanUpsell.localScale = Vector3.zero;
        upsell.russiaInfoText = Make("russiaInfoText").AddComponent<Text>();
        upsell.japanInfoText = Make("japanInfoText").AddComponent<Text>();
        upsell.russiaRewardedVideo = Make("russiaRewardedVideo").AddComponent<UnityEngine.UI.Button>();
        upsell.japanRewardedVideo = Make("japanRewardedVideo").AddComponent<UnityEngine.UI.Button>();
        upsell.blackFade = Make("blackFade").AddComponent<Image>();
        upsell.blackFade.color = new Color(0, 0, 0, 0);
        upsell.blackFade.gameObject.SetActive(false);
        // Ten is longer than the waits in these tests, so no photo swaps unless a test lowers it,
        // as the photo test does to 1.
        upsell.pictureInterval = 10;

        map = Make("GlobalMap").AddComponent<GlobalMapManagerScript>();
        map.upsell = upsell;
        map.russianIcon = russia;
        map.japanIcon = japan;
        // Russia and Japan share one sprite per state, so an assert tells open from closed but not
        // which season.
        map.russia_pin_open = map.japan_pin_open = pinOpen;
        map.russia_pin_close = map.japan_pin_close = pinClosed;
        map.russia_icon_open = map.japan_icon_open = iconOpen;
        map.russia_icon_close = map.japan_icon_close = iconClosed;
    }

    // The scripts that draw a level map: buildings 1-3 (building 2 has three fences), their stars, the
    // secret room and the money counter.
    void BuildMapView()
    {
        Make("MapBuilds").AddComponent<AudioSource>();
        for (int n = 1; n <= 3; n++)
        {
            // Buildings sit at x -2, 0 and 2 for n from 1 to 3.
            GameObject build = Make("build" + n, 2 * n - 4, 2);
            MapBuildScript script = build.AddComponent<MapBuildScript>();
            script.levelNumber = n;
            // Building 2 gets three fence pairs, so its Front3 and Back3 exist for the
            // fence-removal check.
            script.fencesKol = n == 2 ? 3 : 2;
            script.house_unhide = unhide;
            Fences("level" + n + "Fence", script.fencesKol);
            // As a child, the number's local position is relative to its building; tests expect
            // -20 while locked or animating and 0 once open.
            Make("levelBuildNumber" + n).transform.SetParent(build.transform, false);
            GetStars stars = build.AddComponent<GetStars>();
            stars.levelNumber = n;
            stars.starFull = starFull;
            // Names are mapStar, then star index, then building, so mapStar21 is building 1's
            // second star and mapStar12 building 2's first.
            for (int k = 1; k <= 3; k++) Make("mapStar" + k + n).AddComponent<SpriteRenderer>();
        }
        Make("secretRoom").AddComponent<OpenSecretRoomScript>().fencesKol = 2;
        Fences("secretRoomFence", 2);
        Make("levelsSecretRoom");
        MoneyCounter();
    }

    static void Fences(string prefix, int count)
    {
        for (int k = 1; k <= count; k++)
        {
            Make(prefix + "Front" + k).AddComponent<SpriteRenderer>();
            Make(prefix + "Back" + k).AddComponent<SpriteRenderer>();
        }
    }

    // What the map's input script looks up, with the buttons it answers to.
    void BuildMapInput()
    {
        Camera();
        MoneyCounter();
        Make("LoadingText").AddComponent<Text>();
        Make("LoadingBackground").AddComponent<Image>();
        Make("MapBuilds").AddComponent<AudioSource>();
        Make("RewardedMoneyText").AddComponent<Text>();
        GameObject plate = Make("MoneyRewardPlate", 0, -20);
        Child("rewardMoneyConfirmButton", plate, -1, -1);
        Child("rewardMoneyCloseButton", plate, 1, -1);
        GameObject dialog = Make("confirmProgressDialog", 0, -20);
        Child("progressConfirmButton", dialog, -1, 1);
        Child("progressCloseButton", dialog, 1, 1);
        // There is no MapBuildScript here, so an unlocked levelsSecretRoom keeps its built y of 3,
        // while a locked one drops to -20.
        Button("level0", -5, 3);
        Button("levelBuildNumber3", -3, 3);
        Button("levelsSecretRoom", 3, 3);
        Button("moneyPlus", 5, 4);
        Button("backToMainmenu", -5, -4);
        Button("clearTheProgressFrance", 5, -4);
        Make("Map").AddComponent<MapInputManagerScript>();
    }

    void BuildSeasonEnd()
    {
        Camera();
        Make("LoadingText").AddComponent<Text>();
        // Both pictures start black; the season end test waits for each red channel to reach 1.
        Make("seasonBackground").AddComponent<SpriteRenderer>().color = Color.black;
        Make("seasonBackground2").AddComponent<SpriteRenderer>().color = Color.black;
        Button("skipButton", 5, -4);
        SeasonEndScript end = Make("SeasonEnd").AddComponent<SeasonEndScript>();
        end.franceEndSprite = franceEnd;
        end.russiaEndSprite = russiaEnd;
        end.japanEndSprite = new Sprite();
    }

    // ---- jobs ----

    [Fact]
    public void GlobalMapShowsTheOpenSeasonsAndOpensOneOrTheFirstVisitComic()
    {
        // Russia is marked open and given two levels; Japan stays closed, so its icon becomes
        // japan_icon_close with the closed sprites.
        Game.game_seasons[1] = 1;
        Game.SaveChapterProgress();
        SaveLevels("russia", 2, 1);
        Open("GlobalMap", BuildGlobalMap);
        Assert.Equal("russia_icon", map.russianIcon.name);
        Assert.Same(pinOpen, Find<SpriteRenderer>("russia_pin").sprite);
        Assert.False(map.russianIcon.GetComponent<ButtonScript>().notClickable);
        Assert.Equal("japan_icon_close", map.japanIcon.name);
        Assert.Same(pinClosed, Find<SpriteRenderer>("japan_pin").sprite);
        Assert.Same(iconOpen, map.russianIcon.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(iconClosed, map.japanIcon.GetComponent<SpriteRenderer>().sprite);

        EngineHost.TapObject("russia_icon");
        Assert.Equal("LevelMapRussia", Scene);
        Assert.Equal("russia", Game.currentGameSeason);

        // France's icon moves the camera to x 16, where the comic is. A tap there before the fade
        // ends keeps the map. After Run(2), the next tap starts the tutorial and resets
        // currentLevelNumber from 4 to 0.
        Open("GlobalMap", BuildGlobalMap);
        EngineHost.TapObject("france_icon");
        Assert.Equal(new Vector3(16, 0, -10), GameObject.Find("MainCamera").transform.position);
        EngineHost.Tap(new Vector2(16, 0));
        Assert.Equal("GlobalMap", Scene);
        EngineHost.Run(2);
        Assert.Equal(1f, Find<SpriteRenderer>("startComix").color.r);
        Game.currentLevelNumber = 4;
        EngineHost.Tap(new Vector2(16, 0));
        Assert.Equal("Level0", Scene);
        Assert.Equal(0, Game.currentLevelNumber);
        Assert.Equal("france", Game.currentGameSeason);
    }

    [Fact]
    public void AClosedSeasonOffersItsUpsellAndAWatchedVideoOpensIt()
    {
        // With these three France levels saved, the Russia upsell asks for 10 more.
        SaveLevels("france", 2, 2, 2);
        Open("GlobalMap", BuildGlobalMap);
        EngineHost.TapObject("russia_icon_close");
        EngineHost.Run(1);
        Assert.Equal(0.75f, upsell.russiaUpsell.localScale.x, 3);
        Assert.Equal("COMPLETE <color=white>10</color> MORE LEVELS IN FRANCE", upsell.russiaInfoText.text);
        Assert.True(upsell.blackFade.gameObject.activeSelf);
        Assert.Contains("design OpenPopup:RussiaUpsell", GameAnalytics.Events);

        // The video button is disabled at once. Once the video finishes, the season opens, the
        // popup shrinks back to 0 and the fade hides. After Restart only Russia is saved as open.
        map.ShowRewardedVideo("russia");
        Assert.False(upsell.russiaRewardedVideo.interactable);
        EngineHost.Run(1);
        Assert.Equal(new[] { "Unlock_Season_russia" }, EvvanorNative.RewardVideosPlayed);
        Assert.Equal("russia_icon", map.russianIcon.name);
        Assert.Same(pinOpen, Find<SpriteRenderer>("russia_pin").sprite);
        Assert.Equal(0f, upsell.russiaUpsell.localScale.x, 3);
        Assert.False(upsell.blackFade.gameObject.activeSelf);
        Assert.Contains("design RewardedAd:RussiaUnlock", GameAnalytics.Events);
        Restart();
        Assert.Equal(1, Game.game_seasons[1]);
        Assert.Equal(0, Game.game_seasons[2]);
    }

    [Fact]
    public void GlobalMapGoesBackToTheMenuAndClearsEverySeasonThroughItsDialog()
    {
        Open("GlobalMap", BuildGlobalMap);
        EngineHost.TapObject("backToMainmenu");
        Assert.Equal("MainMenu", Scene);

        // Each season gets three levels saved. The clear then shows France reset to a sum of 0,
        // and Russia and Japan each to a sum of 1.
        foreach (string season in new[] { "france", "russia", "japan" }) SaveLevels(season, 2, 2, 1);
        Open("GlobalMap", BuildGlobalMap);
        EngineHost.TapObject("clearTheProgress");
        Assert.Equal(0f, Y("confirmProgressDialog"));
        // Close hides the dialog and stays on the map; only confirm clears and returns to the
        // menu.
        EngineHost.TapObject("progressCloseButton");
        Assert.Equal(-20f, Y("confirmProgressDialog"));
        Assert.Equal("GlobalMap", Scene);
        EngineHost.TapObject("clearTheProgress");
        EngineHost.TapObject("progressConfirmButton");
        Assert.Equal("MainMenu", Scene);
        Restart();
        Assert.Equal(0, Game.levels.Sum());
        Game.initVariables_russia("russia");
        Assert.Equal(1, Game.levels.Sum());
        Game.initVariables_japan("japan");
        Assert.Equal(1, Game.levels.Sum());
    }

    [Fact]
    public void LevelMapOpensBuildingsAndTheSecretRoomByProgressDroppingFencesOnlyTheFirstTime()
    {
        // Tutorial and level 1 done (2 and 1) open buildings 1 and 2 and the secret room while
        // building 3 stays closed. The two stars in levelsStars[0] fill mapStar11 and mapStar21
        // only.
        Game.levels[0] = 2;
        Game.levels[1] = 1;
        Game.levelsStars[0] = 2;
        Game.totalMoney = 1250;
        Game.saveBobsRoomProgress();
        Open("LevelMap", BuildMapView);
        // On a first opening the unhide sound plays and building 2's number is parked at -20. The
        // first-open flags are stored before the fences finish falling.
        Assert.Same(unhide, Find<AudioSource>("MapBuilds").lastPlayed);
        Assert.Equal(-20f, Y("levelBuildNumber2"));
        Assert.Equal(1, PlayerPrefs.GetInt("bob4_firstOpenLevel2", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("bob4_firstOpenSecretRoom", 0));
        Assert.True(EngineHost.RunUntil(() => Find<MapBuildScript>("build2").buildStatus == "open", 5));
        // One more frame lets the opened buildings move their numbers to 0.
        EngineHost.Step();
        foreach (int n in new[] { 1, 2 })
        {
            Assert.Equal("open", Find<MapBuildScript>("build" + n).buildStatus);
            Assert.Equal(Vector3.zero, GameObject.Find("levelBuildNumber" + n).transform.localPosition);
        }
        foreach (string fence in new[] { "level1Fence", "level2Fence", "secretRoomFence" })
        {
            // Names beyond a group's fence count are null too, so one six-name list serves the
            // two-fence groups.
            Assert.All(new[] { "Front1", "Front2", "Front3", "Back1", "Back2", "Back3" }, k => Assert.Null(GameObject.Find(fence + k)));
        }
        Assert.NotNull(GameObject.Find("level3FenceFront1"));
        Assert.Equal("close", Find<MapBuildScript>("build3").buildStatus);
        Assert.Equal(-20f, Y("levelBuildNumber3"));
        Assert.Equal(0.6f, Y("levelsSecretRoom"), 3);
        Assert.Equal(new[] { true, true, false, false }, new[] { "mapStar11", "mapStar21", "mapStar31", "mapStar12" }.Select(s => Find<SpriteRenderer>(s).sprite == starFull));
        Assert.Equal("1250", Counter());

        // With the flags now set, building 2 is open in its first frame, with no fences and no
        // wait.
        Restart();
        Open("LevelMap", BuildMapView);
        Assert.Equal("open", Find<MapBuildScript>("build2").buildStatus);
        Assert.Equal(0f, Y("levelBuildNumber2"));
        Assert.Null(GameObject.Find("level2FenceFront1"));
        Assert.Equal(0.6f, Y("levelsSecretRoom"), 3);
    }

    [Fact]
    public void JapanMapRemembersItsDroppedFencesAfterARestart()
    {
        // SaveLevels leaves France current, so Japan is selected before each opening; the second
        // opening checks that its first-open state survived Restart.
        SaveLevels("japan", 2, 1);
        Game.initVariables_japan("japan");
        Open("LevelMap", BuildMapView);
        Assert.Same(unhide, Find<AudioSource>("MapBuilds").lastPlayed);
        Assert.Equal(-20f, Y("levelBuildNumber2"));

        Restart();
        Game.initVariables_japan("japan");
        Open("LevelMap", BuildMapView);
        Assert.Equal("open", Find<MapBuildScript>("build2").buildStatus);
        Assert.Equal(0f, Y("levelBuildNumber2"));
    }

    [Fact]
    public void LevelMapStartsALevelOrTheTutorial()
    {
        // With no progress saved, the secret room is at -20.
        Open("LevelMap", BuildMapInput);
        Assert.Equal(-20f, Y("levelsSecretRoom"));
        EngineHost.TapObject("levelBuildNumber3");
        Assert.Equal("France3", Scene);
        Assert.Equal(3, Game.currentLevelNumber);
        Assert.Equal("load", Game.currentGameScene);
        Assert.Contains("progression Start france level3", GameAnalytics.Events);
        // Level 3 is tracked under its scene name France3, while level 0 is tracked as Tutorial.
        AssertTracked("levelStart", "France3");

        Open("LevelMap", BuildMapInput);
        EngineHost.TapObject("level0");
        Assert.Equal("Level0", Scene);
        Assert.Equal(0, Game.currentLevelNumber);
        AssertTracked("levelStart", "Tutorial");
    }

    [Fact]
    public void LevelMapLeadsToBobsRoomAndBackToTheGlobalMap()
    {
        // Two France levels unlock the secret room, which stays at its built y of 3 and leads to
        // BobsRoom.
        SaveLevels("france", 2, 1);
        Open("LevelMap", BuildMapInput);
        Assert.Equal(3f, Y("levelsSecretRoom"));
        EngineHost.TapObject("levelsSecretRoom");
        Assert.Equal("BobsRoom", Scene);

        Open("LevelMap", BuildMapInput);
        EngineHost.TapObject("backToMainmenu");
        Assert.Equal("GlobalMap", Scene);
        AssertTracked("transitionToMenu", null);
    }

    [Fact]
    public void LevelMapClearsTheSeasonThroughItsDialog()
    {
        Game.levels[0] = 2;
        Game.levels[1] = 1;
        Game.levelsStars[0] = 3;
        Game.saveLevelsProgress();
        Open("LevelMap", BuildMapInput);
        EngineHost.TapObject("clearTheProgressFrance");
        Assert.Equal(0f, Y("confirmProgressDialog"));
        EngineHost.TapObject("progressCloseButton");
        Assert.Equal(-20f, Y("confirmProgressDialog"));
        // Closing the dialog leaves progress untouched.
        Assert.Equal(2, Game.levels[0]);

        EngineHost.TapObject("clearTheProgressFrance");
        EngineHost.TapObject("progressConfirmButton");
        // Confirm reloads the map once, so LoadedScenes holds the first load and the reload.
        // Afterwards clearIsComplete is false and the reloaded map locks the secret room.
        Assert.Equal(new[] { "LevelMap", "LevelMap" }, EngineHost.LoadedScenes);
        Assert.False(Game.clearIsComplete);
        Assert.Equal(-20f, Y("levelsSecretRoom"));
        Restart();
        Assert.Equal(0, Game.levels.Sum() + Game.levelsStars.Sum());
    }

    [Fact]
    public void ARewardedVideoOnTheMapPaysCoinsAndCloseCancelsTheOffer()
    {
        // With these France levels and 100 coins the plate offers 210. Closing hides the plate,
        // empties the text and plays no video.
        SaveLevels("france", 2, 2, 1);
        Game.totalMoney = 100;
        Game.saveBobsRoomProgress();
        Open("LevelMap", BuildMapInput);
        Text amount = Find<Text>("RewardedMoneyText");
        EngineHost.TapObject("moneyPlus");
        Assert.Equal(0f, Y("MoneyRewardPlate"));
        Assert.Equal("210", amount.text);
        EngineHost.TapObject("rewardMoneyCloseButton");
        Assert.Equal(-20f, Y("MoneyRewardPlate"));
        Assert.Equal("", amount.text);
        Assert.Empty(EvvanorNative.RewardVideosPlayed);

        EngineHost.TapObject("moneyPlus");
        // Confirm plays the Rewarded_Video_Coins_Map video, and one Step later 100 + 210 = 310 is
        // in totalMoney and on the counter. It is still there after Restart.
        EngineHost.TapObject("rewardMoneyConfirmButton");
        EngineHost.Step();
        Assert.Equal(-20f, Y("MoneyRewardPlate"));
        Assert.Equal(new[] { "Rewarded_Video_Coins_Map" }, EvvanorNative.RewardVideosPlayed);
        Assert.Equal(310, Game.totalMoney);
        Assert.Equal("310", Counter());
        Assert.Contains("design RewardedAd:GetMoneyOnMap", GameAnalytics.Events);
        Restart();
        Assert.Equal(310, Game.totalMoney);
    }

    [Fact]
    public void SeasonEndShowsItsTwoPicturesThenGoesToTheGlobalMapOrSkips()
    {
        Open("SeasonEnd", BuildSeasonEnd);
        SpriteRenderer first = Find<SpriteRenderer>("seasonBackground"), second = Find<SpriteRenderer>("seasonBackground2");
        Assert.Same(franceEnd, first.sprite);
        // A tap while the first picture fades in does not complete it. At full colour a tap hides
        // it (alpha 0) without leaving the scene, and a tap on the second picture goes to the
        // global map.
        EngineHost.Tap(Vector2.zero);
        Assert.True(first.color.r < 1);
        EngineHost.Run(2);
        Assert.Equal(1f, first.color.r);
        EngineHost.Tap(Vector2.zero);
        Assert.Equal(0f, first.color.a);
        Assert.Equal("SeasonEnd", Scene);
        EngineHost.Run(2);
        Assert.Equal(1f, second.color.r);
        EngineHost.Tap(Vector2.zero);
        Assert.Equal("GlobalMap", Scene);

        // Selecting Russia switches the first picture to its end sprite; Skip leaves at once.
        Game.initVariables_russia("russia");
        Open("SeasonEnd", BuildSeasonEnd);
        Assert.Same(russiaEnd, Find<SpriteRenderer>("seasonBackground").sprite);
        EngineHost.TapObject("skipButton");
        Assert.Equal("GlobalMap", Scene);
    }

    // ---- rules and branches ----

    [Fact]
    public void SkippingTheComicLeadsToTheTutorialOnlyOnAFirstFranceVisit()
    {
        Open("GlobalMap", BuildGlobalMap);
        EngineHost.TapObject("france_icon");
        EngineHost.TapObject("skipButton");
        Assert.Equal("Level0", Scene);

        // On a later Russia visit Skip goes to the Russia map and keeps currentLevelNumber at the
        // 5 set here. A first France visit goes to the tutorial instead.
        Game.game_seasons[1] = 1;
        Game.SaveChapterProgress();
        Game.currentLevelNumber = 5;
        Open("GlobalMap", BuildGlobalMap);
        EngineHost.TapObject("russia_icon");
        Assert.Equal(16f, GameObject.Find("MainCamera").transform.position.x);
        EngineHost.TapObject("skipButton");
        Assert.Equal("LevelMapRussia", Scene);
        Assert.Equal(5, Game.currentLevelNumber);
    }

    [Fact]
    public void TheJapanUpsellCountsRussiaLevelsOnlyOnceRussiaIsOpenAndADismissedVideoOpensNothing()
    {
        Open("GlobalMap", BuildGlobalMap);
        EngineHost.TapObject("japan_icon_close");
        // While Russia is closed the Japan upsell shows no text.
        Assert.Equal("", upsell.japanInfoText.text);

        Game.game_seasons[1] = 1;
        Game.SaveChapterProgress();
        SaveLevels("russia", 2, 1);
        Open("GlobalMap", BuildGlobalMap);
        EngineHost.TapObject("japan_icon_close");
        Assert.Equal("COMPLETE <color=white>12</color> MORE LEVELS IN RUSSIA", upsell.japanInfoText.text);
        // A dismissed finish still records the video but leaves Japan closed and its popup open at
        // 0.75.
        EvvanorNative.FinishReason = "dismiss";
        map.ShowRewardedVideo("japan");
        EngineHost.Run(1);
        Assert.Equal(new[] { "Unlock_Season_japan" }, EvvanorNative.RewardVideosPlayed);
        Assert.Equal(0, Game.game_seasons[2]);
        Assert.Equal("japan_icon_close", map.japanIcon.name);
        Assert.Equal(0.75f, upsell.japanUpsell.localScale.x, 3);
    }

    [Fact]
    public void AnOpenUpsellSwapsInAPhotoThatIsNotOnShow()
    {
        Open("GlobalMap", BuildGlobalMap);
        List<Sprite> photos = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
        Image left = upsell.russiaPolaroidPicL = Make("picL").AddComponent<Image>();
        Image right = upsell.russiaPolaroidPicR = Make("picR").AddComponent<Image>();
        Image[] overlays = { upsell.russiaWhiteOverlayPolaroidL = Make("overL").AddComponent<Image>(), upsell.russiaWhiteOverlayPolaroidR = Make("overR").AddComponent<Image>() };
        left.sprite = photos[0];
        right.sprite = photos[1];
        foreach (Image overlay in overlays) overlay.color = new Color(1, 1, 1, 0);
        upsell.russiaPictures = photos;
        // With an interval of 1 there is no swap at 0.9. By 1.8 the third photo, not shown before,
        // has replaced one side, and both overlays stay empty and transparent.
        upsell.pictureInterval = 1;
        EngineHost.TapObject("russia_icon_close");
        EngineHost.Run(0.9f);
        Assert.Equal(new[] { photos[0], photos[1] }, new[] { left.sprite, right.sprite });
        EngineHost.Run(0.9f);
        Assert.Contains(photos[2], new[] { left.sprite, right.sprite });
        Assert.All(overlays, o => Assert.True(o.sprite == null && o.color.a == 0));
    }

    [Fact]
    public void ADismissedCoinVideoPaysNothing()
    {
        Game.totalMoney = 100;
        // FinishReason is set before the map opens; the one recorded video pays nothing, so money
        // stays 100.
        EvvanorNative.FinishReason = "dismiss";
        Open("LevelMap", BuildMapInput);
        EngineHost.TapObject("moneyPlus");
        EngineHost.TapObject("rewardMoneyConfirmButton");
        EngineHost.Step();
        Assert.Single(EvvanorNative.RewardVideosPlayed);
        Assert.Equal(100, Game.totalMoney);
        Assert.Equal("100", Counter());
    }

    [Fact]
    public void ClearingASeasonOnItsMapReloadsThatMapAndKeepsTheOtherSeasons()
    {
        // France keeps 2,1 and Russia gets 2,2. On LevelMapRussia the same clearTheProgressFrance
        // button clears only Russia, back to 1,0, and reloads that map.
        SaveLevels("france", 2, 1);
        Game.initVariables_russia("russia");
        Game.levels[0] = 2;
        Game.levels[1] = 2;
        Game.saveLevelsProgress();
        Open("LevelMapRussia", BuildMapInput);
        EngineHost.TapObject("clearTheProgressFrance");
        EngineHost.TapObject("progressConfirmButton");
        Assert.Equal("LevelMapRussia", Scene);
        Assert.Equal(new[] { 1, 0 }, Game.levels.Take(2));
        Game.initVariables("france");
        Assert.Equal(new[] { 2, 1 }, Game.levels.Take(2));
    }
}
