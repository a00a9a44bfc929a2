/*
 * These tests drive whole level scenes through a rig that loads a scene, places Bob and any extra
 * props, and then feeds simulated keys, taps and elapsed time. Each test checks the level's
 * outcome on Bob's script state, animation names, transforms and the static Game fields. Game
 * fields that shape the level, such as costume, trophy slots and level progress, are set before
 * Load, and mobile control is set after it. Tests that run two scenarios call EngineHost.Reset and
 * the inherited Restart between them so the second load starts fresh.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 9: Bob's movement, hiding, stairs, lifts, doors, money, the alert door, the target and the exit.
public class LevelMovementTests : GameTest
{
    /// <summary>
    /// Positions are written relative to the rig's floor height, so F + 2 means the floor above.
    /// </summary>
    const float F = LevelRig.Floor;

    /// <summary>
    /// Throws if the top bar has played nothing yet, because lastPlayed is dereferenced without a
    /// check.
    /// </summary>
    static string LastTopBarSound(LevelRig rig) { return rig.TopBar.GetComponent<AudioSource>().lastPlayed.name; }

    static int Amount(GameObject stash) { return stash.GetComponent<HiddenMoneyScript>().moneyAmount; }

    // ---- J01 ----
    [Fact]
    public void ArrowKeysWalkBobAndAWallStopsHim()
    {
        // Bob starts at x 0 with a wall added at x -2 by the extra-setup callback.
        LevelRig rig = LevelRig.Load("France1", 0, F, r => LevelRig.Wall(-2));
        LevelRig.Hold(KeyCode.RightArrow, 0.5f);
        // Half a second of walking lands near 0.8, which is a base speed of about 1.6 units per
        // second, the same base the trophy speed test multiplies.
        Assert.InRange(rig.Bob.transform.position.x, 0.7f, 0.9f);
        Assert.Equal("bobStay", rig.BobScript.currentAction);
        Assert.False(rig.BobAnim.skeleton.FlipX);

        // Three seconds left would carry Bob about 4.8 units, far past the wall, so stopping near
        // -1.7 shows the wall blocks him.
        LevelRig.Hold(KeyCode.LeftArrow, 3f);
        Assert.True(rig.BobScript.wallLeft);
        Assert.InRange(rig.Bob.transform.position.x, -1.75f, -1.65f);
        Assert.True(rig.BobAnim.skeleton.FlipX);

        // Walking away must clear wallLeft again, or the flag would keep blocking later moves.
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        Assert.False(rig.BobScript.wallLeft);
        Assert.True(rig.Bob.transform.position.x > -1.4f);
    }

    // ---- J02 ----
    [Fact]
    public void ATapOnTheFloorShowsTheCrossAndBobWalksThere()
    {
        LevelRig rig = LevelRig.Load("France1");
        // Taps only count once mobile control is on, and it is set after Load.
        Game.mobileControl = true;
        // A tap 0.4 above the floor still counts as this floor, and the cross marker is placed at
        // the tapped x.
        EngineHost.Tap(new Vector2(2, F + 0.4f));
        Assert.True(rig.Screens.isCrossShow);
        Assert.Equal(2f, rig.Cross.transform.position.x, 3);
        Assert.Equal("bobWalk", rig.BobScript.currentAction);
        LevelRig.Seconds(2);
        Assert.InRange(rig.Bob.transform.position.x, 1.8f, 2f);
        Assert.Equal("bobStay", rig.BobScript.currentAction);
        Assert.False(rig.Screens.isCrossShow);

        // 2.5 above the floor is the next floor up, so no cross appears and Bob does not move.
        EngineHost.Tap(new Vector2(-2, F + 2.5f)); // another floor: ignored
        Assert.False(rig.Screens.isCrossShow);
    }

    /// <summary>
    /// Two stashes with money sit at x 0 and x 3, so Bob starts beside the first one.
    /// </summary>
    [Fact]
    public void ATapOnBobOrOnHisIconUsesWhatIsNear()
    {
        LevelRig rig = new LevelRig("France1") { StashX = new[] { 0f, 3f }, StashesWithMoney = 2 };
        rig.Load();
        Game.mobileControl = true;
        LevelRig.Frames(2);
        // Index 1 is the icon value the money tests expect when a stash is near.
        Assert.Equal(1, rig.IconIndex);
        // Tapping Bob himself while a stash is near takes the money instead of walking.
        EngineHost.Tap(new Vector2(0.1f, F));
        Assert.Equal("bobGetMoney", rig.BobScript.currentAction);
        Assert.Equal("bobMoney1Sound", LastTopBarSound(rig));

        LevelRig.Seconds(0.5f);
        EngineHost.Tap(new Vector2(3, F + 0.4f));
        LevelRig.Seconds(2f);
        // The icon object is moved above Bob so that the named tap on BobIcons hits it.
        LevelRig.Move(rig.Icons, rig.Bob.transform.position.x, F + 1);
        Assert.Equal("Money", rig.BobScript.objectNearBobName);
        EngineHost.TapObject("BobIcons");
        Assert.Equal("bobGetMoney", rig.BobScript.currentAction);
        LevelRig.Seconds(2);
        // 500 is the level money once both pickups have landed.
        Assert.Equal(500, Game.levelMoney);
    }

    // ---- J03 ----
    [Fact]
    public void StandingInAShadowHidesBobFromTheSensorsUntilHeWalksOut()
    {
        EnemiesSensorScript sensor = null;
        // Bob starts at x 1, inside the shadow placed at x 1, with an enemy sensor trigger around
        // him and a glasses sprite on him.
        LevelRig rig = LevelRig.Load("France1", 1, F, r =>
        {
            LevelRig.Shadow(1);
            sensor = LevelRig.Trigger("EnemiesSensor", "Sensors", 1, F, 6, 2).AddComponent<EnemiesSensorScript>();
            LevelRig.Child(r.Bob, "Glasses", 0, 0.3f, typeof(SpriteRenderer), typeof(Animator), typeof(GlassesScript));
        });
        SpriteRenderer glasses = GameObject.Find("Glasses").GetComponent<SpriteRenderer>();
        LevelRig.Seconds(0.1f);
        Assert.Equal("bobShadowIn", rig.BobScript.currentAction);
        Assert.True(rig.BobScript.bobInShadow);
        // While hiding, Bob's physics body is switched off.
        Assert.False(rig.BobBody.simulated);
        LevelRig.Seconds(0.5f);
        Assert.Equal("bobInShadow", rig.BobScript.currentAction);
        Assert.Equal("anim_shadow", rig.BobAnim.AnimationName);
        // The hidden pose is drawn on the enemies sorting layer.
        Assert.Equal("enemies", rig.Bob.GetComponent<MeshRenderer>().sortingLayerName);
        // The ordinary sensor stops seeing Bob, but the detective's flag on the same sensor stays
        // set.
        Assert.False(sensor.bobHere);
        Assert.True(sensor.bobHereForDetective);
        // Glasses are fully opaque while hidden and fully transparent once Bob leaves the shadow.
        Assert.Equal(1f, glasses.color.a);

        LevelRig.Hold(KeyCode.RightArrow, 1f);
        Assert.False(rig.BobScript.bobInShadow);
        Assert.True(rig.BobBody.simulated);
        Assert.True(sensor.bobHere);
        Assert.Equal(0f, glasses.color.a);
    }

    // ---- J04 ----
    [Fact]
    public void StandingStillPlaysAnIdleAnimationAndReturnsToStanding()
    {
        LevelRig rig = LevelRig.Load("France1");
        // At 7.3 seconds Bob is still standing, and 0.3 seconds later an idle has started, so
        // idling begins in that window.
        LevelRig.Seconds(7.3f);
        Assert.Equal("bobStay", rig.BobScript.currentAction);
        LevelRig.Seconds(0.3f);
        Assert.Equal("bobIdle", rig.BobScript.currentAction);
        Assert.Contains(rig.BobAnim.AnimationName, new[] { "anim_idle2", "anim_idle3" });
        // After the idle finishes Bob stands again, now with the anim_idle1 loop.
        LevelRig.Seconds(2.7f);
        Assert.Equal("bobStay", rig.BobScript.currentAction);
        Assert.Equal("anim_idle1", rig.BobAnim.AnimationName);
    }

    // ---- J05 ----
    [Fact]
    public void UpOnAStairTakesBobToThePairedStair()
    {
        StairsScript a = null, b = null;
        // Stair A is at Bob's x 2 on this floor and stair B is at x 3 one floor up. Pair links
        // them to each other.
        LevelRig rig = LevelRig.Load("France1", 2, F, r =>
        {
            a = LevelRig.Stair("stairA", 2, F);
            b = LevelRig.Stair("stairB", 3, F + 2);
            LevelRig.Pair(a, b);
        });
        LevelRig.Frames(2);
        // Index 5 is the icon value the stair and lift tests expect.
        Assert.Equal(5, rig.IconIndex);
        LevelRig.Press(KeyCode.UpArrow);
        Assert.Equal("bobStairIn", rig.BobScript.currentAction);
        Assert.True(a.isBusy && b.isBusy);
        // Bob jumps to the paired stair's x on the same frame Up is pressed, and both stairs stay
        // busy until he arrives.
        Assert.Equal(3f, rig.Bob.transform.position.x, 3);
        LevelRig.Seconds(0.8f);
        Assert.Equal("bobStay", rig.BobScript.currentAction);
        // Bob ends 0.7 below stair B's y, at F + 1.3.
        Assert.Equal(F + 2 - 0.7f, rig.Bob.transform.position.y, 3);
        // Scale returns to one and physics comes back on, so whatever the transit changed has been
        // undone.
        Assert.Equal(Vector3.one, rig.Bob.transform.localScale);
        Assert.False(a.isBusy || b.isBusy);
        Assert.True(rig.BobBody.simulated);
    }

    // ---- J06 ----
    [Fact]
    public void UpAtALiftRidesBobToThePairedLift()
    {
        ElevatorScript a = null, b = null;
        // Both lifts share x -2 one floor apart, and each exitLift points at the other.
        LevelRig rig = LevelRig.Load("France1", -2, F, r =>
        {
            a = Lift("liftA", -2, F);
            b = Lift("liftB", -2, F + 2);
            a.exitLift = b.transform;
            b.exitLift = a.transform;
        });
        LevelRig.Frames(2);
        Assert.Equal(5, rig.IconIndex);
        LevelRig.Press(KeyCode.UpArrow);
        // Both cars record Bob as their rider at once.
        Assert.Equal("bob", a.someOneInLift);
        Assert.Equal("bob", b.someOneInLift);
        Assert.True(EngineHost.RunUntil(() => rig.BobScript.currentAction == "elevating", 2));
        // Bob passes through elevating within 2 seconds and lands standing within 5 seconds more.
        // Both cars then show none and Bob is no longer busy.
        Assert.True(EngineHost.RunUntil(() => rig.BobScript.currentAction == "bobStay", 5));
        Assert.InRange(rig.Bob.transform.position.y, F + 1.2f, F + 1.7f);
        Assert.Equal("none", a.someOneInLift);
        Assert.Equal("none", b.someOneInLift);
        Assert.False(rig.BobScript.isBusy);
    }

    /// <summary>
    /// Builds a lift trigger with an AudioSource added before the ElevatorScript, and left and
    /// right door children 0.2 either side of centre.
    /// </summary>
    static ElevatorScript Lift(string name, float x, float y)
    {
        GameObject lift = LevelRig.Trigger(name, "Elevators", x, y);
        lift.AddComponent<AudioSource>();
        ElevatorScript e = lift.AddComponent<ElevatorScript>();
        e.leftDoor = LevelRig.Child(lift, name + "L", -0.2f, 0).transform;
        e.rightDoor = LevelRig.Child(lift, name + "R", 0.2f, 0).transform;
        return e;
    }

    // ---- J07 ----
    [Fact]
    public void TheStartDoorSlidesOpenAndLetsBobOut()
    {
        // NoStartDoor is turned off, so the level opens with the start door sequence.
        LevelRig rig = new LevelRig("France1") { NoStartDoor = false };
        rig.Extra = r =>
        {
            // The door object begins at x 0.3, and the ExitDoorScript marked start slides it left.
            LevelRig.Obj("startDoor", 0.3f, F);
            ExitDoorScript door = LevelRig.Obj("levelStart", 0, F).AddComponent<ExitDoorScript>();
            door.doorType = "start";
            door.whereToSlide = "left";
        };
        rig.Load();
        // During the intro Bob is busy with physics off, so the right-arrow hold leaves him at x
        // 0.
        Assert.True(rig.BobScript.isBusy);
        Assert.False(rig.BobBody.simulated);
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        Assert.Equal(0f, rig.Bob.transform.position.x, 3);

        Assert.True(EngineHost.RunUntil(() => rig.BobScript.currentAction == "bobLiftOut", 1));
        // In bobLiftOut the door has slid roughly 0.71 left of its start, to about -0.41.
        Assert.InRange(GameObject.Find("startDoor").transform.position.x, -0.43f, -0.39f);
        LevelRig.Seconds(0.6f);
        Assert.False(rig.BobScript.isBusy);
        Assert.True(rig.BobBody.simulated);
        LevelRig.Seconds(1.5f);
        // 1.5 seconds later the door is back at 0.3 and Bob can walk past it.
        Assert.Equal(0.3f, GameObject.Find("startDoor").transform.position.x, 2);
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        Assert.True(rig.Bob.transform.position.x > 0.3f);
    }

    // ---- J08 ----
    [Fact]
    public void UpTakesHiddenMoneyAndTheCoinFliesToTheCounter()
    {
        // Bob stands at x 1 with stashes at x 1 and x 3, but only one holds money. The rig decides
        // which, so the test finds the full and the empty one and moves them into place.
        LevelRig rig = new LevelRig("France1", 1) { StashX = new[] { 1f, 3f }, StashesWithMoney = 1 };
        rig.Load();
        GameObject full = rig.Stashes.First(s => Amount(s) > 0);
        GameObject empty = rig.Stashes.First(s => Amount(s) == 0);
        Assert.Equal(500, Amount(full));
        LevelRig.Move(full, 1, F);
        LevelRig.Move(empty, 3, F);
        LevelRig.Frames(2);
        Assert.Equal(1, rig.IconIndex);

        // Up removes the stash and spawns the flying coin, but the level money stays 0 until the
        // coin lands about 1.4 seconds later.
        LevelRig.Press(KeyCode.UpArrow);
        GameObject coin = GameObject.Find("FlyMoney(Clone)");
        Assert.NotNull(coin);
        Assert.Null(GameObject.Find(full.name));
        Assert.Equal("bobMoney1Sound", LastTopBarSound(rig));
        Assert.Equal(0, Game.levelMoney);
        LevelRig.Seconds(1.4f);
        Assert.Null(GameObject.Find("FlyMoney(Clone)"));
        Assert.Equal(500, Game.levelMoney);
        LevelRig.Seconds(0.5f);
        // The counter digit changes about half a second after the money is credited, and with no
        // stash near the icon drops to 0.
        Assert.Equal("digit5", GameObject.Find("mdc3").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0, rig.IconIndex);

        // 1.25 seconds at about 1.6 units per second covers 2 units, from x 1 to the empty stash
        // at x 3.
        LevelRig.Hold(KeyCode.RightArrow, 1.25f);
        LevelRig.Frames(2);
        Assert.Equal("Money", rig.BobScript.objectNearBobName);
        string emptyName = empty.name;
        // An empty stash still disappears, but it plays the second sound, spawns no coin and
        // leaves the money unchanged.
        LevelRig.Press(KeyCode.UpArrow);
        Assert.Null(GameObject.Find(emptyName));
        Assert.Equal("bobMoney2Sound", LastTopBarSound(rig));
        Assert.Null(GameObject.Find("FlyMoney(Clone)"));
        LevelRig.Seconds(2);
        Assert.Equal(500, Game.levelMoney);
    }

    // ---- J21 ----
    [Fact]
    public void HoldingUpAtTheAlertDoorStartsTheDetectiveClosesTheGratesAndOpensTheEscapeStair()
    {
        LevelRig rig = LevelRig.Load("France1");
        LevelRig.Move(rig.Alert, 0, F);
        LevelRig.Frames(2);
        // Index 12 is the icon value for the alert door.
        Assert.Equal(12, rig.IconIndex);
        // A one-second hold that is then released leaves the alert undone: no progress, and the
        // detective stays hidden.
        LevelRig.Hold(KeyCode.UpArrow, 1f);
        Assert.False(rig.Alert.isProgress);
        Assert.Equal("hide", rig.Detective.currentAction);
        Assert.Equal("bobStay", rig.BobScript.currentAction);

        Vector3 grate = GameObject.Find("grate1").transform.localPosition;
        // A continuous hold of about two seconds completes it. Progress shows after the first
        // second and the detective becomes ready after release.
        EngineHost.KeyDown(KeyCode.UpArrow);
        LevelRig.Seconds(1f);
        Assert.True(rig.Alert.isProgress);
        Assert.Equal("hide", rig.Detective.currentAction);
        LevelRig.Seconds(1f);
        EngineHost.KeyUp(KeyCode.UpArrow);
        LevelRig.Frames(1);
        Assert.Equal("ready", rig.Detective.currentAction);
        Assert.True(Game.levelAlertDoorIsOpen);
        Assert.True(rig.BobScript.recOn);
        // Opening the alert untags the door, tags the escape stair as Stairs, and makes the stair
        // the object near Bob.
        Assert.Equal("Untagged", rig.Alert.tag);
        Assert.Equal("Stairs", rig.EscapeStair.tag);
        Assert.Equal("Stairs", rig.BobScript.objectNearBobName);
        Assert.Equal("dangerMusic", rig.Screens.GetComponent<AudioSource>().clip.name);
        LevelRig.Seconds(1f);
        // Over the next second grate1 drops 0.7 and the alert door moves to about x 0.71. The
        // alarm timer then reads in the nine-minute range.
        Assert.Equal(grate.y - 0.7f, GameObject.Find("grate1").transform.localPosition.y, 3);
        Assert.InRange(rig.Alert.transform.position.x, 0.69f, 0.73f);
        Assert.StartsWith("9:", GameObject.Find("alarmTimerBack").GetComponent<TextMesh>().text);
    }

    // ---- J22 ----
    [Fact]
    public void HoldingUpAtTheTargetFlysTheTrophyAndMakesTheExitDoorTheExit()
    {
        LevelRig rig = LevelRig.Load("France1");
        LevelRig.Move(rig.Target, 0, F);
        LevelRig.Frames(2);
        // Index 13 is the icon value for the target.
        Assert.Equal(13, rig.IconIndex);
        // Two seconds of holding, then release, is not enough, and the target stays active.
        LevelRig.Hold(KeyCode.UpArrow, 2f);
        Assert.False(rig.Target.isProgress);
        Assert.True(rig.Target.gameObject.activeSelf);

        EngineHost.KeyDown(KeyCode.UpArrow);
        // A longer uninterrupted hold of up to 4 seconds takes the target. The trophy flies, and
        // the exit door is tagged endLevel.
        Assert.True(EngineHost.RunUntil(() => !rig.Target.gameObject.activeSelf, 4));
        EngineHost.KeyUp(KeyCode.UpArrow);
        Assert.NotNull(GameObject.Find("FlyTrophy"));
        Assert.Equal("endLevel", rig.ExitDoor.tag);
        Assert.Equal("great", LastTopBarSound(rig));
        Assert.Equal(1f, GameObject.Find("exitTarget1").GetComponent<SpriteRenderer>().color.a);
        LevelRig.Seconds(3);
        Assert.Equal(1, Game.currentLevelTrophy);
    }

    [Fact]
    public void ACompletedLevelsTargetPaysThirtyPercentOfTheLootInstead()
    {
        // With this progress value set before France3 loads, the target gives no flying trophy and
        // pays 210, which is thirty percent of 700.
        Game.levels[2] = 2;
        LevelRig rig = LevelRig.Load("France3");
        LevelRig.Move(rig.Target, 0, F);
        EngineHost.KeyDown(KeyCode.UpArrow);
        Assert.True(EngineHost.RunUntil(() => !rig.Target.gameObject.activeSelf, 5));
        EngineHost.KeyUp(KeyCode.UpArrow);
        Assert.Null(GameObject.Find("FlyTrophy"));
        LevelRig.Seconds(2);
        Assert.Equal(210, Game.levelMoney);
    }

    // ---- J23 ----
    static LevelRig TakeTargetAndWalkOut(string scene)
    {
        // Stashes are placed far off at x 40 and 41 so none is near. The target is at Bob's x 0
        // and the exit is at x 1.5.
        LevelRig rig = new LevelRig(scene) { StashX = new[] { 40f, 41f }, StashesWithMoney = 2 };
        rig.Load();
        LevelRig.Move(rig.Target, 0, F);
        LevelRig.Move(rig.ExitDoor, 1.5f, F);
        // Presetting 120 in level money makes the level's payout easy to trace, for example 1000 +
        // 120 = 1120 in the next test.
        Game.levelMoney = 120;
        EngineHost.KeyDown(KeyCode.UpArrow);
        Assert.True(EngineHost.RunUntil(() => !rig.Target.gameObject.activeSelf, 5));
        EngineHost.KeyUp(KeyCode.UpArrow);
        LevelRig.Frames(1);
        EngineHost.KeyDown(KeyCode.RightArrow);
        // Walking right ends in bobYes at the exit, and the rig is returned in that state.
        Assert.True(EngineHost.RunUntil(() => rig.BobScript.currentAction == "bobYes", 2));
        EngineHost.KeyUp(KeyCode.RightArrow);
        return rig;
    }

    [Fact]
    public void TheExitAfterTheTargetCompletesTheLevelAndSavesIt()
    {
        Game.levels[1] = 1;
        Game.totalMoney = 1000;
        LevelRig rig = TakeTargetAndWalkOut("France1");
        // Bob is pinned to the exit door's x 1.5, and the detective is stopped.
        Assert.Equal(1.5f, rig.Bob.transform.position.x, 3);
        Assert.Equal("bobYesSound", LastTopBarSound(rig));
        Assert.Equal("stop", rig.Detective.currentAction);
        Assert.True(EngineHost.RunUntil(() => EngineHost.LastLoadedScene != "France1", 3));
        Assert.Equal("LevelCompleteAds", EngineHost.LastLoadedScene);
        Assert.Equal(1120, Game.totalMoney);
        Assert.Equal(2, Game.levels[0]);
        Assert.Contains(1, Game.trophiesInStorage);
        Assert.True(Game.levelsStars[0] >= 1);
        Assert.Equal(1, Game.lifetime_wins);
        // Wins are also written to PlayerPrefs, which is why they survive the Restart below along
        // with progress and total money.
        Assert.Equal(1, PlayerPrefs.GetInt("bob4_lifetime_wins", 0));

        Restart();
        Assert.Equal(2, Game.levels[0]);
        Assert.Equal(1120, Game.totalMoney);
        Assert.Equal(1, Game.lifetime_wins);
    }

    [Fact]
    public void FranceOneGoesToBobsRoomTheFirstTimeAndTheTutorialToTheMap()
    {
        // The first completion of France1 loads BobsRoom instead of the ads scene.
        TakeTargetAndWalkOut("France1");
        Assert.True(EngineHost.RunUntil(() => EngineHost.LastLoadedScene != "France1", 3));
        Assert.Equal("BobsRoom", EngineHost.LastLoadedScene);

        EngineHost.Reset();
        Restart();
        // The tutorial scene Level0 goes to LevelMap and leaves levels[0] and the current level
        // number at 1.
        TakeTargetAndWalkOut("Level0");
        Assert.True(EngineHost.RunUntil(() => EngineHost.LastLoadedScene != "Level0", 3));
        Assert.Equal("LevelMap", EngineHost.LastLoadedScene);
        Assert.Equal(1, Game.levels[0]);
        Assert.Equal(1, Game.currentLevelNumber);
    }

    // ---- J38 ----
    [Fact]
    public void TheLevelTimerCountsSeconds()
    {
        LevelRig rig = LevelRig.Load("France1");
        LevelRig.Seconds(3.1f);
        // At 3.1 seconds the timer reads 3. The units digit sprite shows digit3 and the tens digit
        // is hidden at alpha 0.
        Assert.Equal(3, rig.Timer.getSeconds());
        Assert.Equal("digit3", GameObject.Find("tdc1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0f, GameObject.Find("tdc2").GetComponent<SpriteRenderer>().color.a);
    }

    // ---- J41 ----
    [Fact]
    public void LevelSetUpPlacesTheMoneyAndPutsTheCostumeAndHatOnBob()
    {
        Game.currentBobGameCostume = 9;
        // Four stash spots with two requested as full: two hold 350 and two hold 0.
        LevelRig rig = new LevelRig("France3") { StashX = new[] { 30f, 31f, 32f, 33f }, StashesWithMoney = 2 };
        rig.Load();
        Assert.Equal(2, rig.Stashes.Count(s => Amount(s) == 350));
        Assert.Equal(2, rig.Stashes.Count(s => Amount(s) == 0));
        Assert.Equal(2, Game.hidden_stash);
        Assert.Equal(350, Game.moneyInStashes_onLevel);
        // The full stashes are named hm plus each number in the screen's tempMoneyNumbers.
        Assert.Equal(rig.Screens.tempMoneyNumbers.Select(n => "hm" + n).OrderBy(n => n), rig.Stashes.Where(s => Amount(s) > 0).Select(s => s.name).OrderBy(n => n));

        // Costume 9 sets skin9LupenMoreMoney and puts hat region bob_hat_front0009 on the hat
        // slot.
        Assert.True(Game.skin9LupenMoreMoney);
        Spine.Skeleton skeleton = rig.BobAnim.skeleton;
        Spine.Attachment hat = skeleton.Skin.GetAttachment(skeleton.FindSlotIndex("hat"), "hat_front");
        Assert.Equal("bob_hat_front0009", ((Spine.AtlasRegion)hat.RendererObject).name);
    }

    // ---- rules the jobs rest on ----

    [Fact]
    public void TheExtraStashTrophyAlsoWorksInTheTutorialReplay()
    {
        // Trophy slot value 2 adds a stash even in the tutorial. One requested stash becomes two,
        // both holding 300.
        Game.trophySlots[0] = 2;
        LevelRig rig = new LevelRig("Level0") { StashX = new[] { 40f, 41f }, StashesWithMoney = 1 };
        rig.Load();
        Assert.Equal(2, Game.hidden_stash);
        Assert.All(rig.Stashes, s => Assert.Equal(300, Amount(s)));
    }

    [Fact]
    public void TrophiesAddAStashRetireAFakeSpotAndSpeedBobUpOnTopOfHisCostume()
    {
        // Slot values 2, 5 and 1 together with costume 2: one extra stash, one spot retired as
        // fake, and a speed bonus on top of the costume's.
        Game.trophySlots[0] = 2;
        Game.trophySlots[1] = 5;
        Game.trophySlots[2] = 1;
        Game.currentBobGameCostume = 2;
        LevelRig rig = new LevelRig("France1") { StashX = new[] { 30f, 31f, 32f, 33f }, StashesWithMoney = 2 };
        rig.Load();
        // Two requested stashes plus the trophy stash gives 3. The retired spot is renamed fake,
        // untagged and empty.
        Assert.Equal(3, Game.hidden_stash);
        GameObject fake = rig.Stashes.Single(s => s.name == "fake");
        Assert.Equal("Untagged", fake.tag);
        Assert.Equal(0, Amount(fake));
        Assert.Equal(new[] { "hm1", "hm2", "hm3" }, rig.Stashes.Where(s => s != fake).Select(s => s.name).OrderBy(n => n));
        Assert.All(rig.Stashes.Where(s => s != fake), s => Assert.Equal(250, Amount(s)));

        LevelRig.Hold(KeyCode.RightArrow, 1f);
        // One second at 1.6 units per second with two 5 percent boosts is 1.6 × 1.05 × 1.05 ≈
        // 1.764, checked within ±0.05.
        Assert.InRange(rig.Bob.transform.position.x, 1.6f * 1.05f * 1.05f - 0.05f, 1.6f * 1.05f * 1.05f + 0.05f);
    }

    [Fact]
    public void MoneyCanBeTakenFromInsideAShadowAndThePirateCostumeTakesItOnContact()
    {
        LevelRig rig = new LevelRig("France1", 1) { StashX = new[] { 1f }, StashesWithMoney = 1 };
        // The stash and the shadow are both at Bob's x 1, so he hides on top of the money.
        rig.Extra = r => LevelRig.Shadow(1);
        rig.Load();
        LevelRig.Seconds(0.6f);
        Assert.Equal("bobInShadow", rig.BobScript.currentAction);
        // Up still takes the money from the hidden pose.
        LevelRig.Press(KeyCode.UpArrow);
        Assert.NotNull(GameObject.Find("FlyMoney(Clone)"));
        LevelRig.Seconds(2);
        Assert.Equal(500, Game.levelMoney);

        EngineHost.Reset();
        Restart();
        // Costume 11 takes the stash at x 1 just by walking into it, with no Up press.
        Game.currentBobGameCostume = 11;
        rig = new LevelRig("France1", 0) { StashX = new[] { 1f }, StashesWithMoney = 1 };
        rig.Load();
        LevelRig.Hold(KeyCode.RightArrow, 0.5f);
        Assert.Null(GameObject.Find("hm1"));
        LevelRig.Seconds(2);
        Assert.Equal(500, Game.levelMoney);
    }

    [Fact]
    public void TheExitDoorIsNoExitBeforeTheTarget()
    {
        LevelRig rig = LevelRig.Load("France1");
        // Before the target is taken the exit door is not an exit. Bob walks past x 1.5, stays
        // standing, and no new scene loads.
        LevelRig.Move(rig.ExitDoor, 1.5f, F);
        LevelRig.Hold(KeyCode.RightArrow, 1.2f);
        Assert.True(rig.Bob.transform.position.x > 1.5f);
        Assert.Equal("bobStay", rig.BobScript.currentAction);
        LevelRig.Seconds(3);
        Assert.Equal("France1", EngineHost.LastLoadedScene);
    }

    [Fact]
    public void AfterTheAlertTheEscapeStairTakesBobAwayAndJoinsTheDetectivesRoute()
    {
        LevelRig rig = LevelRig.Load("France1");
        LevelRig.Move(rig.Alert, 0, F);
        // Holding 2.2 seconds is past the roughly two seconds the alert needs, which makes the
        // escape stair the object near Bob for the next Up press.
        LevelRig.Hold(KeyCode.UpArrow, 2.2f);
        LevelRig.Press(KeyCode.UpArrow);
        LevelRig.Seconds(1);
        // The escape stair lands Bob at x 25, 0.7 below the floor above, the same offset ordinary
        // stairs use.
        Assert.Equal(25f, rig.Bob.transform.position.x, 3);
        Assert.Equal(F + 2 - 0.7f, rig.Bob.transform.position.y, 3);
        // The detective's route is replaced by the single alertStair checkpoint.
        Assert.Equal(new[] { "alertStair" }, rig.Detective.checkPoints);
    }
}
