/*
 * Tests of the in-level flow. Each test loads a scene through LevelRig, which adds extra objects
 * at load time, then steps frames or seconds, presses keys, taps objects and checks Bob's script,
 * the static Game state, time scale, sound, loaded scenes and logged analytics events. They cover
 * capture with and without a rewind video, the pause menu, tips, tutorial pop-ups, tutorial
 * respawn and skip, and the skin, reload and frame-rate keys. Helpers build each scene's extra
 * objects before the level scripts run; the tests rely on these timings, so the waits they use
 * matter.
 */
using System;
using System.Linq;
using ObviVo.Unity.Base.Implementations;
using UnityEngine;
using Xunit;

// Issue 12: capture, rewind and the fail route, pause, tips, the tutorial, utility keys.
public class LevelFlowTests : GameTest
{
    static void InScene(string scene, Action build)
    {
        // build runs only for a load of the named scene. The handler is removed in finally, even
        // if the load throws, so later loads in the same test are not rebuilt.
        Action<string> b = s => { if (s == scene) build(); };
        EngineHost.SceneLoading += b;
        try { EngineHost.LoadScene(scene); } finally { EngineHost.SceneLoading -= b; }
    }

    // ---- capture, rewind and the fail route (J36) ----

    static GameObject UiButton(GameObject parent, string name, float lx, float ly)
    {
        GameObject go = LevelRig.Child(parent, name, lx, ly);
        go.layer = LevelRig.UiLayer;
        // The 0.8 x 0.5 collider gives the simulated tap something to land on.
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.5f);
        return go;
    }

    // A level whose alert door is opened by holding Up at Bob's start (x 0), with the rewind menu's buttons and the
    // ad manager that follows the SDK's rewarded-video readiness.
    internal static LevelRig AlertLevel(Action<LevelRig> extra = null, string scene = "France3")
    {
        AdManager.rewardedAvailable = false;
        return LevelRig.Load(scene, 0, LevelRig.Floor, r =>
        {
            LevelRig.Obj("AdManager", 0, 0).AddComponent<AdManager>();
            // The alert sits at x 0 on the floor, so Bob starts on it.
            LevelRig.Move(r.Alert, 0, LevelRig.Floor);
            UiButton(GameObject.Find("rewindBack"), "rewindStart", -1, 0);
            UiButton(GameObject.Find("rewindBack"), "rewindClose", 1, 0);
            // The caller's extra setup runs last, inside the same build step, so it can move or
            // add to the default objects.
            if (extra != null) extra(r);
        });
    }

    // A padlock at Bob's start holding the side door "sidedoor1" (at x 3, under a parent away from the origin) shut.
    static GameObject Padlock(float x = 0)
    {
        // The door's world x is 1 + 2 = 3, and its y is 0.5 + (Floor - 0.5) = Floor.
        LevelRig.Child(LevelRig.Obj("sidedoors", 1, 0.5f), "sidedoor1", 2, LevelRig.Floor - 0.5f).tag = "Sidedoor";
        GameObject padlock = LevelRig.Trigger("padlock1", "Padlocks", x, LevelRig.Floor);
        padlock.AddComponent<SpriteRenderer>();
        // The padlock finds its door by this name, so it must match "sidedoor1" above.
        padlock.AddComponent<PadScript>().doorName = "sidedoor1";
        return padlock;
    }

    internal static void OpenAlertDoor()
    {
        // A few frames let Bob register the alert under him before Up is held 2.1 s to open the
        // door.
        LevelRig.Frames(3);
        LevelRig.Hold(KeyCode.UpArrow, 2.1f);
        Assert.True(Game.levelAlertDoorIsOpen);
    }

    // Captured: 2 s later the rewind offer is up (or the level has left).
    internal static void Capture()
    {
        Game.gameover = true;
        // 2.05 s is just past the 2 s capture delay.
        LevelRig.Seconds(2.05f);
    }

    [Fact]
    public void ACapturedBobShowsFearAndWithoutTheAlertDoorTheLevelFailsTwoSecondsLaterGivingBackUsedGadgets()
    {
        // Gadget 1 sits in slot 0; pressing 1 uses it on the padlock, and the slot then reads 0.
        Game.gadgetSlots = new[] { 1, -1, -1 };
        LevelRig rig = LevelRig.Load("France3", 0, LevelRig.Floor, r => Padlock());
        LevelRig.Frames(2);
        LevelRig.Press(KeyCode.Alpha1);
        Assert.Equal(0, Game.gadgetSlots[0]);
        LevelRig.Seconds(0.5f);
        // Setting gameover stands for a capture. One frame later Bob is afraid, his body stops
        // simulating, and held keys no longer move him from x 0.
        Game.gameover = true;
        LevelRig.Frames(1);
        Assert.Equal("bobFear", rig.BobScript.currentAction);
        Assert.Equal("anim_afraid", rig.BobAnim.AnimationName);
        Assert.False(rig.BobBody.simulated);
        LevelRig.Hold(KeyCode.RightArrow, 0.5f);
        Assert.Equal(0, rig.Bob.transform.position.x, 3);
        // At 1.8 s after the capture the level is still loaded; by 2.0 s the fail screen is, since
        // no alert door was opened. The used gadget is back in its slot.
        LevelRig.Seconds(1.3f);
        Assert.Equal("France3", EngineHost.LastLoadedScene);
        LevelRig.Seconds(0.2f);
        Assert.Equal("LevelFailAds", EngineHost.LastLoadedScene);
        Assert.Equal(1, Game.gadgetSlots[0]);
    }

    [Fact]
    public void AWatchedRewindVideoSetsTheLevelBackToTheAlertDoorMoment()
    {
        Game.gadgetSlots = new[] { 1, -1, -1 };
        GameObject padlock = null;
        LevelRig rig = AlertLevel(r =>
        {
            padlock = Padlock(1.2f);
            r.Stashes[0].transform.position = new Vector3(2.4f, LevelRig.Floor, 0);
            LevelRig.Move(r.Target, 3.6f, LevelRig.Floor);
        });
        LevelRig.Seconds(1.2f);   // the level timer shows a second before the alert
        Game.levelMoney = 7;
        OpenAlertDoor();
        float alertX = rig.Bob.transform.position.x;
        // The timer value at the alert is kept, to compare it after the rewind.
        int alertTime = rig.Timer.getSeconds();

        // After the alert: the master key opens the padlock, the stash is taken, the target is stolen.
        rig.PlaceBob(1.2f, LevelRig.Floor);
        LevelRig.Frames(3);
        LevelRig.Press(KeyCode.Alpha1);
        Assert.Equal(0, Game.gadgetSlots[0]);
        GameObject sidedoor = GameObject.Find("sidedoor1");
        // A local y of 10 shows the side door moved away by the opened padlock.
        Assert.Equal(10, sidedoor.transform.localPosition.y);
        LevelRig.Seconds(0.5f);
        rig.PlaceBob(2.4f, LevelRig.Floor);
        LevelRig.Frames(3);
        LevelRig.Press(KeyCode.UpArrow);
        // Two seconds with Up pressed at the stash let Bob take its money.
        LevelRig.Seconds(2);
        Assert.True(Game.levelMoney > 0);
        rig.PlaceBob(3.6f, LevelRig.Floor);
        LevelRig.Frames(3);
        // Holding Up for 4 s at the target steals it. That turns the exit door into the level end
        // and spawns the flying trophy, all of which the rewind must undo.
        LevelRig.Hold(KeyCode.UpArrow, 4);
        Assert.False(rig.Target.gameObject.activeSelf);
        Assert.Equal("endLevel", rig.ExitDoor.tag);
        Assert.NotNull(GameObject.Find("FlyTrophy"));
        LevelRig.Seconds(1);

        Capture();
        // With the alert door open, a capture brings up the rewind offer at the origin and stops
        // time and sound; gameover is cleared while the offer waits.
        Assert.Equal(Vector3.zero, GameObject.Find("rewindBack").transform.localPosition);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.False(Game.gameover);
        EngineHost.TapObject("rewindStart");
        LevelRig.Frames(2);
        // Tapping start plays the rewind video. Time then runs at 1.1 while Bob is lifted to y 10,
        // and within 1 s the rewind ends.
        Assert.Equal(new[] { "Rewarded_Rewind" }, EvvanorNative.RewardVideosPlayed);
        Assert.Equal(1.1f, Time.timeScale);
        Assert.Equal(10, rig.Bob.transform.position.y);
        Assert.True(EngineHost.RunUntil(() => !rig.BobScript.rewind, 1));

        Assert.Equal(1, Time.timeScale);
        // Bob returns 0.15 left of where he stood when the alert door opened, on the floor.
        Assert.Equal(alertX - 0.15f, rig.Bob.transform.position.x, 3);
        Assert.Equal(LevelRig.Floor, rig.Bob.transform.position.y, 3);
        // Everything since the alert is set back: money, timer, the used gadget, the stash, the
        // padlock, the door, the target and the trophy.
        Assert.Equal(7, Game.levelMoney);
        LevelRig.Seconds(0.3f);
        Assert.Equal("digit7", GameObject.Find("mdc1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(alertTime, rig.Timer.getSeconds());
        Assert.Equal(1, Game.gadgetSlots[0]);
        Assert.Equal("Money", rig.Stashes[0].tag);
        Assert.Equal("Padlocks", padlock.tag);
        Assert.Equal(new Vector3(3, LevelRig.Floor, 0), sidedoor.transform.position);
        Assert.True(rig.Target.gameObject.activeSelf);
        Assert.Equal("Targets", rig.Target.tag);
        Assert.Null(GameObject.Find("FlyTrophy"));
        Assert.False(rig.BobScript.isBusy);
        Assert.Equal("Alerts", rig.BobScript.objectNearBobName);
        // The rewind is logged both as a design event with season and level and as a rewind_click
        // event.
        Assert.Contains("design RewardedAd:Continue:france:level3", GameAnalyticsSDK.GameAnalytics.Events);
        Assert.Contains(UnityEngine.Analytics.Analytics.Events, e => e.Key == "rewind_click");
        // 0.6 s after the rewind the alert is tagged Alerts again and the escape stair is
        // untagged.
        LevelRig.Seconds(0.6f);
        Assert.Equal("Alerts", rig.Alert.tag);
        Assert.Equal("Untagged", rig.EscapeStair.tag);
        // The exit is no exit again: walking (physics back on) into it does not end the level.
        LevelRig.Hold(KeyCode.LeftArrow, 0.3f);
        // Bob is placed at x 28, where the exit was set as the level end, to show it no longer
        // ends the level.
        rig.PlaceBob(28, LevelRig.Floor);
        LevelRig.Frames(3);
        Assert.NotEqual("bobYes", rig.BobScript.currentAction);

        // One rewind per level: the next capture fails.
        Capture();
        // Only one rewind per level, so a second capture goes straight to the fail screen.
        Assert.Equal("LevelFailAds", EngineHost.LastLoadedScene);
    }

    [Theory]
    [InlineData("offer closed", "LevelFailAds")]
    [InlineData("video dismissed", "LevelFail")]
    [InlineData("no video", "LevelFailAds")]
    public void WithoutAWatchedRewindVideoTheLevelFails(string how, string scene)
    {
        // "no video" makes the ad load fail, so no offer is shown. A dismissed video leads to
        // LevelFail, while a closed offer or no video leads to LevelFailAds.
        EvvanorNative.AdLoadFails = how == "no video";
        EvvanorNative.FinishReason = how == "video dismissed" ? "dismiss" : "close";
        AlertLevel();
        OpenAlertDoor();
        Capture();
        if (how != "no video")
        {
            Assert.Equal(0, Time.timeScale);
            // Either button restarts time before the fail scene loads.
            EngineHost.TapObject(how == "offer closed" ? "rewindClose" : "rewindStart");
            LevelRig.Frames(2);
            Assert.Equal(1, Time.timeScale);
        }
        Assert.Equal(scene, EngineHost.LastLoadedScene);
    }

    [Fact]
    public void AStairLeftBusyByTheCaptureIsFreedByTheRewind()
    {
        LevelRig rig = AlertLevel();
        OpenAlertDoor();
        StairsScript stair = rig.EscapeStair.GetComponent<StairsScript>();
        // Up held 3 frames starts Bob's stair entry, and the capture interrupts it, leaving the
        // stair busy.
        EngineHost.KeyDown(KeyCode.UpArrow);
        LevelRig.Frames(3);
        EngineHost.KeyUp(KeyCode.UpArrow);
        Assert.Equal("bobStairIn", rig.BobScript.currentAction);
        Capture();
        EngineHost.TapObject("rewindStart");
        LevelRig.Seconds(1.5f);
        // After the rewind the stair is free, and holding Up at it makes Bob register it as the
        // nearby object.
        Assert.False(stair.isBusy);
        LevelRig.Hold(KeyCode.UpArrow, 2.1f);
        Assert.Equal("Stairs", rig.BobScript.objectNearBobName);
    }

    // A code panel at Bob's start for the door "door1", and the keypad screen it opens (prefab "CodePanel").
    static void CodePanelAtBob()
    {
        // door1 is 3 right of the panel, which opens it through its doorName.
        LevelRig.Obj("door1", 3, LevelRig.Floor).AddComponent<DoorScript>().stairName = "alertStair";
        PanelScript panel = LevelRig.Trigger("panel1", "CodePanels", 0, LevelRig.Floor).AddComponent<PanelScript>();
        panel.gameObject.AddComponent<SpriteRenderer>();
        panel.doorName = "door1";
        // The prefab is built inactive, so its scripts' Awake does not run before their fields are
        // filled and it is registered under "CodePanel"; it is activated last.
        GameObject prefab = new GameObject("CodePanel", typeof(AudioSource));
        prefab.SetActive(false);
        LevelRig.Child(prefab, "CodeCanvas", 0, 0);
        for (int i = 0; i < 12; i++) LevelRig.Child(prefab, "cbUp" + i, i * 0.3f, 0, typeof(SpriteRenderer));
        CodePanelScript code = prefab.AddComponent<CodePanelScript>();
        code.codePanelText = LevelRig.Child(prefab, "codePanelText", 0, 1, typeof(UnityEngine.UI.Text));
        code.codepanelSound = LevelRig.Clip("codepanelSound");
        for (int i = 0; i < 24; i++) code.codepanel_buttons.Add(LevelRig.Sprite("cb" + i));
        prefab.AddComponent<CodeHintScript>().adWindow = LevelRig.Child(prefab, "adWindow", 0, -2);
        Resources.Register("CodePanel", prefab);
        prefab.SetActive(true);
    }

    static void OpenCodePanel(LevelRig rig)
    {
        LevelRig.Frames(2);
        // Up held for 3 frames over the panel opens the keypad.
        EngineHost.KeyDown(KeyCode.UpArrow);
        LevelRig.Frames(3);
        EngineHost.KeyUp(KeyCode.UpArrow);
        Assert.Equal("showCodePanel", rig.BobScript.currentAction);
    }

    [Fact]
    public void ACodePanelOpenAtTheCaptureClosesAndLeavesBobCaptured()
    {
        LevelRig rig = LevelRig.Load("France3", 0, LevelRig.Floor, r => CodePanelAtBob());
        OpenCodePanel(rig);
        Game.gameover = true;
        LevelRig.Seconds(0.5f);
        // The capture destroys the keypad clone but leaves Bob busy in fear, so he cannot walk
        // away.
        Assert.Null(GameObject.Find("CodePanel(Clone)"));
        Assert.True(rig.BobScript.isBusy);
        Assert.Equal("bobFear", rig.BobScript.currentAction);
        LevelRig.Hold(KeyCode.RightArrow, 0.5f);
        Assert.Equal(0, rig.Bob.transform.position.x, 3);
    }

    // ---- pause (J37) ----

    static void PauseMenu()
    {
        GameObject back = GameObject.Find("pauseBack");
        // The pause button hangs under a hud object near the top left; the menu buttons sit on the
        // pause panel.
        UiButton(LevelRig.Obj("hud", -5.5f, 4.3f), "pauseButton", 0, 0);
        UiButton(back, "pauseClose", 1, 1);
        UiButton(back, "pauseRestart", -1, 0);
        UiButton(back, "pauseLevelMap", 1, 0);
    }

    [Fact]
    public void PauseStopsTimeAndSoundUnderTheBannerAndItsMenuResumesRestartsOrGoesToTheMap()
    {
        // The banner is requested first; during play it stays hidden and only shows while paused.
        EvvanorNative.RequestBannerAd("BOTTOM", "SMART_BANNER");
        LevelRig rig = new LevelRig("France3");
        rig.Extra = r => PauseMenu();
        rig.Load();
        LevelRig.Seconds(1.5f);
        Assert.False(EvvanorNative.BannerVisible);

        EngineHost.TapObject("pauseButton");
        // The tap sets both pause flags and moves the panel to the origin at once. Time and sound
        // reach 0 within 0.3 s, after which keys do not move Bob and the timer stays frozen.
        Assert.True(rig.Screens.gamePaused);
        Assert.True(Game.gamePaused);
        Assert.Equal(Vector3.zero, GameObject.Find("pauseBack").transform.localPosition);
        Assert.True(EvvanorNative.BannerVisible);
        LevelRig.Seconds(0.3f);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        int seconds = rig.Timer.getSeconds();
        LevelRig.Hold(KeyCode.RightArrow, 2);
        Assert.Equal(0, rig.Bob.transform.position.x, 3);
        Assert.Equal(seconds, rig.Timer.getSeconds());

        EngineHost.TapObject("pauseClose");
        // Closing restores time and sound immediately. The panel is back at y -20 and the flag is
        // cleared within 0.25 s, and the banner is hidden again.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        LevelRig.Seconds(0.25f);
        Assert.False(rig.Screens.gamePaused);
        Assert.Equal(-20, GameObject.Find("pauseBack").transform.localPosition.y);
        Assert.False(EvvanorNative.BannerVisible);

        EngineHost.TapObject("pauseButton");
        LevelRig.Seconds(0.4f);
        // Reloading would otherwise come up without the test's extra objects, so they are set to
        // be rebuilt.
        rig.RebuildOnReload();
        EngineHost.TapObject("pauseRestart");
        LevelRig.Seconds(0.2f);
        // Restart reloads the same scene and leaves time running at 1.
        Assert.Equal(new[] { "France3", "France3" }, EngineHost.LoadedScenes);
        Assert.Equal(1, Time.timeScale);

        EngineHost.TapObject("pauseButton");
        LevelRig.Seconds(0.4f);
        EngineHost.TapObject("pauseLevelMap");
        LevelRig.Seconds(0.3f);
        Assert.Equal("LevelMap", EngineHost.LastLoadedScene);
    }

    [Fact]
    public void AnOpenCodePanelHidesItsCanvasWhileTheGameIsPaused()
    {
        LevelRig rig = LevelRig.Load("France3", 0, LevelRig.Floor, r => { CodePanelAtBob(); PauseMenu(); });
        OpenCodePanel(rig);
        GameObject canvas = GameObject.Find("CodeCanvas");
        EngineHost.TapObject("pauseButton");
        LevelRig.Seconds(0.4f);
        // While paused, the keypad's canvas is hidden; after closing it shows again, with the
        // keypad still Bob's current action.
        Assert.False(canvas.activeSelf);
        EngineHost.TapObject("pauseClose");
        LevelRig.Seconds(0.3f);
        Assert.True(canvas.activeSelf);
        Assert.Equal("showCodePanel", rig.BobScript.currentAction);
    }

    // ---- tips (J39) ----

    static TipsMachineScript TipsMachine()
    {
        TipsMachineScript tips = LevelRig.Obj("TipsMachine", 0, 0, typeof(SpriteRenderer)).AddComponent<TipsMachineScript>();
        // Tip sprites are read by the number in the zone's name, so gametip11 shows "tip11".
        for (int i = 0; i < 23; i++) tips.spritesTips.Add(LevelRig.Sprite("tip" + i));
        return tips;
    }

    [Fact]
    public void ATipZoneShowsItsTipOnceAndItsCloseZoneHidesIt()
    {
        TipsMachineScript tips = null;
        LevelRig.Load("France2", 0, LevelRig.Floor, r =>
        {
            tips = TipsMachine();
            LevelRig.Trigger("gametip11", "Untagged", 1, LevelRig.Floor);
            LevelRig.Trigger("closetip11", "Untagged", 2.6f, LevelRig.Floor);
        });
        SpriteRenderer tip = tips.GetComponent<SpriteRenderer>();
        // The tip starts fully transparent. Walking into gametip11 sets its sprite and position
        // and destroys that zone, so the tip shows once. It is fully opaque within 12 frames, and
        // closetip11 hides it and is destroyed too.
        Assert.Equal(0, tip.color.a);
        LevelRig.Hold(KeyCode.RightArrow, 0.5f);
        Assert.Equal("tip11", tip.sprite.name);
        Assert.Equal(new Vector3(-0.6f, -0.24f, 0), tips.transform.position);
        Assert.Null(GameObject.Find("gametip11"));
        LevelRig.Frames(12);
        Assert.True(tip.color.a >= 1);
        LevelRig.Hold(KeyCode.RightArrow, 1);
        Assert.Equal(0, tip.color.a);
        Assert.Null(GameObject.Find("closetip11"));
    }

    [Fact]
    public void TheCameraTipIsOnlyShownUntilLevelFourIsCompleted()
    {
        // A value of 2 marks level 4 as completed, so the camera tip is not shown and its zone is
        // left in place.
        Game.levels[3] = 2;
        TipsMachineScript tips = null;
        LevelRig.Load("France2", 0, LevelRig.Floor, r =>
        {
            tips = TipsMachine();
            LevelRig.Trigger("gametip10", "Untagged", 1, LevelRig.Floor);
        });
        LevelRig.Hold(KeyCode.RightArrow, 0.5f);
        Assert.Null(tips.GetComponent<SpriteRenderer>().sprite);
        Assert.NotNull(GameObject.Find("gametip10"));
    }

    // ---- the tutorial (J40) ----

    // The rig's pop-up manager of Level0, given two pop-ups and a hidden pointer.
    static TutorialPopupManager Popups()
    {
        TutorialPopupManager popups = GameObject.Find("TutorialPopupManager").GetComponent<TutorialPopupManager>();
        GameObject goal = LevelRig.Child(popups.gameObject, "LevelGoalPopup", 0, 2);
        GameObject lockPopup = LevelRig.Child(popups.gameObject, "PickLockPopup", 0, 2);
        goal.SetActive(false);
        lockPopup.SetActive(false);
        popups.popups = new[] { goal, lockPopup };
        // The pointer starts fully transparent.
        popups.pointer.color = new Color(1, 1, 1, 0);
        return popups;
    }

    static TutorialTrigger Zone(TutorialPopupManager popups, string name, float x)
    {
        TutorialTrigger zone = LevelRig.Trigger(name, "Untagged", x, LevelRig.Floor).AddComponent<TutorialTrigger>();
        zone.popUpManager = popups;
        zone.showHidePointer = true;
        return zone;
    }

    [Fact]
    public void TutorialZonesOpenAndCloseTheirPopupAndPointerAndLogEachStepOnce()
    {
        TutorialPopupManager popups = null;
        TutorialTrigger enter = null, exit = null;
        LevelRig rig = LevelRig.Load("Level0", 0, LevelRig.Floor, r =>
        {
            popups = Popups();
            enter = Zone(popups, "LevelGoal_in", 1);
            // The pointer goes to this position when Bob enters the zone.
            enter.position = new Vector2(2, 1);
            exit = Zone(popups, "LevelGoal_exit", 2.6f);
            exit.isExitTrigger = true;
            // The exit zone is linked to its entry zone so it can turn both off.
            exit.linkedTrigger = enter.gameObject;
            LevelRig.Trigger("WalkedRight", "Untagged", 1.8f, LevelRig.Floor).AddComponent<AnalyticsTrigger>();
        });
        // Loading Level0 logs the tutorial start.
        Assert.Contains("design Tutorial:StartTutorial", GameAnalyticsSDK.GameAnalytics.Events);
        LevelRig.Hold(KeyCode.RightArrow, 0.5f);
        Assert.True(popups.popups[0].activeSelf);
        Assert.False(popups.popups[1].activeSelf);
        Assert.Equal(new Vector3(2, 1, 0), popups.pointerTransform.position);
        // The pointer stays hidden 3 s after entry and is visible by 4 s.
        LevelRig.Seconds(2.5f);
        Assert.Equal(0, popups.pointer.color.a);
        LevelRig.Seconds(1);
        Assert.Equal(1, popups.pointer.color.a);

        LevelRig.Hold(KeyCode.RightArrow, 1);
        LevelRig.Seconds(0.3f);
        // Crossing the exit closes the pop-up, hides the pointer and disables both zones. Walking
        // back does not reopen them, and WalkedRight is logged once although crossed twice.
        Assert.False(popups.popups[0].activeSelf);
        Assert.Equal(0, popups.pointer.color.a);
        Assert.False(enter.gameObject.activeSelf);
        Assert.False(exit.gameObject.activeSelf);
        LevelRig.Hold(KeyCode.LeftArrow, 1.5f);
        Assert.True(rig.Bob.transform.position.x < 1.5f);
        Assert.Single(GameAnalyticsSDK.GameAnalytics.Events, e => e == "design Tutorial:WalkedRight");
    }

    // A security camera facing right whose view (6 x 2) covers Bob's floor.
    static CameraScript SecurityCamera(float x)
    {
        // The 6 x 2 view is centred 0.5 above the floor at x -1, so it reaches Bob at x 0.
        GameObject go = LevelRig.Trigger("camera1", "Untagged", x, LevelRig.Floor + 0.5f, 6, 2);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<AudioSource>();
        CameraScript cam = go.AddComponent<CameraScript>();
        cam.stopTimeCamera = 3;
        for (int i = 0; i < 6; i++) cam.camera_views.Add(LevelRig.Sprite("view" + i));
        cam.alertSprite = LevelRig.Child(go, "alert", 0, 0.5f, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        cam.newWarningBack = LevelRig.Child(go, "warningBack", 0, 0.5f, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        cam.newWarningOrange = LevelRig.Child(go, "warningOrange", 0, 0.5f, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        cam.warningMask = LevelRig.Child(go, "warningMask", 0, 0.27f).transform;
        return cam;
    }

    [Fact]
    public void InTheTutorialACaptureRespawnsBobInsteadOfFailing()
    {
        // The camera catches Bob within 0.9 s. By 2 s he is respawned at a fixed point with
        // physics and control back, and no scene is loaded.
        LevelRig rig = LevelRig.Load("Level0", 0, LevelRig.Floor, r => SecurityCamera(-1));
        LevelRig.Seconds(0.9f);
        Assert.True(Game.gameover);
        Assert.Equal("bobFear", rig.BobScript.currentAction);
        LevelRig.Seconds(1.1f);
        Assert.False(Game.gameover);
        Assert.Equal(new Vector3(-3.878f, -3.655f, 0), rig.Bob.transform.position);
        Assert.False(rig.BobScript.isBusy);
        Assert.True(rig.BobBody.simulated);
        LevelRig.Seconds(2);
        Assert.Equal("Level0", EngineHost.LastLoadedScene);
    }

    [Fact]
    public void SkipCompletesTheTutorialEvenWithARespawnPending()
    {
        SkipTutorialScript skip = null;
        LevelRig rig = LevelRig.Load("Level0", 0, LevelRig.Floor, r =>
        {
            SecurityCamera(-1);
            skip = LevelRig.Obj("skipTutorial", 5, 4).AddComponent<SkipTutorialScript>();
            // The skip script's bob field is private, so reflection sets it to the rig's Bob.
            typeof(SkipTutorialScript).GetField("bob", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(skip, r.BobScript);
        });
        LevelRig.Seconds(0.9f);
        Assert.True(Game.gameover);
        skip.OnButtonClicked();   // the skip button's click handler (the stand-in has no UI event system), twice
        skip.OnButtonClicked();
        // Skipping makes Bob happy in place. After about 1.8 s the level map loads with level 1
        // current, and the first level is saved as open.
        Assert.Equal("anim_happy", rig.BobAnim.AnimationName);
        LevelRig.Seconds(1.5f);
        Assert.Equal(0, rig.Bob.transform.position.x, 3);
        LevelRig.Seconds(0.3f);
        Assert.Equal("LevelMap", EngineHost.LastLoadedScene);
        Assert.Equal(1, Game.currentLevelNumber);
        Restart();
        Assert.Equal(1, Game.levels[0]);
        Assert.Single(GameAnalyticsSDK.GameAnalytics.Events, e => e == "design Tutorial:SkippedTutorial");
        Assert.Contains("design Tutorial:CompleteTutorial", GameAnalyticsSDK.GameAnalytics.Events);
    }

    // ---- utility keys (J42) ----

    // A security guard away from Bob, with a child for each mark and sprite the script has as a public field.
    static EnemyScript Guard(float x)
    {
        GameObject go = LevelRig.Obj("Security1", x, LevelRig.Floor, typeof(Rigidbody2D), typeof(Spine.Unity.SkeletonAnimation), typeof(MeshRenderer), typeof(AudioSource));
        go.tag = "Enemies";
        EnemyScript guard = go.AddComponent<EnemyScript>();
        // Every public Transform, renderer or skeleton field of the script is filled with a child
        // of that type, so the script finds each one.
        foreach (System.Reflection.FieldInfo f in typeof(EnemyScript).GetFields())
        {
            if (f.FieldType == typeof(Transform)) f.SetValue(guard, LevelRig.Child(go, f.Name, 0, 0).transform);
            if (f.FieldType == typeof(MeshRenderer) || f.FieldType == typeof(SpriteRenderer) || f.FieldType == typeof(Spine.Unity.SkeletonAnimation))
            {
                f.SetValue(guard, LevelRig.Child(go, f.Name, 0, 0, f.FieldType).GetComponent(f.FieldType));
            }
        }
        // The sensor is placed at y 20, far from Bob.
        guard.sensor = LevelRig.Trigger("Sensor1", "Sensors", x, 20).AddComponent<EnemiesSensorScript>();
        guard.enemyType = EnemyScript.ComponentType.Security;
        // The guard patrols 0.5 either side of x.
        guard.leftEnd = x - 0.5f;
        guard.rightEnd = x + 0.5f;
        return guard;
    }

    static string Hat(LevelRig rig)
    {
        Spine.Skeleton skeleton = rig.BobAnim.Skeleton;
        // Reads the atlas region name of the "hat_back" attachment in the hat slot.
        return ((Spine.AtlasRegion)skeleton.Skin.GetAttachment(skeleton.FindSlotIndex("hat"), "hat_back").RendererObject).name;
    }

    static void Press(KeyCode key, int times)
    {
        for (int i = 0; i < times; i++) LevelRig.Press(key);
    }

    [Fact]
    public void TheSkinHatAndEnemySkinKeysCycle()
    {
        EnemyScript guard = null;
        LevelRig rig = LevelRig.Load("France3", 0, LevelRig.Floor, r => guard = Guard(-3));
        Spine.Skeleton guardSkeleton = guard.GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton;

        // H steps through hats: one press gives 0003, eleven more give 0014, and the next wraps to
        // 0001.
        Press(KeyCode.H, 1);
        Assert.Equal("bob_hat_back0003", Hat(rig));
        Press(KeyCode.H, 11);
        Assert.Equal("bob_hat_back0014", Hat(rig));
        Press(KeyCode.H, 1);
        Assert.Equal("bob_hat_back0001", Hat(rig));

        // S steps Bob's skin. After three presses the spy-time flag is on; after 23 in all the
        // skin is back at skin1 and the flag is off.
        Press(KeyCode.S, 1);
        Assert.Equal("skin2", rig.BobAnim.Skeleton.Skin.Name);
        Press(KeyCode.S, 2);
        Assert.True(Game.skin4SpyTimeReaction);
        Press(KeyCode.S, 20);
        Assert.Equal("skin1", rig.BobAnim.Skeleton.Skin.Name);
        Assert.False(Game.skin4SpyTimeReaction);

        // G steps the guard's skin: two presses give skin3, and the third wraps to skin1.
        Press(KeyCode.G, 2);
        Assert.Equal("skin3", guardSkeleton.Skin.Name);
        Press(KeyCode.G, 1);
        Assert.Equal("skin1", guardSkeleton.Skin.Name);
    }

    [Fact]
    public void RReloadsTheActiveSceneByItsBuildIndex()
    {
        // The first load builds the reloader. R's reload needs the same component rebuilt, so both
        // loads of France3 have it.
        InScene("France3", () => Make("reload").AddComponent<ReloadSceneOnKeyDown>());
        EngineHost.Step();
        Action<string> rebuild = s => Make("reload").AddComponent<ReloadSceneOnKeyDown>();
        EngineHost.SceneLoading += rebuild;
        try { EngineHost.PressKey(KeyCode.R); } finally { EngineHost.SceneLoading -= rebuild; }
        Assert.Equal(new[] { "France3", "France3" }, EngineHost.LoadedScenes);
    }

    [Fact]
    public void FpsCounterDrawsTheFrameRateAtItsAnchorAndOutlivesTheScene()
    {
        // The counter, made before any scene loads, keeps drawing after France1 loads.
        FPSCounter fps = Make("fps").AddComponent<FPSCounter>();
        fps.refreshRate = 0.5f;
        fps.anchor = FPSCounterAnchor.BottomLeft;
        EngineHost.Step();
        EngineHost.LoadScene("France1");
        EngineHost.Run(1);
        // The last two labels are the current and average frame rates.
        Assert.EndsWith("(60 fps)", EngineHost.GuiLabels[EngineHost.GuiLabels.Count - 2]);
        Assert.StartsWith("Average: ", EngineHost.GuiLabels.Last());
        Assert.EndsWith("(60 fps)", EngineHost.GuiLabels.Last());
        // h is 2% of the screen height. With the BottomLeft anchor the labels sit at height - (2h
        // + 5) and height - (h + 5); for example, with a height of 1080, h = 21 and the labels sit
        // at 1033 and 1054.
        int h = Screen.height * 2 / 100;
        Assert.Equal(Screen.height - (h * 2 + 5), EngineHost.GuiLabelRects[EngineHost.GuiLabelRects.Count - 2].y);
        Assert.Equal(Screen.height - (h + 5), EngineHost.GuiLabelRects.Last().y);
    }
}
