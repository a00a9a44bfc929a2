/*
 * Drives the results screens through EngineHost. Each test sets the static Game state and
 * registers a builder that lays out the GameObjects a screen looks up. It then loads the scene,
 * steps or runs frames, taps named objects, and checks sprites, texts, positions, saved prefs,
 * tracked events and the next loaded scene. Open stores a builder under a scene name and then
 * loads that scene. The SceneLoading handler hooked in the constructor runs the builder for
 * whichever scene loads, so a hop between screens builds the target only when a builder was
 * registered for that name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using ObviVo.Unity;
using ObviVo.Unity.Base.Implementations;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

// Issue 8: the level complete, season end, level fail and ad hop screens, ad readiness, mute and the small effects.
public class ResultsScreensTests : GameTest, IDisposable
{
    /// <summary>
    /// Builders keyed by scene name: Open fills this and Build reads it when a scene loads. A
    /// second Open with the same name replaces the earlier builder.
    /// </summary>
    readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    /// <summary>
    /// Thirteen trophy sprites per season and six gadget sprites, each a separate instance so
    /// Assert.Same can tell which index a screen picked. For example, France level 5 expects
    /// frCups[4] and Japan level 3 expects jpCups[2].
    /// </summary>
    readonly List<Sprite> frCups = Sprites(13), ruCups = Sprites(13), jpCups = Sprites(13), gadgets = Sprites(6);
    /// <summary>
    /// Backgrounds in France, Russia, Japan order, assigned to the matching fields of both the
    /// complete and the fail screens.
    /// </summary>
    readonly Sprite[] backgrounds = { new Sprite(), new Sprite(), new Sprite() };
    readonly Sprite soundOn = new Sprite(), soundOff = new Sprite();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test hooks its own Build. Dispose unhooks
    /// it after the test so a leftover builder cannot run on another test's loads.
    /// </summary>
    public ResultsScreensTests() { EngineHost.SceneLoading += Build; }
    public void Dispose() { EngineHost.SceneLoading -= Build; }

    /// <summary>
    /// A scene with no registered builder loads with nothing built. That is why hops to BobsRoom,
    /// LevelMap or SeasonEnd are checked only by name through LastLoadedScene.
    /// </summary>
    void Build(string scene) { Action build; if (scenes.TryGetValue(scene, out build)) build(); }

    // Loads the scene as a hop from another screen would, the host building it, and runs its first frame.
    void Open(string scene, Action build)
    {
        // Stored before LoadScene so Build finds it when the load raises SceneLoading; the Step
        // then gives the new screen's scripts their first frame.
        scenes[scene] = build;
        EngineHost.LoadScene(scene);
        EngineHost.Step();
    }

    /// <summary>
    /// Returns n distinct Sprite instances so tests can check by reference which index was used.
    /// </summary>
    static List<Sprite> Sprites(int n) { return Enumerable.Range(0, n).Select(i => new Sprite()).ToList(); }

    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the child's transform relative to the parent, so the localPosition
        // set next is an offset from the parent.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static void Tap(string name) { EngineHost.TapObject(name); }

    /// <summary>
    /// Lays out the level complete screen under the names its scripts look up, with StolenTrophy
    /// starting at y -20. The TVScore object is registered as a resource under its own name so the
    /// screen can create a copy, which is why the test later finds TVScore(Clone), Unity's name for
    /// an instantiated copy.
    /// </summary>
    void BuildLevelComplete()
    {
        Camera();
        Make("completeBackground").AddComponent<SpriteRenderer>();
        Make("cupFog", 4, 4);
        GameObject dictor = Make("TVDictor");
        dictor.AddComponent<Animator>();
        dictor.AddComponent<DictorSpeakingControlScript>();
        StolenTrophyTV stolen = Make("StolenTrophy", 0, -20, typeof(SpriteRenderer)).AddComponent<StolenTrophyTV>();
        stolen.fr_trophiesSprites = frCups;
        stolen.ru_trophiesSprites = ruCups;
        stolen.jp_trophiesSprites = jpCups;
        Button("nextButton", 3, -3);
        LevelCompleteInputScript screen = Make("LevelComplete").AddComponent<LevelCompleteInputScript>();
        screen.france_complete = backgrounds[0];
        screen.russia_complete = backgrounds[1];
        screen.japan_complete = backgrounds[2];
        // The TVScore prefab: the counters and the stars live on the TV.
        GameObject tv = Make("TVScore");
        tv.AddComponent<AudioSource>().clip = new AudioClip();
        TVScoreScript score = tv.AddComponent<TVScoreScript>();
        score.timeCounter = Child(tv, "timeCounter").AddComponent<Text>();
        score.moneyCounter = Child(tv, "moneyCounter").AddComponent<Text>();
        score.TVStars = Child(tv, "TVStars");
        score.TVStars.AddComponent<AudioSource>();
        score.TVStars.AddComponent<GetStars>();
        // Three star skeletons, tvStar1 to tvStar3, read back through Star(n). A star that has not
        // played reports a null AnimationName.
        for (int i = 1; i <= 3; i++) Child(score.TVStars, "tvStar" + i).AddComponent<SkeletonAnimation>();
        Resources.Register("TVScore", tv);
    }

    static SkeletonAnimation Star(int n) { return Find<SkeletonAnimation>("tvStar" + n); }

    [Fact]
    public void LevelCompleteSavesShowsTheTrophyCountsTimeMoneyStarsAndGoesToBobsRoom()
    {
        // Completing level 5 is expected to save 1 under bob4_levels6 as soon as the screen opens.
        // It also picks frCups[4], the level number minus one.
        Game.currentLevelNumber = 5;
        Game.levels[4] = 2;
        Game.currentLevelTime = 245;
        Game.levelMoney = 166;
        Game.currentLevelStars = 2;
        Open("LevelComplete", BuildLevelComplete);
        Assert.Equal(1, PlayerPrefs.GetInt("bob4_levels6", 0));
        Assert.Equal("complete", Game.currentGameScene);
        Assert.Same(backgrounds[0], Find<SpriteRenderer>("completeBackground").sprite);
        Assert.Same(frCups[4], Find<SpriteRenderer>("StolenTrophy").sprite);

        // Within a second the announcer is set speaking, and it is removed about 2.5 s in. By then
        // StolenTrophy has moved to (-0.3, -0.6).
        EngineHost.Run(1);
        Assert.True(Find<Animator>("TVDictor").GetBool("speak"));
        Assert.True(EngineHost.RunUntil(() => GameObject.Find("TVDictor") == null, 2));
        Assert.InRange(Time.time, 2.45f, 2.55f);
        Assert.Equal(new Vector3(-0.3f, -0.6f, 0), GameObject.Find("StolenTrophy").transform.position);
        // The score TV copy appears near 4.3 s, and the stolen trophy is gone by then.
        Assert.True(EngineHost.RunUntil(() => GameObject.Find("TVScore(Clone)") != null, 2));
        Assert.InRange(Time.time, 4.25f, 4.35f);
        Assert.Null(GameObject.Find("StolenTrophy"));

        Text time = Find<Text>("timeCounter"), money = Find<Text>("moneyCounter");
        // Time counts up before money. The first visible time text is 24 and it ends at 245 while
        // money is still empty; money then shows 16 first and ends at 166.
        Assert.True(EngineHost.RunUntil(() => time.text != "", 1));
        Assert.Equal("24", time.text);
        Assert.True(EngineHost.RunUntil(() => time.text == "245", 1));
        Assert.Equal("", money.text);
        Assert.True(EngineHost.RunUntil(() => money.text != "", 1));
        Assert.Equal("16", money.text);
        Assert.True(EngineHost.RunUntil(() => money.text == "166", 1));
        // With 2 stars: star 1 has not played when money finishes, stars 1 and 2 both reach
        // action, and star 3 is still unplayed a second later.
        Assert.Null(Star(1).AnimationName);
        Assert.True(EngineHost.RunUntil(() => Star(2).AnimationName == "action", 1));
        Assert.Equal("action", Star(1).AnimationName);
        EngineHost.Run(1);
        Assert.Null(Star(3).AnimationName);

        // Next from a French level goes to BobsRoom; the Japanese level goes to BobsRoomJapan in
        // the next test.
        Tap("nextButton");
        Assert.Equal("BobsRoom", EngineHost.LastLoadedScene);
    }

    [Fact]
    public void ATapBeforeTheScoresShowsTheTotalsAtOnceAndTheNextLeaves()
    {
        // Japan level 3 shows jpCups[2] and puts cupFog at (-1.45, -1.5).
        Game.initVariables_japan("japan");
        Game.currentLevelNumber = 3;
        Game.currentLevelTime = 50;
        Game.levelMoney = 7;
        Game.currentLevelStars = 3;
        Open("LevelComplete", BuildLevelComplete);
        Assert.Same(jpCups[2], Find<SpriteRenderer>("StolenTrophy").sprite);
        Assert.Equal(new Vector3(-1.45f, -1.5f, 0), GameObject.Find("cupFog").transform.position);

        EngineHost.Run(1);
        // A tap one second in skips the intro. One frame later the announcer and trophy are gone
        // and the counters already hold their totals, 50 and 7. All three stars still play within
        // 1.2 s, and only the second tap leaves.
        Tap("nextButton");
        EngineHost.Step();
        Assert.Null(GameObject.Find("TVDictor"));
        Assert.Null(GameObject.Find("StolenTrophy"));
        Assert.Equal("50", Find<Text>("timeCounter").text);
        Assert.Equal("7", Find<Text>("moneyCounter").text);
        Assert.True(EngineHost.RunUntil(() => Star(3).AnimationName == "action", 1.2f));

        Tap("nextButton");
        Assert.Equal("BobsRoomJapan", EngineHost.LastLoadedScene);
    }

    [Fact]
    public void FinishingLevel13OpensTheNextSeasonForGoodAndShowsTheSeasonEnd()
    {
        // For France and then Russia, level 13 with the trophy picked up leads to SeasonEnd after
        // the two next taps (skip, then leave) instead of the room.
        foreach (string season in new[] { "france", "russia" })
        {
            Game.initVariables(season);
            Game.currentLevelNumber = 13;
            Game.pickUpTrophyAndLevelComplete();
            Open("LevelComplete", BuildLevelComplete);
            Tap("nextButton");
            Tap("nextButton");
            Assert.Equal("SeasonEnd", EngineHost.LastLoadedScene);
        }
        // After both seasons every entry of game_seasons is 1 and achievement index 5 is set.
        Assert.Equal(new[] { 1, 1, 1 }, Game.game_seasons);
        Assert.Equal(1, Game.bob4Achievements[5]);

        // Restart begins a fresh session, so both values must come back from saved data, and
        // CheckSeasonsOpens must leave them unchanged.
        Restart();
        Game.CheckSeasonsOpens();   // as the main menu does at each launch
        Assert.Equal(new[] { 1, 1, 1 }, Game.game_seasons);
        Assert.Equal(1, Game.bob4Achievements[5]);
    }

    /// <summary>
    /// Lays out the level fail screen. The gadget plate starts at y -20 with close and confirm
    /// colliders, and restart and next each carry a sprite, a sound and a ButtonScript that points
    /// at its own object.
    /// </summary>
    void BuildLevelFail()
    {
        Camera();
        Make("failBackground").AddComponent<SpriteRenderer>();
        Make("LoadingText").AddComponent<Text>();
        Make("LoadingBackground").AddComponent<Image>();
        for (int i = 1; i <= 3; i++) Make("recomendedGadgets_" + i).AddComponent<SpriteRenderer>();
        GameObject plate = Make("RecomendedGadgetPlate", 0, -20);
        Child(plate, "recomendedGadgets");
        Child(plate, "recomendedCloseButton", -1, -1).AddComponent<BoxCollider2D>();
        Child(plate, "recomendedConfirmButton", 1, -1).AddComponent<BoxCollider2D>();
        foreach (string name in new[] { "restartButton", "nextButton" })
        {
            GameObject b = Button(name, name == "nextButton" ? 3 : -3, -3);
            b.AddComponent<SpriteRenderer>();
            b.AddComponent<AudioSource>().clip = new AudioClip();
            b.AddComponent<ButtonScript>().buttonName = b;
        }
        LevelFailInputScript screen = Make("LevelFail").AddComponent<LevelFailInputScript>();
        screen.france_fail = backgrounds[0];
        screen.russia_fail = backgrounds[1];
        screen.japan_fail = backgrounds[2];
        screen.recomended_gadgets_sprites = gadgets;
    }

    [Fact]
    public void LevelFailRetriesTheSameLevelTrackedAsAStartOrGoesBackToTheMap()
    {
        // France level 4 with 3 stashes. Opening logs a GameAnalytics fail for france level4;
        // restart reloads France4 and tracks exactly one levelStart naming it; next returns to
        // LevelMap.
        Game.currentLevelNumber = 4;
        Game.hidden_stash = 3;
        Open("LevelFail", BuildLevelFail);
        Assert.Equal("fail", Game.currentGameScene);
        Assert.Same(backgrounds[0], Find<SpriteRenderer>("failBackground").sprite);
        Assert.Contains("progression Fail france level4", GameAnalytics.Events);

        Tap("restartButton");
        Assert.Equal("France4", EngineHost.LastLoadedScene);
        EvvanorNative.TrackedEvent start = Assert.Single(EvvanorNative.TrackedEvents);
        Assert.Equal("levelStart", start.Name);
        Assert.Equal("France4", start.Parameters["level"]);

        Open("LevelFail", BuildLevelFail);
        Tap("nextButton");
        Assert.Equal("LevelMap", EngineHost.LastLoadedScene);
    }

    [Fact]
    public void TheFailReportGivesHalfTheShareOfStashesFound()
    {
        // Two of four stashes found is a share of 2 / 4 = 0.5. The level_end report carries half
        // of that, 0.25, with won false and level 2.
        Game.currentLevelNumber = 2;
        Game.hidden_stash = 4;
        Game.current_hidden_stash = 2;
        Open("LevelFail", BuildLevelFail);
        Dictionary<string, object> end = Analytics.Events.Single(e => e.Key == "level_end").Value;
        Assert.Equal(2, end["level"]);
        Assert.Equal(false, end["won"]);
        Assert.Equal(0.25f, end["progress"]);
    }

    [Fact]
    public void ARussiaGadgetPlateHoldsTheButtonsUntilClosedAndItsConfirmOpensTheRussiaRoom()
    {
        // Russia level 7 raises the plate to local zero with gadgets[4] in its first slot. While
        // it is up, next and restart load nothing, so the last load is still LevelFail from Open.
        // Confirm goes to BobsRoomRussia.
        Game.initVariables_russia("russia");
        Game.currentLevelNumber = 7;
        Game.hidden_stash = 3;
        Open("LevelFail", BuildLevelFail);
        Assert.Equal(Vector3.zero, GameObject.Find("RecomendedGadgetPlate").transform.localPosition);
        Assert.Same(gadgets[4], Find<SpriteRenderer>("recomendedGadgets_1").sprite);
        Tap("nextButton");
        Tap("restartButton");
        Assert.Equal("LevelFail", EngineHost.LastLoadedScene);
        Tap("recomendedConfirmButton");
        Assert.Equal("BobsRoomRussia", EngineHost.LastLoadedScene);

        Open("LevelFail", BuildLevelFail);
        // Closing puts the plate back at y -20 and frees the buttons, so next now reaches
        // LevelMapRussia.
        Tap("recomendedCloseButton");
        Assert.Equal(-20, GameObject.Find("RecomendedGadgetPlate").transform.localPosition.y);
        Tap("nextButton");
        Assert.Equal("LevelMapRussia", EngineHost.LastLoadedScene);
    }

    /// <summary>
    /// An ad hop scene needs only the interstitial script, which loads the matching results scene
    /// itself.
    /// </summary>
    static void BuildAds() { Make("Ads").AddComponent<IntrerstitialAdsScript>(); }

    [Fact]
    public void TheAdHopsTrackTheLevelResultShowTheBannerAndLeadOn()
    {
        // With a banner requested first, each hop loads its results scene and shows the banner,
        // even after HideBannerAd. Volume stays at 1, and the hops track levelFailed then
        // levelComplete with the level written as france_4.
        Game.currentLevelNumber = 4;
        Evvanor.Instance.RequestBannerAd(EvvanorUnityImplementationBase.BannerPosition.BOTTOM, EvvanorUnityImplementationBase.BannerAdSize.SMART_BANNER);
        Open("LevelFailAds", BuildAds);
        Assert.Equal("LevelFail", EngineHost.LastLoadedScene);
        Assert.True(EvvanorNative.BannerVisible);

        Evvanor.Instance.HideBannerAd();
        Open("LevelCompleteAds", BuildAds);
        Assert.Equal("LevelComplete", EngineHost.LastLoadedScene);
        Assert.True(EvvanorNative.BannerVisible);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(new[] { "levelFailed france_4", "levelComplete france_4" },
            EvvanorNative.TrackedEvents.Select(e => e.Name + " " + e.Parameters["level"]));
    }

    [Fact]
    public void AnAdFreePlayerSeesNoBannerIsNotTrackedAndAMutedOneStaysSilentThroughTheHop()
    {
        // adsFree 1 suppresses both the banner and the tracking, and the saved mute leaves volume
        // at 0 after the hop.
        Game.adsFree = 1;
        PlayerPrefs.SetInt("muteAudio", 1);
        Evvanor.Instance.RequestBannerAd(EvvanorUnityImplementationBase.BannerPosition.BOTTOM, EvvanorUnityImplementationBase.BannerAdSize.SMART_BANNER);
        Open("LevelCompleteAds", BuildAds);
        Assert.Equal("LevelComplete", EngineHost.LastLoadedScene);
        Assert.False(EvvanorNative.BannerVisible);
        Assert.Empty(EvvanorNative.TrackedEvents);
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void AdManagerFlagsFollowTheSdkAndItShowsABannerOnceOneLoads()
    {
        // The flags start opposite to what the SDK will report, so the asserts show AdManager
        // overwriting them. With loads failing, its single startup request (null placement) leaves
        // rewardedAvailable false and no banner.
        AdManager.rewardedAvailable = true;
        AdManager.interstitialAvailable = false;
        EvvanorNative.AdLoadFails = true;
        Make("AdManager").AddComponent<AdManager>();
        Assert.True(EngineHost.RunUntil(() => !AdManager.rewardedAvailable, 1));
        Assert.Equal(new string[] { null }, EvvanorNative.RewardVideoRequests);
        Assert.False(EvvanorNative.BannerVisible);

        // Other screens ask for ads; AdManager hears the answers.
        EvvanorNative.AdLoadFails = false;
        // After one frame both loads have answered: the banner is visible and rewardedAvailable is
        // true.
        Evvanor.Instance.RequestBannerAd(EvvanorUnityImplementationBase.BannerPosition.BOTTOM, EvvanorUnityImplementationBase.BannerAdSize.SMART_BANNER);
        Evvanor.Instance.RequestRewardVideo("Rewarded_Rewind", null);
        EngineHost.Step();
        Assert.True(EvvanorNative.BannerVisible);
        Assert.True(AdManager.rewardedAvailable);

        // The interstitial flag follows the latest available or not available message for its type
        // and leaves the rewarded flag alone.
        Evvanor.Instance.AdvertisementCallbacks.fireAdAvailable("interstitial");
        Assert.True(AdManager.interstitialAvailable);
        Evvanor.Instance.AdvertisementCallbacks.fireAdNotAvailable("interstitial");
        Assert.False(AdManager.interstitialAvailable);
        Assert.True(AdManager.rewardedAvailable);

        // A dismissed video is followed by a fresh request with a null placement, the third entry.
        // The play call itself adds no entry.
        EvvanorNative.FinishReason = "dismiss";
        Evvanor.Instance.PlayRewardVideo("Rewarded_Rewind", null);
        EngineHost.Step();
        Assert.Equal(new[] { null, "Rewarded_Rewind", null }, EvvanorNative.RewardVideoRequests);
    }

    void BuildMuteButton()
    {
        // Kept inactive while MuteScript is added and its fields set. Unity defers Awake and
        // OnEnable on an inactive object, so they run at SetActive(true) and see the image and
        // both sprites.
        GameObject go = Make("muteButton");
        go.SetActive(false);
        MuteScript mute = go.AddComponent<MuteScript>();
        mute.mutebutton = go.AddComponent<Image>();
        mute.soundOn = soundOn;
        mute.soundOff = soundOff;
        go.SetActive(true);
    }

    [Fact]
    public void MuteTogglesTheSoundKeepsTheChoiceAndAppliesItWhenAScreenLoads()
    {
        Open("GlobalMap", BuildMuteButton);
        Image icon = Find<Image>("muteButton");
        Assert.Equal(1, AudioListener.volume);
        Assert.Same(soundOn, icon.sprite);
        // MuteAudio drops volume to 0, swaps the icon to soundOff and saves muteAudio as 1.
        Find<MuteScript>("muteButton").MuteAudio();
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(soundOff, icon.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("muteAudio", 0));

        // A later session.
        EngineHost.Reset(true);
        // The saved choice must survive the reset. The new button reads it when the screen loads,
        // starting muted, and a second toggle restores volume 1 and saves 0.
        Restart();
        Open("LevelMap", BuildMuteButton);
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(soundOff, Find<Image>("muteButton").sprite);
        Find<MuteScript>("muteButton").MuteAudio();
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("muteAudio", 1));
    }

    [Fact]
    public void WellDoneFlyTrophyAndFlyMoneyReachTheirEndStates()
    {
        // Level 5 here ends the fly trophy on cups[5] and sets currentLevelTrophy to 5, a
        // different index from the results screen's frCups[4].
        Game.currentLevelNumber = 5;
        GameObject wellDone = Make("wellDone");
        // Starts at zero scale. Over 180 frames the pop must peak near 2 and settle at exactly
        // one.
        wellDone.transform.localScale = Vector3.zero;
        wellDone.AddComponent<WellDoneScript>();
        List<Sprite> cups = Sprites(15);
        GameObject cup = Make("FlyTrophy", 2, -1, typeof(SpriteRenderer));
        cup.AddComponent<FlyTrophyScript>().trophies = cups;
        Make("FlyMoneyGUI", -4, 3);
        // Seven digit slots, mdc1 to mdc7, for MoneyCounterScript to draw into.
        for (int i = 1; i <= 7; i++) Make("mdc" + i).AddComponent<SpriteRenderer>();
        List<Sprite> digits = Sprites(10);
        Make("MoneyCounter").AddComponent<MoneyCounterScript>().digits = digits;
        GameObject coin = Make("FlyMoney", 1, 0, typeof(SpriteRenderer));
        // A 100 coin flying toward FlyMoneyGUI. Its arrival is expected to destroy the coin and
        // add 100 to levelMoney.
        coin.AddComponent<FlyMoneyScript>().setMoney(100, false);
        EngineHost.Step();

        wellDone.GetComponent<WellDoneScript>().startWellDone();
        float peak = 0;
        for (int f = 0; f < 180; f++)
        {
            EngineHost.Step();
            peak = Math.Max(peak, wellDone.transform.localScale.x);
        }
        Assert.InRange(peak, 1.9f, 2.1f);
        Assert.Equal(Vector3.one, wellDone.transform.localScale);
        Assert.Equal(new Vector3(-0.98f, 3.52f, 0), cup.transform.position);
        Assert.Same(cups[5], cup.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(5, Game.currentLevelTrophy);
        // Assert.False works on the destroyed coin because a destroyed Unity object converts to
        // false.
        Assert.False(coin);
        Assert.Equal(100, Game.levelMoney);
        // 100 is drawn lowest digit first: mdc1 shows 0 and mdc3 shows 1, while slots past the
        // number's length, such as mdc4, are hidden with alpha 0.
        Assert.Same(digits[1], Find<SpriteRenderer>("mdc3").sprite);
        Assert.Same(digits[0], Find<SpriteRenderer>("mdc1").sprite);
        Assert.Equal(0, Find<SpriteRenderer>("mdc4").color.a);
    }

    [Fact]
    public void TheVersionLabelShowsTheApplicationVersion()
    {
        // After the first frame the Text on the same object holds Application.version, which must
        // also be non-empty.
        Text label = Make("GameVersion").AddComponent<GameVersion>().GetComponent<Text>();
        EngineHost.Step();
        Assert.Equal(Application.version, label.text);
        Assert.NotEqual("", label.text);
    }
}
