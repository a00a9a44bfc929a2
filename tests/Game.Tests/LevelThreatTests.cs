/*
 * These tests load a level and add the threats to it inside a setup callback. They then drive the
 * game with held keys, presses and runs of simulated seconds or frames, and check each threat's
 * currentAction, name and tag and the game-over flag. Sensor, Enemy, Parts and Guard build an
 * enemy. Enemy makes a body with a trigger box, Parts fills each still-null public clip, transform
 * or renderer field by reflection, and Enemy then wires the sensor and any direction field. Level,
 * or LevelFlowTests.AlertLevel, must set rig before Bob is read. Each test that uses Gadget calls
 * it before the level loads.
 */
using System;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Issue 11: the threats of a level (J24-J35 of shared/maps/jobs_level.md) on the base rig plus the objects each
// threat's script looks up: its room sensor, the enemy and the sprites, marks and sounds it has as fields.
public class LevelThreatTests : GameTest
{
    /// <summary>
    /// Each enemy, sensor and trigger is placed at y = F, so it shares Bob's floor; the stair, lift
    /// and upper-room tests build their second floor as offsets from F.
    /// </summary>
    const float F = LevelRig.Floor;
    const EnemyScript.ComponentType Security = EnemyScript.ComponentType.Security;
    const EnemyScript.ComponentType GuardType = EnemyScript.ComponentType.Guard;

    /// <summary>
    /// Set by Level or by LevelFlowTests.AlertLevel. Until then it is null, and reading Bob throws
    /// a NullReferenceException.
    /// </summary>
    LevelRig rig;
    BobScript Bob { get { return rig.BobScript; } }
    /// <summary>
    /// The game-over flag is the one result these tests read for "the alarm went off" or "Bob was
    /// caught".
    /// </summary>
    static bool Over { get { return Game.gameover; } }

    void Level(Action<LevelRig> extra, string scene = "France1")
    {
        // The extra callback runs as part of loading, so the threats it creates are in place
        // before the first simulated frame. Scene defaults to "France1"; the Japan robot tests
        // pass "Japan1" and the trophy test passes "Russia2".
        rig = LevelRig.Load(scene, 0, F, extra);
    }

    // A room sensor: the trigger box whose flags the enemies of the room read.
    static EnemiesSensorScript Sensor(float x, float w, string name = "Sensor1")
    {
        // The box is w wide and 1.5 high, the same size the detective tests give the detective's
        // sensor. Two sensors in one level need different names, which is why the later ones pass
        // "Sensor2".
        return LevelRig.Trigger(name, "Sensors", x, F, w, 1.5f).AddComponent<EnemiesSensorScript>();
    }

    // An enemy on Bob's floor: a body with a trigger box, a skeleton, and a child for each mark, sprite and
    // sound the script has as a public field.
    static T Enemy<T>(string name, string tag, float x, EnemiesSensorScript sensor, string direction = "left") where T : MonoBehaviour
    {
        // The body carries a skeleton, a mesh renderer and an audio source next to its
        // Rigidbody2D, so the script finds them with GetComponent on its own object.
        GameObject go = LevelRig.Obj(name, x, F, typeof(Rigidbody2D), typeof(SkeletonAnimation), typeof(MeshRenderer), typeof(AudioSource));
        go.tag = tag;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        // A 0.4 by 1 trigger box is what Bob touches to kick. Turret later turns it solid.
        box.size = new Vector2(0.4f, 1f);
        box.isTrigger = true;
        // Parts fills the fields right after AddComponent, before the script's Start runs on the
        // next frame, so Start already sees every part.
        T script = Parts(go.AddComponent<T>());
        // GetField returns null when T has no public field named "sensor", and SetValue would then
        // throw. Every script built here must therefore declare one.
        typeof(T).GetField("sensor").SetValue(script, sensor);
        FieldInfo dir = typeof(T).GetField("direction");
        // Direction is optional, so scripts without that field are built the same way and the
        // argument is dropped.
        if (dir != null) dir.SetValue(script, direction);
        return script;
    }

    // A child for each mark, sprite and transform the script has as a public field, and a clip for each sound.
    static T Parts<T>(T script) where T : MonoBehaviour
    {
        // Only public instance fields are visited. Private ones, and fields of any type not listed
        // below, stay as the script left them.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(script) != null) continue;
            // Each sound field gets a clip named after the field. The named child objects and
            // clips make each part distinct.
            if (f.FieldType == typeof(AudioClip)) f.SetValue(script, LevelRig.Clip(f.Name));
            // A Transform field gets an empty child at offset (0, 0), named after the field.
            if (f.FieldType == typeof(Transform)) f.SetValue(script, LevelRig.Child(script.gameObject, f.Name, 0, 0).transform);
            if (f.FieldType == typeof(MeshRenderer) || f.FieldType == typeof(SpriteRenderer) || f.FieldType == typeof(SkeletonAnimation))
            {
                // The child is created with the field's own component type, and the field points
                // at that component on the child, not on the enemy's body.
                f.SetValue(script, LevelRig.Child(script.gameObject, f.Name, 0, 0, f.FieldType).GetComponent(f.FieldType));
            }
        }
        return script;
    }

    /// <summary>
    /// The skin name goes on the skeleton before its first frame. The night vision test passes
    /// "skin4" and shows that this guard alone sees Bob in a shadow.
    /// </summary>
    static EnemyScript Guard(string name, EnemyScript.ComponentType type, float x, EnemiesSensorScript sensor, string direction, string skin = "default")
    {
        EnemyScript g = Enemy<EnemyScript>(name, "Enemies", x, sensor, direction);
        g.GetComponent<SkeletonAnimation>().initialSkinName = skin;
        g.enemyType = type;
        // Patrol ends of -4 and 4 keep a guard walking the whole test unless a test narrows them,
        // as the patrol and shocker tests do.
        g.leftEnd = -4;
        g.rightEnd = 4;
        return g;
    }

    // Puts a gadget in slot 1; France takes gadgets out of the slots until their unlock levels are completed.
    static void Gadget(int id)
    {
        // All three level entries get the same value, 2, so the slot is not emptied when France
        // loads.
        Game.levels[3] = Game.levels[6] = Game.levels[10] = 2;
        // Index 0 is the slot fired with Alpha1. Tests that spend the gadget check afterwards that
        // this entry is 0.
        Game.gadgetSlots[0] = id;
    }

    // Holds a walk key until the condition holds (at most 4 s), then lets go.
    static void WalkUntil(KeyCode key, Func<bool> condition)
    {
        EngineHost.KeyDown(key);
        // RunUntil gives up after 4 simulated seconds, and the assertion then fails the test
        // instead of letting it walk on forever.
        Assert.True(EngineHost.RunUntil(condition, 4));
        EngineHost.KeyUp(key);
        // One more step after the release, so the next helper starts from a frame where the key is
        // already up.
        EngineHost.Step();
    }

    // ---- J24 guard ----

    [Fact]
    public void GuardOnPatrolSeesBobAheadWarnsAndThenRaisesTheAlarm()
    {
        // The guard starts at 2.5 facing left, so after 2.1 s his walk has carried him below 2.5
        // while Bob stays on his left.
        EnemyScript guard = null;
        Level(r => guard = Guard("Security1", Security, 2.5f, Sensor(2.5f, 4), "left"));
        LevelRig.Seconds(2.1f);
        Assert.Equal("walk", guard.currentAction);
        Assert.True(guard.transform.position.x < 2.5f);

        // Walking right for 0.3 s brings Bob into the guard's view. He warns first, and the game
        // is not over yet.
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        Assert.Equal("warning", guard.currentAction);
        Assert.False(Over);

        // 1.6 s is longer than the 1.5 s warning, so the bar fills. Alert sets the game over and
        // puts Bob in bobFear.
        LevelRig.Seconds(1.6f);
        Assert.Equal("alert", guard.currentAction);
        Assert.True(Over);
        Assert.Equal("bobFear", Bob.currentAction);
    }

    [Fact]
    public void GuardPatrolsBetweenHisEnds()
    {
        EnemyScript guard = null;
        // The ends are narrowed to 1.5..3 after Guard set them to -4..4. He starts at 2 heading
        // right.
        Level(r => { guard = Guard("Security1", Security, 2, Sensor(2.5f, 4), "right"); guard.leftEnd = 1.5f; guard.rightEnd = 3; });
        LevelRig.Seconds(4);
        Assert.Equal("stay", guard.currentAction);
        // The precision argument 1 compares to one decimal place, so he stands within about 0.05
        // of his right end.
        Assert.Equal(3, guard.transform.position.x, 1);
        LevelRig.Seconds(2);
        // After the pause at 3 he turns, and see shows the new side, left.
        Assert.Equal("walk", guard.currentAction);
        Assert.Equal("left", guard.see);
        LevelRig.Seconds(3);
        Assert.Equal("stay", guard.currentAction);
        // Walking 1.5 units back takes him less than the 3 s given, so he stands again at the left
        // end.
        Assert.Equal(1.5f, guard.transform.position.x, 1);
    }

    [Fact]
    public void GuardTypeFacingBobAtCloseRangeRaisesTheAlarmWithoutAWarning()
    {
        EnemiesSensorScript sensor = null;
        // Bob is put in a shadow at x 0 first. The guard is added only after 0.6 s, once Bob is
        // hidden.
        Level(r => { LevelRig.Shadow(0); sensor = Sensor(1.5f, 5); });
        LevelRig.Seconds(0.6f);
        // A guard of the Guard type, at 1.2 facing left, walks toward Bob.
        EnemyScript guard = Guard("Guard1", GuardType, 1.2f, sensor, "left");
        LevelRig.Seconds(3);
        Assert.Equal("walk", guard.currentAction);
        // After 3 s he stands close to Bob, in 0.3..0.7, and still has not seen him in the shadow.
        Assert.InRange(guard.transform.position.x, 0.3f, 0.7f);
        Assert.False(Over);

        // One 0.1 s step out of the shadow right in front of him is enough: the next check finds
        // alert and game over, with no warning state in between.
        LevelRig.Hold(KeyCode.RightArrow, 0.1f);
        Assert.Equal("alert", guard.currentAction);
        Assert.True(Over);
    }

    [Fact]
    public void SecurityGuardKickedFromBehindBecomesABody()
    {
        EnemyScript guard = null;
        EnemiesSensorScript sensor = null;
        // The guard starts at 1.2 facing right and walks away from Bob. The kick lands on his
        // back.
        Level(r => guard = Guard("Security1", Security, 1.2f, sensor = Sensor(2.5f, 4), "right"));
        LevelRig.Seconds(2.05f);
        // Bob walks right until the kick starts. WalkUntil fails the test if it has not started
        // within 4 s.
        WalkUntil(KeyCode.RightArrow, () => Bob.currentAction == "bobKick");
        LevelRig.Seconds(1.2f);

        // A kicked guard is renamed Body and untagged. The room sensor still reports an enemy
        // here, and no alarm is raised.
        Assert.Equal("kicked", guard.currentAction);
        Assert.Equal("Body", guard.name);
        Assert.Equal("Untagged", guard.tag);
        Assert.True(sensor.enemyHere);
        Assert.False(Over);
        Assert.Equal("bobStay", Bob.currentAction);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GuardTypeIsKnockedOutOnlyWithTheStunGun(bool stunGun)
    {
        // Gadget 4 is the stun gun in this test. Without it slot 0 is left as the level set it.
        if (stunGun) Gadget(4);
        EnemyScript guard = null;
        Level(r => guard = Guard("Guard1", GuardType, 1.2f, Sensor(2.5f, 4), "right"));
        LevelRig.Seconds(2.05f);
        // Bob walks up until he is less than 0.4 behind the guard. That is close enough to touch,
        // but a Guard-type guard only drops with the stun gun.
        WalkUntil(KeyCode.RightArrow, () => guard.transform.position.x - Bob.transform.position.x < 0.4f);
        LevelRig.Seconds(1.5f);

        Assert.False(Over);
        // Without the gun the guard keeps walking and keeps his name. With it he is knocked out
        // and renamed Body.
        Assert.Equal(stunGun ? "kicked" : "walk", guard.currentAction);
        Assert.Equal(stunGun ? "Body" : "Guard1", guard.name);
        // In both cases slot 0 ends at 0. With the gun, using it empties the slot.
        Assert.Equal(0, Game.gadgetSlots[0]);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GuardThatLosesSightCalmsDownAndResumesFromTheBarWhenHeSeesBobAgain(bool trophy12)
    {
        EnemyScript guard = null;
        // For the trophy case the trophy is placed in slot 0 inside the callback, and the Russia2
        // scene is loaded instead of France1.
        Level(r => { if (trophy12) Game.trophySlots[0] = 12; guard = Guard("Security1", Security, 3, Sensor(2.5f, 4), "left"); }, trophy12 ? "Russia2" : "France1");
        // 0.3 s right starts the warning, and 0.7 s more lets the bar rise.
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        Assert.Equal("warning", guard.currentAction);
        LevelRig.Seconds(0.7f);
        // 0.4 s left takes Bob out of view, and the guard starts to calm down.
        LevelRig.Hold(KeyCode.LeftArrow, 0.4f);
        Assert.Equal("backFromYellow", guard.currentAction);
        // After only 0.3 s of calming down the bar is still high when Bob comes back.
        LevelRig.Seconds(0.3f);

        // Back in sight with the bar still high: the alarm comes sooner than a fresh 1.5 s warning.
        LevelRig.Hold(KeyCode.RightArrow, 0.4f);
        Assert.Equal("warning", guard.currentAction);
        LevelRig.Seconds(1.2f);
        // Russia's trophy 12 stretches the resumed warning as it does a fresh one.
        Assert.Equal(!trophy12, Over);
        // 0.3 s later the alarm has gone off in both cases, so with the trophy the resumed warning
        // ran between 1.2 and 1.5 s.
        LevelRig.Seconds(0.3f);
        Assert.True(Over);
        Assert.Equal("alert", guard.currentAction);
    }

    [Fact]
    public void GuardLeftAloneGoesBackToHisPatrol()
    {
        EnemyScript guard = null;
        Level(r => guard = Guard("Security1", Security, 3, Sensor(2.5f, 4), "left"));
        // Bob starts a warning, then leaves the guard's view.
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        LevelRig.Hold(KeyCode.LeftArrow, 0.4f);
        // 2 s after losing sight the guard stands. 2 s later he walks his patrol again, and the
        // game is never over.
        LevelRig.Seconds(2);
        Assert.Equal("stay", guard.currentAction);
        LevelRig.Seconds(2);
        Assert.Equal("walk", guard.currentAction);
        Assert.False(Over);
    }

    // EnemyScript.checkForBob: a disguised Bob is seen by a Guard only at close range (0.5 x 0.6).
    [Fact]
    public void DisguisedBobRightBehindAStandingGuardIsCaught()
    {
        // The guard at 0.3 faces left, and his room's sensor is centred at 0, so Bob is within the
        // close range given in the comment above.
        EnemyScript guard = null;
        Level(r => guard = Guard("Guard1", GuardType, 0.3f, Sensor(0, 3), "left"));
        // The disguise is switched on after loading. A guard of the Security type would ignore it
        // at this range, but a Guard-type guard does not.
        Game.bobSecurity = true;
        LevelRig.Seconds(1);
        Assert.True(Over);
        Assert.Equal("alert", guard.currentAction);
    }

    // EnemiesSensorScript picks the shocker's target among the guards walking in the room, once per shot.
    [Fact]
    public void EachShockerShotInTheSameRoomKnocksOutTheNearestWalkingGuard()
    {
        Gadget(6);
        // Slots 0 and 1 both hold gadget 6, so Alpha1 and Alpha2 each fire one shot.
        Game.gadgetSlots[1] = 6;
        EnemyScript near = null, far = null;
        Level(r =>
        {
            EnemiesSensorScript room = Sensor(2.5f, 4);
            // Both guards walk away to the right, and near starts 0.8 closer to Bob.
            near = Guard("Security1", Security, 1.8f, room, "right");
            far = Guard("Security2", Security, 2.6f, room, "right");
            // Right ends of 10 keep both walking through the whole test, so both stay valid
            // targets.
            near.rightEnd = far.rightEnd = 10;
        });
        LevelRig.Seconds(2.05f);
        LevelRig.Hold(KeyCode.RightArrow, 0.5f);
        // The first shot takes only the nearer guard. The farther one is still walking 1.4 s
        // later.
        LevelRig.Press(KeyCode.Alpha1);
        LevelRig.Seconds(1.4f);
        Assert.Equal("Body", near.name);
        Assert.Equal("walk", far.currentAction);

        // The second shot, from slot 1, then takes the guard that is left.
        LevelRig.Press(KeyCode.Alpha2);
        LevelRig.Seconds(1.4f);
        Assert.Equal("Body", far.name);
        Assert.False(Over);
    }

    // ---- J25 night vision ----

    [Fact]
    public void OnlyTheNightVisionGuardSeesBobHiddenInAShadow()
    {
        EnemiesSensorScript sensor = null;
        // Bob is placed in the shadow at x 0, and one room sensor 5 wide covers both guards.
        Level(r => { LevelRig.Shadow(0); sensor = Sensor(2, 5); });
        LevelRig.Seconds(0.6f);
        Assert.True(Bob.bobInShadow);
        EnemyScript plain = Guard("Security1", Security, 2, sensor, "left");
        // Both guards face left toward Bob. Only the one with skin4 sees him.
        EnemyScript night = Guard("Security2", Security, 3, sensor, "left", "skin4");
        LevelRig.Seconds(1.7f);

        // 1.7 s later the plain guard is still standing while the night vision guard has raised
        // the alarm.
        Assert.Equal("stay", plain.currentAction);
        Assert.Equal("alert", night.currentAction);
        Assert.True(Over);
    }

    // ---- J26 Ambal ----

    [Fact]
    public void AmbalGuardKnockedOutGetsUpAndPatrolsAgain()
    {
        AmbalScript ambal = null;
        Level(r =>
        {
            // An Ambal uses Enemy like a guard, but with its own script and enum. Its sensor is
            // centred at 3.2.
            ambal = Enemy<AmbalScript>("Ambal1", "Enemies", 1.2f, Sensor(3.2f, 4), "right");
            ambal.enemyType = AmbalScript.ComponentType.Guard;
            ambal.leftEnd = -4;
            ambal.rightEnd = 4;
        });
        LevelRig.Seconds(2.05f);
        WalkUntil(KeyCode.RightArrow, () => Bob.currentAction == "bobKick");
        // Bob walks away for 1 s after the kick. The Ambal is getting up (backFromYellow) and is
        // untagged while down.
        LevelRig.Hold(KeyCode.LeftArrow, 1);
        Assert.Equal("backFromYellow", ambal.currentAction);
        Assert.Equal("Untagged", ambal.tag);

        LevelRig.Seconds(1.5f);
        Assert.Equal("stay", ambal.currentAction);
        // Unlike a kicked guard, an Ambal keeps its name through the knockout.
        Assert.Equal("Ambal1", ambal.name);
        LevelRig.Seconds(2);
        Assert.Equal("walk", ambal.currentAction);
        Assert.False(Over);
        // Back on his feet he is a guard again: Bob's touch can knock him down once more.
        Assert.Equal("Enemies", ambal.tag);
    }

    [Fact]
    public void AmbalKnockedOutAfterTheAlertStandsAgainWhenTheLevelIsRewound()
    {
        AmbalScript ambal = null;
        // AlertLevel loads the level with the alert already raised. Here that is Russia7, with a
        // Security-type Ambal.
        rig = LevelFlowTests.AlertLevel(r =>
        {
            ambal = Enemy<AmbalScript>("Ambal2", "Enemies", 1.2f, Sensor(3.2f, 4), "right");
            ambal.enemyType = AmbalScript.ComponentType.Security;
            ambal.leftEnd = -4;
            ambal.rightEnd = 4;
        }, "Russia7");
        LevelFlowTests.OpenAlertDoor();
        // Bob walks into the Ambal until it is knocked out, renamed Body and untagged.
        WalkUntil(KeyCode.RightArrow, () => ambal.name == "Body");
        Assert.Equal("Untagged", ambal.tag);

        // The state is captured before tapping rewindStart. The rewind must end within 2 s.
        LevelFlowTests.Capture();
        EngineHost.TapObject("rewindStart");
        Assert.True(EngineHost.RunUntil(() => !Bob.rewind, 2));
        // After the rewind the Ambal has his name and tag back, stands, and time runs at 1 again.
        Assert.Equal("Ambal2", ambal.name);
        Assert.Equal("Enemies", ambal.tag);
        Assert.Equal("stay", ambal.currentAction);
        Assert.Equal(1, Time.timeScale);
        // Bob is back on the floor, to 3 decimal places.
        Assert.Equal(F, rig.Bob.transform.position.y, 3);
    }

    // Rewind runs time at 1.1: a knockout under way still ends, and a guard already standing keeps his way.
    [Fact]
    public void WhileTimeRunsFastAFallingAmbalStillGoesDownAndAStandingOneKeepsHisWay()
    {
        AmbalScript falling = null, standing = null;
        Level(r =>
        {
            falling = Enemy<AmbalScript>("Ambal1", "Enemies", 1.2f, Sensor(3.2f, 4), "right");
            // The second Ambal stands at -3 in its own 1-wide room, away from the kick. A second
            // sensor needs a second name.
            standing = Enemy<AmbalScript>("Ambal2", "Enemies", -3, Sensor(-3, 1, "Sensor2"), "left");
            foreach (AmbalScript a in new[] { falling, standing }) { a.enemyType = AmbalScript.ComponentType.Security; a.leftEnd = -4; a.rightEnd = 4; }
        });
        LevelRig.Seconds(2.05f);
        WalkUntil(KeyCode.RightArrow, () => falling.name == "Body");
        // Right after the knockout the falling Ambal is still in its kicking animation.
        Assert.Equal("kicking", falling.currentAction);

        Time.timeScale = 1.1f;
        // One frame at 1.1 first, then the direction is read. Across the next frame it must not
        // change.
        LevelRig.Frames(1);
        string way = standing.direction;
        LevelRig.Frames(1);
        Assert.Equal(way, standing.direction);
        LevelRig.Seconds(1);
        // At the faster time scale the knockout still finishes: the Ambal is kicked a second
        // later.
        Assert.Equal("kicked", falling.currentAction);
    }

    // ---- J27 mummy ----

    static MummyScript Mummy(float x, EnemiesSensorScript sensor, string direction)
    {
        // The mummy is an Enemies-tagged body with patrol ends -4..4.
        MummyScript m = Enemy<MummyScript>("Mummy1", "Enemies", x, sensor, direction);
        m.leftEnd = -4;
        m.rightEnd = 4;
        return m;
    }

    [Fact]
    public void MummyThatSeesBobWarnsThenRunsAtHimAndCatchesHim()
    {
        MummyScript mummy = null;
        // The mummy at 3.5 faces left, toward Bob.
        Level(r => mummy = Mummy(3.5f, Sensor(2.5f, 4), "left"));
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        Assert.Equal("warning", mummy.currentAction);
        // After the warning it runs instead of raising the alarm, so the game is not over yet.
        LevelRig.Seconds(1.6f);
        Assert.Equal("run", mummy.currentAction);
        Assert.False(Over);

        // The game ends only when the running mummy reaches Bob, within 4 s, attacking from less
        // than 0.7 away.
        Assert.True(EngineHost.RunUntil(() => Over, 4));
        Assert.Equal("attack", mummy.currentAction);
        Assert.True(mummy.transform.position.x - Bob.transform.position.x < 0.7f);
    }

    // A mummy walking away from Bob, kicked from behind.
    MummyScript KickAMummyFromBehind()
    {
        MummyScript mummy = null;
        // The helper loads its own level, so a test that calls it must not call Level again.
        Level(r => mummy = Mummy(1.2f, Sensor(2.5f, 4), "right"));
        LevelRig.Seconds(2.05f);
        // Bob walks right until the mummy is kicked. The mummy starts at 1.2 walking away from
        // him.
        WalkUntil(KeyCode.RightArrow, () => mummy.currentAction == "kicked");
        return mummy;
    }

    [Fact]
    public void MummyKickedFromBehindStaysDownForAWhileThenGetsUp()
    {
        MummyScript mummy = KickAMummyFromBehind();
        // 1.5 s into the knockout it is still down and untagged.
        LevelRig.Hold(KeyCode.LeftArrow, 1.5f);
        Assert.Equal("kicked", mummy.currentAction);
        Assert.Equal("Untagged", mummy.tag);

        // After 1.2 s more it is getting up (backFromKick) and tagged as an enemy again. 2 s later
        // it stands.
        LevelRig.Seconds(1.2f);
        Assert.Equal("backFromKick", mummy.currentAction);
        Assert.Equal("Enemies", mummy.tag);
        LevelRig.Seconds(2);
        Assert.Equal("stay", mummy.currentAction);
        Assert.False(Over);
    }

    [Fact]
    public void MummyLyingKickedWhileTimeRunsFastStillGetsUpAsAnEnemy()
    {
        MummyScript mummy = KickAMummyFromBehind();
        Time.timeScale = 1.1f;
        // At time scale 1.1, 3 s is past the knockout and the getting up, and the tag must be
        // restored at that speed too.
        LevelRig.Seconds(3);
        Assert.Equal("Enemies", mummy.tag);
    }

    // ---- J28 scientist ----

    static ScientistScript Scientist(float x, EnemiesSensorScript sensor, string direction)
    {
        // The scientist carries the Robot tag. He runs to redButtonPoint 4, and busyPoint 10 is
        // set but never reached in these tests.
        ScientistScript s = Enemy<ScientistScript>("Scientist1", "Robot", x, sensor, direction);
        s.leftEnd = -4;
        s.rightEnd = 4;
        s.busyPoint = 10;
        s.redButtonPoint = 4;
        return s;
    }

    [Fact]
    public void ScientistThatSeesBobRunsToTheRedButtonAndRaisesTheAlarm()
    {
        ScientistScript scientist = null;
        Level(r => scientist = Scientist(3, Sensor(2.5f, 4), "left"));
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        Assert.Equal("warning", scientist.currentAction);
        LevelRig.Seconds(1.5f);
        Assert.Equal("run", scientist.currentAction);
        Assert.False(Over);

        // The alarm goes off only once he works the red button, within 0.05 of x 4.
        Assert.True(EngineHost.RunUntil(() => Over, 3));
        Assert.Equal("redButtonWork", scientist.currentAction);
        Assert.True(Mathf.Abs(scientist.transform.position.x - 4) < 0.05f);
    }

    [Fact]
    public void ScientistKickedFromBehindIsOutAndHandsOverHisKeyCard()
    {
        ScientistScript scientist = null;
        // The key card name is set after Parts has run, and the card is dropped when he is kicked.
        Level(r => { scientist = Scientist(1.2f, Sensor(2.5f, 4), "right"); scientist.keycard = "bluecard"; });
        LevelRig.Seconds(2.05f);
        WalkUntil(KeyCode.RightArrow, () => Bob.currentAction == "bobKick");
        LevelRig.Seconds(1);

        Assert.Equal("kicked", scientist.currentAction);
        Assert.Equal("Body", scientist.name);
        // The field is cleared to an empty string, and an object named after the card is in the
        // scene.
        Assert.Equal("", scientist.keycard);
        Assert.NotNull(GameObject.Find("bluecard"));
        Assert.False(Over);
    }

    // Shocked before the alert, he falls with his collider toward the side he faces and is still down after the
    // rewind (which runs time at 1.1 and does not revive what fell before the alert).
    [Fact]
    public void ScientistShockedBeforeTheAlertFallsOnHisSideAndStaysDownThroughTheRewind()
    {
        Gadget(6);
        ScientistScript scientist = null;
        // This scientist starts on an alert level, at 1.8 walking right, with a right end of 10 so
        // he walks on until shot.
        rig = LevelFlowTests.AlertLevel(r => { scientist = Scientist(1.8f, Sensor(2.5f, 4), "right"); scientist.rightEnd = 10; });
        LevelRig.Seconds(2.05f);
        LevelRig.Hold(KeyCode.RightArrow, 0.5f);
        // The shocker is fired from slot 0 after Bob has closed in for 0.5 s.
        LevelRig.Press(KeyCode.Alpha1);
        LevelRig.Seconds(1.4f);
        Assert.Equal("kicked_after_shock", scientist.currentAction);
        // Facing right, his collider offset moves to (0.3, 0.5), toward the side he falls to.
        Assert.Equal(new Vector2(0.3f, 0.5f), scientist.GetComponent<BoxCollider2D>().offset);

        // Bob walks back to below x 0.1, the spot from which OpenAlertDoor is used here.
        WalkUntil(KeyCode.LeftArrow, () => Bob.transform.position.x < 0.1f);
        LevelFlowTests.OpenAlertDoor();
        LevelFlowTests.Capture();
        EngineHost.TapObject("rewindStart");
        Assert.True(EngineHost.RunUntil(() => !Bob.rewind, 2));
        // 2.5 s after the rewind he is still down and still named Body.
        LevelRig.Seconds(2.5f);
        Assert.Equal("kicked_after_shock", scientist.currentAction);
        Assert.Equal("Body", scientist.name);
    }

    // ---- J29 patrol robot, J30 Japan robot ----

    [Fact]
    public void PatrolRobotWarnsWithoutAnAlarmAndAKickTurnsItOff()
    {
        RobotScript robot = null;
        // The patrol robot gets no direction argument, so its direction field, if it has one, gets
        // Enemy's default "left".
        Level(r => { robot = Enemy<RobotScript>("Robot1", "Robot", 3, Sensor(2.5f, 4)); robot.leftEnd = -4; robot.rightEnd = 4; });
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        // After 0.3 s of walking and 1.8 s more the robot is still warning, so its warning is
        // longer than the guard's.
        LevelRig.Seconds(1.8f);
        Assert.Equal("warning", robot.currentAction);
        LevelRig.Seconds(1.4f);
        // palert lasts at least 2 s and never ends the game.
        Assert.Equal("palert", robot.currentAction);
        LevelRig.Seconds(2);
        Assert.Equal("palert", robot.currentAction);
        Assert.False(Over);

        // A kick turns the robot off and untags it, still without an alarm.
        WalkUntil(KeyCode.RightArrow, () => Bob.currentAction == "bobKick");
        LevelRig.Seconds(0.8f);
        Assert.Equal("off", robot.currentAction);
        Assert.Equal("Untagged", robot.tag);
        Assert.False(Over);
    }

    static JRobotScript JRobot(float x, EnemiesSensorScript sensor)
    {
        // Japan robots carry their own JRobot tag and face left by Enemy's default.
        JRobotScript j = Enemy<JRobotScript>("JRobot1", "JRobot", x, sensor);
        j.leftEnd = -4;
        j.rightEnd = 4;
        return j;
    }

    [Fact]
    public void JapanRobotThatSeesBobRunsAtHimAndCatchesHim()
    {
        JRobotScript robot = null;
        Level(r => robot = JRobot(3.5f, Sensor(2.5f, 4)), "Japan1");
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        // A 0.7 s warning is enough for a Japan robot to start running.
        Assert.Equal("warning", robot.currentAction);
        LevelRig.Seconds(0.7f);
        Assert.Equal("run", robot.currentAction);
        Assert.False(Over);

        // As with the mummy, the game ends only once it reaches Bob, less than 0.7 away.
        Assert.True(EngineHost.RunUntil(() => Over, 4));
        Assert.True(robot.transform.position.x - Bob.transform.position.x < 0.7f);
    }

    // Out of sight mid-warning it falls back to yellow instead of standing at once; a new sighting gets the full
    // 0.6 s warning again.
    [Fact]
    public void JapanRobotThatLosesBobMidWarningBacksOffAndASecondSightingGetsTheFullWarning()
    {
        JRobotScript robot = null;
        Level(r => robot = JRobot(3.5f, Sensor(2.5f, 4)), "Japan1");
        // PlaceBob moves Bob straight into and out of view. Three frames let the robot react to
        // each move.
        rig.PlaceBob(1.5f, F);
        LevelRig.Frames(3);
        Assert.Equal("warning", robot.currentAction);
        LevelRig.Seconds(0.2f);
        rig.PlaceBob(-2, F);
        LevelRig.Frames(3);
        Assert.Equal("backFromYellow", robot.currentAction);

        LevelRig.Seconds(0.3f);
        rig.PlaceBob(1.5f, F);
        LevelRig.Frames(3);
        Assert.Equal("warning", robot.currentAction);
        // 0.45 s into the second sighting it still warns, and by 0.65 s it runs, so the full 0.6 s
        // warning was given again.
        LevelRig.Seconds(0.45f);
        Assert.Equal("warning", robot.currentAction);
        LevelRig.Seconds(0.2f);
        Assert.Equal("run", robot.currentAction);
    }

    [Fact]
    public void OnlyItsYellowButtonSwitchesTheJapanRobotOff()
    {
        JRobotScript robot = null;
        Level(r =>
        {
            robot = JRobot(3.5f, Sensor(3.2f, 2));
            // The button trigger sits at x 0 on Bob's floor and is linked to this robot's object.
            LevelRig.Trigger("yellow_button", "yellow_buttons", 0, F).AddComponent<YellowButtonScript>().linked_robot = robot.gameObject;
        }, "Japan1");
        LevelRig.Frames(3);
        // Up is held for three frames while Bob stands at the button.
        EngineHost.KeyDown(KeyCode.UpArrow);
        LevelRig.Frames(3);
        EngineHost.KeyUp(KeyCode.UpArrow);
        LevelRig.Seconds(0.5f);
        // Half a second later the robot is off and renamed Body.
        Assert.Equal("off", robot.currentAction);
        Assert.Equal("Body", robot.name);

        // Switched off, it no longer notices Bob walking up to it (and Bob's touch never was a kick).
        WalkUntil(KeyCode.RightArrow, () => robot.transform.position.x - Bob.transform.position.x < 0.4f);
        // 1 s after Bob walks up to within 0.4 of it, it is still off and there is no alarm.
        LevelRig.Seconds(1);
        Assert.Equal("off", robot.currentAction);
        Assert.False(Over);
    }

    // ---- J31 turret ----

    static TurretScript Turret(float x, EnemiesSensorScript sensor, string see)
    {
        TurretScript t = Enemy<TurretScript>("Turret1", "Turret", x, sensor);
        // A turret's box is solid instead of a trigger until it is knocked out.
        t.GetComponent<BoxCollider2D>().isTrigger = false;
        // see sets the side it watches. The tests place Bob on that side to be seen and on the
        // other side to bump it.
        t.see = see;
        return t;
    }

    [Fact]
    public void TurretSeesBobOnItsSideAndFires()
    {
        TurretScript turret = null;
        Level(r => turret = Turret(3, Sensor(2.5f, 4), "left"));
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        Assert.Equal("warning", turret.currentAction);
        Assert.False(Over);
        // 1.6 s after being seen, the turret fires and the game ends.
        LevelRig.Seconds(1.6f);
        Assert.Equal("alert", turret.currentAction);
        Assert.True(Over);
    }

    // TurretScript.backToWarning: seen again while its bar is sinking, the turret fires when the bar is full again,
    // not when the retreat timer happens to run out.
    [Fact]
    public void TurretThatSeesBobAgainAfterALongAbsenceResumesFromItsSunkenBar()
    {
        TurretScript turret = null;
        Level(r => turret = Turret(3, Sensor(2.5f, 4), "left"));
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        LevelRig.Seconds(0.3f);
        LevelRig.Hold(KeyCode.LeftArrow, 0.4f);
        // Out of view, the turret goes to back_from_warning and its bar sinks for 1.2 s.
        Assert.Equal("back_from_warning", turret.currentAction);
        LevelRig.Seconds(1.2f);

        LevelRig.Hold(KeyCode.RightArrow, 0.4f);
        Assert.Equal("warning", turret.currentAction);
        // 0.4 s into the new warning there is no alarm yet. 1 s more fills the bar.
        LevelRig.Seconds(0.4f);
        Assert.False(Over);
        LevelRig.Seconds(1);
        Assert.True(Over);
    }

    [Fact]
    public void TurretBumpedFromBehindIsKnockedOut()
    {
        TurretScript turret = null;
        // The turret at -1.5 watches left. Bob walks in from its right, behind it.
        Level(r => turret = Turret(-1.5f, Sensor(-1.5f, 4), "left"));
        LevelRig.Seconds(0.5f);
        // Half a second after loading the turret is armed.
        Assert.Equal("armed", turret.currentAction);
        WalkUntil(KeyCode.LeftArrow, () => Bob.currentAction == "bobKick");
        LevelRig.Seconds(1);

        Assert.Equal("kicked", turret.currentAction);
        Assert.Equal("Body", turret.name);
        // Knocked out, its box is a trigger again, and it is renamed Body.
        Assert.True(turret.GetComponent<BoxCollider2D>().isTrigger);
        Assert.False(Over);
    }

    // ---- J32 security camera ----

    // A camera above the floor at x, looking at the floor from viewFrom to viewTo.
    static CameraScript Cam(float x, float viewFrom, float viewTo, float stopTime)
    {
        // The camera body sits 1.2 above the floor at x, with a sprite and a sound source.
        GameObject go = LevelRig.Obj("camera1", x, F + 1.2f, typeof(SpriteRenderer), typeof(AudioSource));
        BoxCollider2D view = go.AddComponent<BoxCollider2D>();
        view.isTrigger = true;
        // The view box is viewTo - viewFrom wide, centred between them and moved 1.2 down onto the
        // floor. Cam(1, 1, 3, ...) gives size 2 and offset (2 - 1, -1.2) = (1, -1.2), so the box
        // covers floor x 1..3.
        view.size = new Vector2(viewTo - viewFrom, 1);
        view.offset = new Vector2((viewFrom + viewTo) / 2 - x, -1.2f);
        CameraScript cam = Parts(go.AddComponent<CameraScript>());
        // Six view sprites are added to the camera's list.
        for (int i = 0; i < 6; i++) cam.camera_views.Add(LevelRig.Sprite("view" + i));
        cam.stopTimeCamera = stopTime;
        cam.cameraDirection = "right";
        return cam;
    }

    [Fact]
    public void CameraFacingBobTurnsYellowThenRedAndRaisesTheAlarm()
    {
        CameraScript cam = null;
        Level(r => cam = Cam(1, 1, 3, 10));
        // 0.8 s of walking right brings Bob into the view from 1 to 3, and the camera turns
        // yellow.
        LevelRig.Hold(KeyCode.RightArrow, 0.8f);
        Assert.Equal("yellow", cam.camera_status);
        Assert.False(Over);
        // 0.9 s later it is red and the game is over.
        LevelRig.Seconds(0.9f);
        Assert.Equal("red", cam.camera_status);
        Assert.True(Over);
    }

    [Fact]
    public void BobLeavingTheViewInTimeLetsTheCameraCoolDown()
    {
        CameraScript cam = null;
        Level(r => cam = Cam(1, 1, 3, 2));
        LevelRig.Hold(KeyCode.RightArrow, 0.8f);
        // Bob leaves the view after a short time in it. With stopTime 2, the camera is green again
        // 2.2 s later.
        LevelRig.Hold(KeyCode.LeftArrow, 0.4f);
        Assert.Equal("back_from_yellow", cam.camera_status);
        LevelRig.Seconds(2.2f);
        Assert.Equal("green", cam.camera_status);
        Assert.False(Over);
    }

    [Fact]
    public void PhotoOfTheCameraBlindsIt()
    {
        Gadget(2);
        CameraScript cam = null;
        Level(r =>
        {
            cam = Cam(1, 1, 3, 10);
            // The photo spot at x 0 is linked to the camera. Alpha1 is pressed there for one
            // frame.
            LevelRig.Trigger("camplace1", "camera_place", 0, F).AddComponent<CameraPlaceScript>().camera = cam.gameObject;
        });
        LevelRig.Frames(3);
        EngineHost.KeyDown(KeyCode.Alpha1);
        LevelRig.Frames(1);
        EngineHost.KeyUp(KeyCode.Alpha1);
        LevelRig.Seconds(2);
        // Taking the photo uses up slot 0.
        Assert.Equal(0, Game.gadgetSlots[0]);

        LevelRig.Hold(KeyCode.RightArrow, 1);
        // With Bob walking through its view for 1 s and staying 1.5 s more, the blinded camera
        // stays green.
        LevelRig.Seconds(1.5f);
        Assert.Equal("green", cam.camera_status);
        Assert.False(Over);
    }

    // ---- J33 laser ----

    [Fact]
    public void MovingLaserSweepsBackAndForthAndItsTouchIsTheAlarm()
    {
        LaserMovingScript laser = null;
        Level(r =>
        {
            // The laser is a 0.2-wide trigger at x 2 that moves right first, between ends -3 and
            // 2.5.
            laser = LevelRig.Trigger("laser1", "Lasers", 2, F, 0.2f).AddComponent<LaserMovingScript>();
            laser.direction = "right";
            laser.leftEnd = -3;
            laser.rightEnd = 2.5f;
        });
        LevelRig.Seconds(1.9f);
        // After 1.9 s it has not moved from 2, to 3 decimal places.
        Assert.Equal(2, laser.transform.position.x, 3);
        LevelRig.Seconds(1.5f);
        Assert.Equal("stay", laser.currentAction);
        // After 1.5 s more it has passed its right end at 2.5 and is standing.
        Assert.True(laser.transform.position.x > 2.5f);
        Assert.False(Over);

        // On its way back left, the laser reaches Bob below x 0.35 within 8 s. Touching him is the
        // alarm.
        Assert.True(EngineHost.RunUntil(() => Over, 8));
        Assert.True(laser.transform.position.x < 0.35f);
        LevelRig.Frames(1);
        // On the next frame it is stopped and Bob is in bobFear.
        Assert.Equal("stop", laser.currentAction);
        Assert.Equal("bobFear", Bob.currentAction);
    }

    // ---- J34 detective ----

    [Fact]
    public void DetectiveCountsDownDropsInAndCatchesBobEvenInAShadow()
    {
        Level(r =>
        {
            LevelRig.Shadow(0);
            // hideStopTime is cut to 1, and the detective and his 5-wide sensor are moved in
            // beside Bob.
            r.Detective.hideStopTime = 1;
            LevelRig.Move(r.Detective, 3, F);
            LevelRig.Move(r.DetectiveSensor, 1.5f, F);
            r.DetectiveSensor.GetComponent<BoxCollider2D>().size = new Vector2(5, 1.5f);
        });
        LevelRig.Seconds(0.5f);
        Assert.True(Bob.bobInShadow);
        // GetReady starts the drop by hand, after Bob is in the shadow.
        rig.Detective.GetReady();
        LevelRig.Seconds(0.5f);
        Assert.Equal("ready", rig.Detective.currentAction);
        // ready lasts past 0.5 s, prepareToFall comes by 1.1 s, and fallDown by 1.9 s, still with
        // no game over.
        LevelRig.Seconds(0.6f);
        Assert.Equal("prepareToFall", rig.Detective.currentAction);
        LevelRig.Seconds(0.8f);
        Assert.Equal("fallDown", rig.Detective.currentAction);
        Assert.False(Over);

        Assert.True(EngineHost.RunUntil(() => Over, 4));
        Assert.Equal("alert", rig.Detective.currentAction);
        // He catches Bob while Bob is still in the shadow.
        Assert.True(Bob.detectiveCatch);
        Assert.True(Bob.bobInShadow);
    }

    [Fact]
    public void DetectiveFollowsBobUpTheStairsHeTookAfterTheAlertAndCatchesHim()
    {
        Level(r =>
        {
            r.Detective.hideStopTime = 1;
            LevelRig.Move(r.Detective, 3, F);
            LevelRig.Move(r.DetectiveSensor, 1.5f, F);
            r.DetectiveSensor.GetComponent<BoxCollider2D>().size = new Vector2(5, 1.5f);
            // The alert door and the escape stair are put at x 0, and the stair's top 2 above the
            // floor. Sensor2 covers the upper floor at F + 1.5.
            LevelRig.Move(r.Alert, 0, F);
            LevelRig.Move(r.EscapeStair, 0, F);
            LevelRig.Move(GameObject.Find("alertStairTop"), 0, F + 2);
            Sensor(0, 4, "Sensor2").transform.position = new Vector3(0, F + 1.5f, 0);
        });
        EngineHost.KeyDown(KeyCode.UpArrow);
        // Up is held until the alert door opens, within 3 s, then released.
        Assert.True(EngineHost.RunUntil(() => Game.levelAlertDoorIsOpen, 3));
        EngineHost.KeyUp(KeyCode.UpArrow);
        LevelRig.Frames(2);
        // Two frames later Up is pressed again for three frames to take the stair.
        EngineHost.KeyDown(KeyCode.UpArrow);
        LevelRig.Frames(3);
        EngineHost.KeyUp(KeyCode.UpArrow);
        LevelRig.Seconds(1);
        Assert.True(Bob.transform.position.y > F + 1);
        // The detective's checkPoints hold just the stair Bob used. Assert.Equal compares the
        // arrays element by element.
        Assert.Equal(new[] { "alertStair" }, rig.Detective.checkPoints);

        // Within 10 s the detective is on the upper floor and catches Bob there.
        Assert.True(EngineHost.RunUntil(() => Over, 10));
        Assert.True(rig.Detective.transform.position.y > F + 1);
        Assert.Equal("alert", rig.Detective.currentAction);
        Assert.True(Bob.detectiveCatch);
    }

    static ElevatorScript Lift(string name, float x, float y)
    {
        // A lift is a trigger on Bob's floor with an audio source and two door children 0.15
        // either side of its centre.
        GameObject go = LevelRig.Trigger(name, "Elevators", x, y);
        go.AddComponent<AudioSource>();
        ElevatorScript lift = go.AddComponent<ElevatorScript>();
        lift.leftDoor = LevelRig.Child(go, "leftDoor", -0.15f, 0).transform;
        lift.rightDoor = LevelRig.Child(go, "rightDoor", 0.15f, 0).transform;
        lift.openDoorsSound = LevelRig.Clip("openDoorsSound");
        lift.closeDoorsSound = LevelRig.Clip("closeDoorsSound");
        return lift;
    }

    // Bob opens the alert door and rides the lift up; the detective, due in a second, is to follow him.
    void BobTakesTheLiftAfterTheAlert()
    {
        Level(r =>
        {
            r.Detective.hideStopTime = 1;
            LevelRig.Move(r.Detective, 3, F);
            LevelRig.Move(r.Alert, 0, F);
            // Both lifts stand at x -1.5, one on the floor and one 2 above it. Each one's exitLift
            // points at the other.
            ElevatorScript down = Lift("liftA", -1.5f, F), up = Lift("liftB", -1.5f, F + 2);
            down.exitLift = up.transform;
            up.exitLift = down.transform;
            // Sensor2 covers the upper floor around the top lift.
            Sensor(-1.5f, 3, "Sensor2").transform.position = new Vector3(-1.5f, F + 1.6f, 0);
        });
        EngineHost.KeyDown(KeyCode.UpArrow);
        Assert.True(EngineHost.RunUntil(() => Game.levelAlertDoorIsOpen, 3));
        EngineHost.KeyUp(KeyCode.UpArrow);
        // After the alert door opens, 0.9 s of walking left takes Bob to the lift at -1.5, and Up
        // calls it.
        LevelRig.Hold(KeyCode.LeftArrow, 0.9f);
        EngineHost.KeyDown(KeyCode.UpArrow);
        LevelRig.Frames(3);
        EngineHost.KeyUp(KeyCode.UpArrow);
        LevelRig.Seconds(4.5f);
        Assert.True(Bob.transform.position.y > F + 1);
        // 4.5 s later Bob is upstairs, and the detective's checkPoints hold just the bottom lift's
        // name.
        Assert.Equal(new[] { "liftA" }, rig.Detective.checkPoints);
    }

    [Fact]
    public void DetectiveRidesUpInTheLiftBobTookAfterTheAlertAndCatchesHim()
    {
        BobTakesTheLiftAfterTheAlert();
        // Within 12 s the detective rides up too and catches Bob above the floor.
        Assert.True(EngineHost.RunUntil(() => Over, 12));
        Assert.True(rig.Detective.transform.position.y > F + 1);
        Assert.True(Bob.detectiveCatch);
    }

    // A rewind while he rides the lift restarts him with the ride called off: he waits above the level, free to
    // fall, and no lift logic moves him.
    [Fact]
    public void DetectiveRestartedWhileRidingTheLiftWaitsAboveTheLevelReadyToFall()
    {
        BobTakesTheLiftAfterTheAlert();
        Rigidbody2D body = rig.Detective.GetComponent<Rigidbody2D>();
        // The detective is kinematic while his action is elevating.
        Assert.True(EngineHost.RunUntil(() => rig.Detective.currentAction == "elevating", 12));
        Assert.True(body.isKinematic);

        // The rewind starts mid-ride. 3 s later he hides at y 20, with his shadow parked at (0,
        // 10, 0) and his body free to fall again.
        Bob.startRewind();
        LevelRig.Seconds(3);
        Assert.Equal("hide", rig.Detective.currentAction);
        Assert.Equal(20, rig.Detective.transform.position.y, 3);
        Assert.Equal(new Vector3(0, 10, 0), GameObject.Find("detectiveShadow").transform.position);
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void DetectiveStopsWhenBobReachesTheExit()
    {
        Level(r =>
        {
            r.Detective.hideStopTime = 1;
            LevelRig.Move(r.Detective, 3, F);
            LevelRig.Move(r.ExitDoor, -1.5f, F);
        });
        // The exit is tagged endLevel after loading.
        rig.ExitDoor.tag = "endLevel";
        rig.Detective.GetReady();
        // 3.3 s after GetReady the detective is walking.
        LevelRig.Seconds(3.3f);
        Assert.Equal("walk", rig.Detective.currentAction);

        WalkUntil(KeyCode.LeftArrow, () => Bob.endLevel);
        // Once Bob reaches the exit the detective stops. His x after 1 s must be exactly the same.
        Assert.Equal("stop", rig.Detective.currentAction);
        float x = rig.Detective.transform.position.x;
        LevelRig.Seconds(1);
        Assert.Equal(x, rig.Detective.transform.position.x);
    }

    // ---- J35 bodies ----

    // Guard B walks off while Bob knocks out guard A behind him and leaves the room; B turns round at his patrol end.
    [Theory]
    [InlineData("Body")]
    [InlineData("Shadowed")]
    [InlineData("BoxCovered")]
    public void BodyLeftInTheRoomAlarmsTheOtherGuardUnlessItIsShadowedOrBoxed(string body)
    {
        // Gadget 3 is the box in this test, used only for the BoxCovered case.
        if (body == "BoxCovered") Gadget(3);
        EnemyScript a = null, b = null;
        Level(r =>
        {
            EnemiesSensorScript room = Sensor(2.5f, 4);
            a = Guard("Security1", Security, 1.2f, room, "right");
            b = Guard("Security2", Security, 3, room, "right");
            // Guard B starts at 3 walking right, toward a right end of 6, away from the body.
            b.rightEnd = 6;
            // For the Shadowed case a 0.6 shadow is put at 1.9, where guard A's body will lie.
            if (body == "Shadowed") LevelRig.Shadow(1.9f, F, 0.6f);
        });
        LevelRig.Seconds(2.05f);
        WalkUntil(KeyCode.RightArrow, () => Bob.currentAction == "bobKick");
        // 0.55 s after the kick the body is down.
        LevelRig.Seconds(0.55f);
        if (body == "BoxCovered")
        {
            // For the box, Bob steps up to the body, uses slot 0, and waits 0.7 s.
            LevelRig.Hold(KeyCode.RightArrow, 0.35f);
            LevelRig.Press(KeyCode.Alpha1);
            LevelRig.Seconds(0.7f);
        }
        LevelRig.Hold(KeyCode.LeftArrow, 1.3f);
        // The body's name shows how it was left: Body, Shadowed or BoxCovered. B is still walking
        // at that point.
        Assert.Equal(body, a.name);
        Assert.Equal("walk", b.currentAction);
        LevelRig.Seconds(4.5f);

        // After 4.5 s B has turned at his end. Only a plain body makes him raise the alarm.
        Assert.Equal(body == "Body", Over);
        Assert.Equal(body == "Body", b.currentAction == "alert");
    }
}
