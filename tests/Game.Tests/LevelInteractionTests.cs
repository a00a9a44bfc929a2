/*
 * Tests the in-level interaction scripts on a headless engine rig. Each test loads a level with
 * Bob on the floor and builds the trigger objects and mini-game prefabs those scripts look up. It
 * then presses keys or taps objects and checks tags, positions, sprites, sounds and Bob's state.
 * Prefabs are registered by name for the game's Resources.Load calls, and an open screen shows up
 * as a "Name(Clone)" object, which the tests look for. Doors, stairs, side doors and lasers start
 * closed, so a passing interaction shows as a changed tag or a moved object, while the hacker-kit
 * helpers search the opened puzzle for a working sequence of slides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObviVo.Unity.Base.Implementations;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs in a level (2), J09-J20 of shared/maps/jobs_level.md: notes, computers, code panels, rewarded hints,
// padlocks, wires, hacker kit, cloakroom, key cards and gadgets, on the base rig (LevelRig). The yellow button
// (J19), the photo, the stun gun and the shocker are driven in LevelThreatTests.
public class LevelInteractionTests : GameTest
{
    /// <summary>
    /// Every trigger, door, wall and guard below is placed at this y, and the levels are loaded
    /// with Bob at the same height, so he stands level with them.
    /// </summary>
    const float F = LevelRig.Floor;

    // ---- objects and prefabs the jobs' scripts look up ----

    // A prefab: built inactive so no Awake runs, then registered (out of the scene).
    static GameObject Prefab(string name, Action<GameObject> fill)
    {
        // The object starts active and is switched off before fill runs, so the components fill
        // adds do not wake while the prefab is still being put together.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        fill(go);
        // Registered under the same name the game's scripts pass to Resources.Load; HintOn loads
        // NoteHintPrefab this way. A later call with the same name registers a new object under
        // it.
        Resources.Register(name, go);
        go.SetActive(true);
        return go;
    }

    static List<Sprite> Sprites(string name, int n)
    {
        // Names run from name0 to name(n-1): Sprites("number", 11) gives number0 to number10. The
        // tests read these names back, such as number10 on code1 or picture3 on the monitor.
        return Enumerable.Range(0, n).Select(i => LevelRig.Sprite(name + i)).ToList();
    }

    // On-screen buttons of a mini-game, in a column at x.
    static void Buttons(GameObject parent, float x, params string[] names)
    {
        // Rows step down by 0.5 from y 1.5, so three names sit at 1.5, 1.0 and 0.5. Every button
        // gets a collider on the UI layer that the prefabs' layer masks select.
        for (int i = 0; i < names.Length; i++) Ui(parent, names[i], x, 1.5f - i * 0.5f);
    }

    static GameObject Ui(GameObject parent, string name, float x, float y, float w = 0.3f, float h = 0.3f)
    {
        // The collider makes the object tappable by name through EngineHost.TapObject. The layer
        // is the one that the 1 << UiLayer masks in the prefabs pick out.
        GameObject go = LevelRig.Child(parent, name, x, y, typeof(SpriteRenderer));
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        go.layer = LevelRig.UiLayer;
        return go;
    }

    // A code door (tag Doors or HackerDoors) whose stair pair is Untagged until it opens.
    static DoorScript Door(string name, float x, string tag = "Doors")
    {
        // The trigger's tag is what the tests watch: it stays Doors or HackerDoors while shut and
        // becomes Untagged once the door opens.
        DoorScript door = LevelRig.Trigger(name, tag, x, F).AddComponent<DoorScript>();
        door.stairName = name + "Stair";
        // The stair pair stands 0.3 right of the door, with its bottom on the floor and its top 2
        // higher. Both ends are Untagged, and the tests expect both to turn to Stairs when the
        // door opens.
        LevelRig.Pair(LevelRig.Stair(name + "Stair", x + 0.3f, F, "Untagged"), LevelRig.Stair(name + "StairTop", x + 0.3f, F + 2, "Untagged"));
        return door;
    }

    static PaperScript Paper(string name, string tag, float x, string door)
    {
        // The tag chooses the screen: Messages for a note, Computers for a computer. doorName ties
        // the paper to the door whose code it reveals.
        PaperScript paper = LevelRig.Trigger(name, tag, x, F).AddComponent<PaperScript>();
        paper.doorName = door;
        return paper;
    }

    // The code panel of door1 (its note, if any, is untagged when the code is right), and the keypad prefab.
    static PanelScript CodePanel(float x, Transform note = null)
    {
        PanelScript panel = LevelRig.Trigger("panel1", "CodePanels", x, F).AddComponent<PanelScript>();
        // The panel gets a renderer because the panel script can change its look. The electric
        // panel, for example, gets its openPanelSprite this way.
        panel.gameObject.AddComponent<SpriteRenderer>();
        panel.doorName = "door1";
        // messageWithCode may stay null; the keypad test passes a plain object and the hint tests
        // pass a tagged note instead.
        panel.messageWithCode = note;
        CodePanelPrefab();
        return panel;
    }

    // The door1 and the object of a screen (Note, Computer, CodePanel, Padlock or HackerKit) at Bob's x = 0.
    static DoorScript ScreenAtBob(string screen)
    {
        // Note, Computer, CodePanel and Padlock put their trigger at x 0 and door1 at 3. For
        // HackerKit the door itself stands at 0 as a HackerDoors trigger, because nothing else
        // opens that screen.
        DoorScript door = Door("door1", screen == "HackerKit" ? 0 : 3, screen == "HackerKit" ? "HackerDoors" : "Doors");
        if (screen == "Note") { Paper("note1", "Messages", 0, "door1"); NotePrefab(); }
        if (screen == "Computer") { Paper("pc1", "Computers", 0, "door1"); ComputerPrefab(); }
        if (screen == "CodePanel") CodePanel(0);
        // This padlock is at level 1 and locks a side door at x 1. It is separate from door1, so
        // the touch test's check that door1 stays closed also covers this case.
        if (screen == "Padlock") { Padlock("padlock1", 0, 1, 1); PadlockPrefab(); }
        if (screen == "HackerKit") HackerKitPrefab();
        return door;
    }

    static void HintPrefabs()
    {
        // The hint's code is written to this TextMesh; the tests read it with
        // GetComponentInChildren<TextMesh>() on the NoteHint object. Every prefab builder that
        // adds a hint calls this again and registers the name once more.
        Prefab("NoteHintPrefab", p => LevelRig.Child(p, "hintText", 0, 0, typeof(TextMesh)));
    }

    static void HintOn(GameObject p, bool code)
    {
        // The ad window sits 2 below the screen, and its activeSelf tells the tests whether a
        // rewarded hint is being offered.
        GameObject ad = LevelRig.Child(p, "adWindow", 0, -2);
        // Loaded through the rig's registry, so HintPrefabs must have run before any prefab that
        // calls this.
        GameObject hint = (GameObject)Resources.Load("NoteHintPrefab");
        // The code panel gets CodeHintScript. Notes and computers get NoteHintScript, and the
        // tests find the matching type on each clone.
        if (code) { CodeHintScript c = p.AddComponent<CodeHintScript>(); c.adWindow = ad; c.noteHintPrefab = hint; }
        else { NoteHintScript n = p.AddComponent<NoteHintScript>(); n.adWindow = ad; n.noteHintPrefab = hint; }
    }

    static void NotePrefab()
    {
        HintPrefabs();
        Prefab("Note", p =>
        {
            // The note's text is nested under NoteCanvas; the note test expects "Today's Code \n"
            // followed by the door code here.
            LevelRig.Child(LevelRig.Child(p, "NoteCanvas", 0, 0), "NoteText", 0, 0, typeof(Text));
            p.AddComponent<NoteScript>();
            HintOn(p, false);
        });
    }

    static void ComputerPrefab()
    {
        HintPrefabs();
        Prefab("Computer", p =>
        {
            p.AddComponent<AudioSource>();
            LevelRig.Child(p, "ComputerCanvas", 0, 0);
            Buttons(p, 3, "mobileUp", "mobileDown", "closeComputer", "computerTip");
            LevelRig.Child(p, "MonitorSelector", 0, 1.4f);
            LevelRig.Child(p, "MonitorPicture", 1, 0, typeof(SpriteRenderer));
            // The four code digits are shown as sprites. The computer test strips the six-letter
            // "number" prefix from each sprite name and joins the four digits into the door code.
            for (int i = 1; i <= 4; i++) LevelRig.Child(p, "code" + i, i * 0.3f, -1, typeof(SpriteRenderer));
            // Nine file-list rows, each 0.28 below the one before, starting at y 1.4. The computer
            // test expects MonitorSelector at the same y as the selected row, for example 1.4 - 2
            // × 0.28 = 0.84 for row 3.
            for (int i = 1; i <= 9; i++) LevelRig.Child(p, "elementText" + i, -1, 1.4f - (i - 1) * 0.28f, typeof(Text));
            ComputerScript c = p.AddComponent<ComputerScript>();
            c.layerMask = 1 << LevelRig.UiLayer;
            // The test expects picture3 on MonitorPicture once reminder.txt is selected.
            c.monitorPictures = Sprites("picture", 6);
            // With 11 sprites the names run number0 to number10, and the test expects number10 on
            // code1 before the reminder file is selected.
            c.spriteNumbers = Sprites("number", 11);
            c.fileSetSound = LevelRig.Clip("fileSetSound");
            HintOn(p, false);
        });
    }

    static void CodePanelPrefab()
    {
        HintPrefabs();
        Prefab("CodePanel", p =>
        {
            p.AddComponent<AudioSource>();
            LevelRig.Child(p, "CodeCanvas", 0, 0);
            GameObject text = LevelRig.Child(p, "codePanelText", 0, 1.5f, typeof(Text));
            // Twelve keys in a grid of three columns (x -1, -0.5, 0) and four rows (y 1 down to
            // -0.5). i / 3 is integer division, so cbUp7 lands in column 1 of row 2 at (-0.5, 0).
            // The keypad test taps cbUp0 to cbUp9 as digits, cbUp10 to delete one and cbUp11 to
            // clear.
            for (int i = 0; i < 12; i++) Ui(p, "cbUp" + i, -1 + (i % 3) * 0.5f, 1 - (i / 3) * 0.5f);
            Ui(p, "closeComputer", 2, 2);
            CodePanelScript c = p.AddComponent<CodePanelScript>();
            c.layerMask = 1 << LevelRig.UiLayer;
            c.codepanel_buttons = Sprites("cb", 24);
            c.codePanelText = text;
            c.buttonPressedSound = LevelRig.Clip("buttonPressedSound");
            c.codepanelSound = LevelRig.Clip("codepanelSound");
            HintOn(p, true);
        });
    }

    static void PadlockPrefab()
    {
        Prefab("Padlock", p =>
        {
            PadlockScript lockScript = p.AddComponent<PadlockScript>();
            // Three holes at x 0.5, spaced 0.3 apart from y 0.5 downwards. Commit waits for a hole
            // to slide to x 0, and the ad test expects the holes in play to sit at x 0.
            for (int i = 0; i < 3; i++) lockScript.lockhole.Add(LevelRig.Child(p, "lockhole" + i, 0.5f, 0.5f - i * 0.3f, typeof(SpriteRenderer)).transform);
            lockScript.lockclick = LevelRig.Sprite("lockclickOpen");
            lockScript.layerMask = 1 << LevelRig.UiLayer;
            LevelRig.Child(p, "lockpick", 0, -2);
            LevelRig.Child(p, "lockarc", 0, 2.5f);
            LevelRig.Child(p, "lockclick", 0, 1, typeof(SpriteRenderer));
            LevelRig.Child(p, "backpack", 0, 0, typeof(SpriteRenderer));
            Buttons(p, 3, "mobileUp", "mobileLeft", "mobileRight", "closeComputer", "padlockTip");
            // The padlock's ad offer lives on PadlockSkipScript, not on a hint script, so this
            // prefab does not need HintPrefabs.
            p.AddComponent<PadlockSkipScript>().adWindow = LevelRig.Child(p, "padlockAdWindow", 0, -2);
        });
    }

    // A padlock trigger at x holding shut the side door (tag Sidedoor, solid) at doorX.
    static PadScript Padlock(string name, float x, int level, float doorX)
    {
        // The wall is solid and tagged Sidedoor, so Bob walking right stops against it. Unlocking
        // the padlock moves it up to y 10, which lets him through.
        LevelRig.Wall(doorX, F, name + "Door").tag = "Sidedoor";
        PadScript pad = LevelRig.Trigger(name, "Padlocks", x, F).AddComponent<PadScript>();
        pad.gameObject.AddComponent<SpriteRenderer>();
        pad.doorName = name + "Door";
        // padLevel decides which holes take part: level 1 uses lockhole0, and level 2 uses
        // lockhole1 and lockhole2 with lockhole0 made transparent.
        pad.padLevel = level;
        return pad;
    }

    // Waits until the moving hole is near x = 0 (or far from it) and commits with Up.
    static void Commit(string hole, bool aligned)
    {
        Transform t = GameObject.Find(hole).transform;
        // Aligned means within 0.05 of x 0 and a miss means more than 0.3 away. Both wait up to
        // RunUntil's limit of 30 and fail the test if the hole never gets there.
        Assert.True(EngineHost.RunUntil(() => aligned ? Mathf.Abs(t.position.x) < 0.05f : Mathf.Abs(t.position.x) > 0.3f, 30));
        // Up is held for one frame and released for one frame, so the padlock script sees a single
        // press.
        EngineHost.KeyDown(KeyCode.UpArrow);
        LevelRig.Frames(1);
        EngineHost.KeyUp(KeyCode.UpArrow);
        LevelRig.Frames(1);
    }

    /// <summary>
    /// Index i is wire i + 1 in MarkedWire's numbering. WireNames[MarkedWire() - 1] is the right
    /// wire and WireNames[MarkedWire() % 3] is the next one round. For example, marked 3 gives
    /// index 0, green.
    /// </summary>
    static readonly string[] WireNames = { "wireGreen", "wireBlue", "wireOrange" };

    static void WiresPrefab()
    {
        GameObject tile = Prefab("WireBlock", p => p.AddComponent<SpriteRenderer>());
        // The WireBlock script is added to the prefab after Prefab returns, so the fill step only
        // adds the renderer.
        tile.AddComponent<WireBlock>().wires_sprites = Sprites("segment", 9);
        Prefab("Wires", p =>
        {
            p.AddComponent<AudioSource>();
            WiresScript w = p.AddComponent<WiresScript>();
            w.layerMask = 1 << LevelRig.UiLayer;
            w.signalsEndSprite = LevelRig.Sprite("signalEnd");
            w.nippersClose = LevelRig.Sprite("nippersClose");
            w.greenSprite = LevelRig.Sprite("greenCut");
            w.blueSprite = LevelRig.Sprite("blueCut");
            w.orangeSprite = LevelRig.Sprite("orangeCut");
            w.electricOpenSound = LevelRig.Clip("electricOpenSound");
            w.nippersCutSound = LevelRig.Clip("nippersCutSound");
            // The countdown is a TextMesh with AlarmCounterScript; the timeout test expects it to
            // read "0:00" when time runs out.
            w.wiresTimer = LevelRig.Child(p, "wiresTimer", 0, 2.5f, typeof(TextMesh));
            w.wiresTimer.AddComponent<AlarmCounterScript>();
            LevelRig.Child(p, "nippers", 0, -2.4f, typeof(SpriteRenderer));
            for (int i = 0; i < 3; i++)
            {
                // Wires sit at x -1.1, -0.1 and 0.9 at the bottom of the screen. Each signal end
                // sits at y 3 above its own wire, and one of them gets the signalEnd sprite.
                Ui(p, WireNames[i], -1.1f + i, -2.2f);
                LevelRig.Child(p, "wireSignalEnd" + (i + 1), -1.1f + i, 3, typeof(SpriteRenderer));
            }
            GameObject buttons = LevelRig.Child(p, "mobileWiresButtons", 0, -3);
            // All three colour buttons are placed at the same spot inside one holder object.
            foreach (string n in new[] { "mobileNippersGreen", "mobileNippersBlue", "mobileNippersOrange" }) Ui(buttons, n, 0, 0);
            Buttons(p, 4, "mobileNippers", "mobileLeft", "mobileRight", "closeComputer");
        });
    }

    // An electric panel at x that switches off the laser at laserX.
    static PanelScript ElectricPanel(float x, float laserX)
    {
        // The laser is a 0.2 × 1 trigger tagged Lasers. A correct cut moves it to y -10, and after
        // a wrong cut it stays at the floor.
        LevelRig.Trigger("laser1", "Lasers", laserX, F, 0.2f, 1f);
        PanelScript panel = LevelRig.Trigger("electricPanel1", "Electrics", x, F).AddComponent<PanelScript>();
        panel.gameObject.AddComponent<SpriteRenderer>();
        panel.openPanelSprite = LevelRig.Sprite("panelOpen");
        // For an electric panel doorName names the laser that it switches off, not a door.
        panel.doorName = "laser1";
        return panel;
    }

    // The wire (1 green, 2 blue, 3 orange) whose signal end was marked.
    static int MarkedWire()
    {
        // Single fails the test unless exactly one end carries the signalEnd sprite. The Find
        // check skips ends that are absent, as wireSignalEnd3 is with the builder's costume, and
        // ?. covers an end that has no sprite.
        return Enumerable.Range(1, 3).Single(i => GameObject.Find("wireSignalEnd" + i) != null && Find<SpriteRenderer>("wireSignalEnd" + i).sprite?.name == "signalEnd");
    }

    static void HackerKitPrefab()
    {
        GameObject block = Prefab("HackerBlock", p => p.AddComponent<SpriteRenderer>());
        // Block sprites are added to the registered prefab. The kit screen's grid (block, marker,
        // target) is not built here; HackerMoves finds it on the open clone.
        block.AddComponent<HackerBlock>().block_sprites = Sprites("hacker", 4);
        Prefab("HackerKit", p =>
        {
            p.AddComponent<AudioSource>();
            HackerKitScript kit = p.AddComponent<HackerKitScript>();
            kit.layerMask = 1 << LevelRig.UiLayer;
            kit.markerSound = LevelRig.Clip("markerSound");
            Buttons(p, 5, "mobileUp", "mobileDown", "mobileLeft", "mobileRight", "closeComputer", "hackerKitTip");
        });
    }

    /// <summary>
    /// Slides and Steps run in parallel: index 0 is left (-1, 0), 1 is right (+1, 0), 2 is up (0,
    /// +1) and 3 is down (0, -1).
    /// </summary>
    static readonly KeyCode[] Slides = { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow };
    static readonly int[,] Steps = { { -1, 0 }, { 1, 0 }, { 0, 1 }, { 0, -1 } };

    static (int, int) Cell(GameObject go)
    {
        Vector3 p = go.transform.localPosition;
        // Converts a local position to grid indices with a 0.355 pitch, where x -1.95 is column 0
        // and y -2.3 is row 0. For example, x 1.6 gives (1.6 + 1.95) / 0.355 = 10 and y 2.315
        // gives 13, the last cells of the 11 × 14 grid. Rounding absorbs float error.
        return ((int)Math.Round((p.x + 1.95f) / 0.355f), (int)Math.Round((p.y + 2.3f) / 0.355f));
    }

    // Where one slide from a cell ends: the cell before a block, the target, or null off the 11x14 grid.
    static (int, int)? Slide((int, int) from, int dir, HashSet<(int, int)> blocks, (int, int) target)
    {
        (int x, int y) c = from;
        // Moves one cell per loop. The block test comes before the move, so a marker already next
        // to a block in that direction stays where it is. Example: from (2,5) going left with a
        // block at (0,5), it stops at (1,5).
        while (true)
        {
            (int, int) next = (c.x + Steps[dir, 0], c.y + Steps[dir, 1]);
            if (blocks.Contains(next)) return c;
            c = next;
            // The target is checked before the bounds, so a target cell ends the slide even on the
            // grid's edge.
            if (c == target) return c;
            // Leaving the 0–10 × 0–13 grid ends the slide with null, which the kit treats as a
            // fail.
            if (c.x < 0 || c.x > 10 || c.y < 0 || c.y > 13) return null;
        }
    }

    // The slides (indices into Slides) that take the marker to the target, or off the grid.
    static List<int> HackerMoves(bool toTarget)
    {
        GameObject kit = GameObject.Find("HackerKit(Clone)");
        var children = Enumerable.Range(0, kit.transform.childCount).Select(i => kit.transform.GetChild(i).gameObject).ToList();
        // Only children named "block" stop a slide. The marker and target are looked up by name
        // from the whole scene.
        HashSet<(int, int)> blocks = new HashSet<(int, int)>(children.Where(c => c.name == "block").Select(Cell));
        (int, int) target = Cell(GameObject.Find("target")), start = Cell(GameObject.Find("marker"));
        // A breadth-first search over the cells where slides can end, storing the move list that
        // reaches each one. The first sequence returned therefore uses the fewest slides.
        var path = new Dictionary<(int, int), List<int>> { [start] = new List<int>() };
        var queue = new Queue<(int, int)>(new[] { start });
        while (queue.Count > 0)
        {
            (int, int) c = queue.Dequeue();
            for (int d = 0; d < 4; d++)
            {
                (int, int)? end = Slide(c, d, blocks, target);
                // With toTarget true this needs a slide that ends exactly on the target. With
                // toTarget false it needs a slide that leaves the grid, and the end can never be
                // the target then. The first slide of either kind, found from the current cell,
                // ends the search.
                if ((end == null) != toTarget && (end == target) == toTarget) return path[c].Concat(new[] { d }).ToList();
                // Off-grid and target ends are not searched any further, since either one closes
                // the puzzle. Cells already reached are skipped, which keeps the search finite.
                if (end == null || end == target || path.ContainsKey(end.Value)) continue;
                path[end.Value] = path[c].Concat(new[] { d }).ToList();
                queue.Enqueue(end.Value);
            }
        }
        // Reached when no sequence from the marker gives the requested outcome; the test then
        // fails with this exception.
        throw new InvalidOperationException("no such way");
    }

    static void PlayHacker(List<int> moves)
    {
        foreach (int d in moves)
        {
            LevelRig.Press(Slides[d]);
            // Each slide gets 1.3 s before the next key is pressed.
            LevelRig.Seconds(1.3f);
        }
    }

    static EnemiesSensorScript Sensor(float x, float w)
    {
        // The sensor is a trigger tagged Sensors, w wide and 1.5 tall, centred at x. Its enemyHere
        // flag is what the box test checks.
        return LevelRig.Trigger("Sensor1", "Sensors", x, F, w, 1.5f).AddComponent<EnemiesSensorScript>();
    }

    // A guard with a child or clip for every mark, sprite and sound it has as a public field.
    static EnemyScript Guard(EnemyScript.ComponentType type, float x, EnemiesSensorScript sensor, string direction)
    {
        // Named after the type, for example "Security1". The box test then expects the name to
        // change to "Body" and then "BoxCovered".
        GameObject go = LevelRig.Obj(type + "1", x, F, typeof(Rigidbody2D), typeof(SkeletonAnimation), typeof(MeshRenderer), typeof(AudioSource));
        go.tag = "Enemies";
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.4f, 1f);
        box.isTrigger = true;
        go.GetComponent<SkeletonAnimation>().initialSkinName = "default";
        EnemyScript g = go.AddComponent<EnemyScript>();
        // Reflection fills each public instance field of EnemyScript that is still null, so the
        // script finds every clip, mark and renderer it reads. Value-type fields are never null
        // and are left alone.
        foreach (FieldInfo f in typeof(EnemyScript).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields that already hold a value keep it.
            if (f.GetValue(g) != null) continue;
            if (f.FieldType == typeof(AudioClip)) f.SetValue(g, LevelRig.Clip(f.Name));
            if (f.FieldType == typeof(Transform)) f.SetValue(g, LevelRig.Child(go, f.Name, 0, 0).transform);
            if (f.FieldType == typeof(MeshRenderer) || f.FieldType == typeof(SpriteRenderer) || f.FieldType == typeof(SkeletonAnimation))
            {
                // A child object is made with a component of the field's own type, and that
                // component is assigned.
                f.SetValue(g, LevelRig.Child(go, f.Name, 0, 0, f.FieldType).GetComponent(f.FieldType));
            }
        }
        g.sensor = sensor;
        g.direction = direction;
        g.enemyType = type;
        // The patrol range runs from -4 to 4 along x.
        g.leftEnd = -4;
        g.rightEnd = 4;
        return g;
    }

    // Up held for a few frames (goUp runs in a fixed step), then released.
    static void Use()
    {
        EngineHost.KeyDown(KeyCode.UpArrow);
        LevelRig.Frames(3);
        EngineHost.KeyUp(KeyCode.UpArrow);
        LevelRig.Frames(1);
    }

    static void Type(string digits)
    {
        // KeyCode.Alpha0 to Alpha9 are consecutive, so the digit's offset from '0' picks its key,
        // for example '7' gives Alpha7. Characters that are not digits would map to other keys.
        foreach (char d in digits) LevelRig.Press(KeyCode.Alpha0 + (d - '0'));
    }

    /// <summary>
    /// Throws if the object is gone, so a call is also an implicit check that the screen is still
    /// open.
    /// </summary>
    static string ShownText(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    // ---- J09-J12: notes, computers, code panels, hints ----

    [Fact]
    public void ANoteShowsTodaysCodeOfItsDoorAndAnArrowClosesIt()
    {
        DoorScript door = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => { door = Door("door1", 3); Paper("note1", "Messages", 0, "door1"); NotePrefab(); });
        LevelRig.Frames(2);
        // IconIndex is the icon shown for what Bob stands at. These tests expect 2 for a note, 8
        // for a computer, 7 for a code panel, 4 for a padlock, 3 for an electric panel, 9 for a
        // hacker door, 1 for the cloakroom and 5 for stairs. With a card they expect 14 at another
        // door and 15 at the card's own door, and with the master key 11 at a padlock.
        Assert.Equal(2, rig.IconIndex);

        Use();
        // The door code is four digits, and the same value is read back from getDoorCode each time
        // the test needs it.
        Assert.Matches("^[0-9]{4}$", door.getDoorCode());
        Assert.Equal("Today's Code \n" + door.getDoorCode(), ShownText("NoteText"));
        Assert.True(rig.BobScript.noteSeen);
        Assert.Equal("showPaper", rig.BobScript.currentAction);

        // The left arrow closes the note and frees Bob.
        LevelRig.Press(KeyCode.LeftArrow);
        Assert.Null(GameObject.Find("Note(Clone)"));
        Assert.False(rig.BobScript.isBusy);
    }

    [Fact]
    public void AComputerShowsTheFourDigitsOnReminderTxt()
    {
        DoorScript door = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => { door = Door("door1", 3); Paper("pc1", "Computers", 0, "door1"); ComputerPrefab(); });
        LevelRig.Frames(2);
        Assert.Equal(8, rig.IconIndex);
        Use();
        LevelRig.Frames(1);
        Assert.Equal("showComputer", rig.BobScript.currentAction);

        // reminder.txt must appear on row 3 or 4 of the nine rows, so the number of Down presses,
        // row - 1, varies from run to run.
        int row = Enumerable.Range(1, 9).First(i => ShownText("elementText" + i) == "reminder.txt");
        Assert.InRange(row, 3, 4);
        Assert.Equal("number10", Find<SpriteRenderer>("code1").sprite.name);
        for (int i = 1; i < row; i++) LevelRig.Press(KeyCode.DownArrow);
        Assert.Equal(1.4f - (row - 1) * 0.28f, GameObject.Find("MonitorSelector").transform.localPosition.y, 3);
        // Each digit sprite's name begins with the six-letter "number", so Substring(6) leaves the
        // digit, for example "number7" gives "7".
        string shown = string.Concat(Enumerable.Range(1, 4).Select(i => Find<SpriteRenderer>("code" + i).sprite.name.Substring(6)));
        Assert.Equal(door.getDoorCode(), shown);
        Assert.Equal("picture3", Find<SpriteRenderer>("MonitorPicture").sprite.name);

        // The right arrow closes the computer.
        LevelRig.Press(KeyCode.RightArrow);
        Assert.Null(GameObject.Find("Computer(Clone)"));
        Assert.False(rig.BobScript.isBusy);
    }

    [Fact]
    public void TheRightCodeOpensTheDoorAndItsStairAWrongOneSaysErrAndThePanelWorksAgain()
    {
        DoorScript door = null;
        PanelScript panel = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r =>
        {
            door = Door("door1", 3);
            panel = CodePanel(0, Paper("note1", "Messages", -3, "door1").transform);
        });
        LevelRig.Frames(2);
        Assert.Equal(7, rig.IconIndex);
        string code = door.getDoorCode();
        // Always differs from the real code: 0110 is used unless that is the code, in which case
        // 0220 is used.
        string wrong = code == "0110" ? "0220" : "0110";

        Use();
        Type(wrong);
        Assert.Equal("err", GameObject.Find("codePanelText").GetComponent<Text>().text);
        // The error sound plays on the top bar's AudioSource, whose lastPlayed records the last
        // clip. Later tests read other sounds from it the same way.
        Assert.Equal("codeErrorSound", rig.TopBar.GetComponent<AudioSource>().lastPlayed.name);
        // After 0.4 s the keypad has closed itself following "err", Bob is free and the door is
        // still shut, so the panel can be used again.
        LevelRig.Seconds(0.4f);
        Assert.Null(GameObject.Find("CodePanel(Clone)"));
        Assert.False(rig.BobScript.isBusy);
        Assert.Equal("Doors", door.tag);

        Use();
        Type(code);
        LevelRig.Seconds(0.4f);
        Assert.Null(GameObject.Find("CodePanel(Clone)"));
        Assert.False(rig.BobScript.isBusy);
        Assert.Equal("Untagged", door.tag);
        Assert.Equal("Stairs", GameObject.Find("door1Stair").tag);
        Assert.Equal("Stairs", GameObject.Find("door1StairTop").tag);
        // An opened door is flipped, with its x scale at zero or below.
        Assert.True(door.transform.localScale.x <= 0);
        Assert.True(panel.isUsed);
        Assert.Equal("Untagged", panel.tag);
        // The note given as messageWithCode loses its tag once the right code is entered.
        Assert.Equal("Untagged", GameObject.Find("note1").tag);
    }

    [Fact]
    public void AWatchedAdOnTheNoteShowsTheCodeAsAHintAndClosesTheNote()
    {
        // Makes rewarded videos available, so the note's ad window is shown when it opens.
        AdManager.rewardedAvailable = true;
        DoorScript door = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => { door = Door("door1", 3); Paper("note1", "Messages", 0, "door1"); NotePrefab(); });
        LevelRig.Frames(2);
        Use();
        Assert.True(GameObject.Find("adWindow").activeSelf);

        GameObject.Find("Note(Clone)").GetComponent<NoteHintScript>().OnButtonClick();
        LevelRig.Frames(2);
        // Every video played is recorded under its placement name; this one must be the only
        // entry.
        Assert.Equal(new[] { "Rewarded_ShowNoteHint" }, EvvanorNative.RewardVideosPlayed);
        GameObject hint = GameObject.Find("NoteHint");
        Assert.Equal(door.getDoorCode(), hint.GetComponentInChildren<TextMesh>().text);
        // The hint appears at a fixed point (-6, 3), away from Bob, and the note closes with Bob
        // back in bobStay.
        Assert.Equal(new Vector3(-6, 3, 0), hint.transform.position);
        Assert.True(rig.BobScript.noteHintActive);
        Assert.Null(GameObject.Find("Note(Clone)"));
        Assert.Equal("bobStay", rig.BobScript.currentAction);
    }

    [Fact]
    public void AfterTheNoteWasReadAWatchedAdOnTheCodePanelShowsTheCode()
    {
        AdManager.rewardedAvailable = true;
        DoorScript door = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r =>
        {
            door = Door("door1", 3);
            CodePanel(0, Paper("note1", "Messages", -1.5f, "door1").transform);
        });
        // noteSeen is set before the panel opens, which is what lets it offer the code hint.
        rig.BobScript.noteSeen = true;
        LevelRig.Frames(2);
        Use();
        CodeHintScript offer = GameObject.Find("CodePanel(Clone)").GetComponent<CodeHintScript>();
        Assert.True(offer.adWindow.activeSelf);

        offer.OnButtonClick();
        LevelRig.Frames(2);
        Assert.Equal(new[] { "Rewarded_CodeHint" }, EvvanorNative.RewardVideosPlayed);
        Assert.Equal(door.getDoorCode(), GameObject.Find("NoteHint").GetComponentInChildren<TextMesh>().text);
        Assert.False(offer.adWindow.activeSelf);
        Assert.True(rig.BobScript.noteHintActive);

        // Entering the hinted code opens the door and also removes the hint object.
        Type(door.getDoorCode());
        LevelRig.Seconds(0.4f);
        Assert.Null(GameObject.Find("NoteHint"));
        Assert.Equal("Untagged", door.tag);
    }

    // ---- J13/J14: padlocks ----

    [Fact]
    public void AMissLetsBobTryAgainAndTwoTimedPicksAtLevelTwoLiftTheSideDoor()
    {
        PadScript pad = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => { pad = Padlock("padlock1", 0.3f, 2, 1f); PadlockPrefab(); });
        // Walking right, Bob stops at the solid side door at x 1, between 0.6 and 0.8 with
        // wallRight set, while still on the padlock trigger at 0.3.
        LevelRig.Hold(KeyCode.RightArrow, 0.6f);
        Assert.True(rig.BobScript.wallRight);
        Assert.InRange(rig.Bob.transform.position.x, 0.6f, 0.8f);
        Assert.Equal(4, rig.IconIndex);

        Use();
        Assert.NotNull(GameObject.Find("Padlock(Clone)"));
        // At level 2 the first hole is transparent; the picks use lockhole1 and lockhole2.
        Assert.Equal(0, GameObject.Find("lockhole0").GetComponent<SpriteRenderer>().color.a);
        // A commit away from the centre closes the screen, plays the fail sound and leaves the
        // padlock tagged, so Bob can try again.
        Commit("lockhole1", false);
        Assert.True(EngineHost.RunUntil(() => GameObject.Find("Padlock(Clone)") == null, 2));
        Assert.Equal("lockFailSound", rig.TopBar.GetComponent<AudioSource>().lastPlayed.name);
        Assert.False(rig.BobScript.isBusy);
        Assert.Equal("Padlocks", pad.tag);

        Use();
        // The first centred commit plays lockDoneSound and the screen stays open for the second
        // hole.
        Commit("lockhole1", true);
        Assert.Equal("lockDoneSound", rig.TopBar.GetComponent<AudioSource>().lastPlayed.name);
        LevelRig.Frames(10);
        Assert.NotNull(GameObject.Find("Padlock(Clone)"));
        Commit("lockhole2", true);
        Assert.True(EngineHost.RunUntil(() => GameObject.Find("Padlock(Clone)") == null, 2));
        // Both holes done: the side door moves up to y 10, and the padlock goes untagged and
        // transparent.
        Assert.Equal(10, GameObject.Find("padlock1Door").transform.position.y);
        Assert.Equal("Untagged", pad.tag);
        Assert.Equal(0, pad.GetComponent<SpriteRenderer>().color.a);
        Assert.False(rig.BobScript.isBusy);

        LevelRig.Hold(KeyCode.RightArrow, 0.5f);
        // With the door out of the way Bob walks past x 1.2.
        Assert.True(rig.Bob.transform.position.x > 1.2f);
    }

    // Both holes of a level 2 padlock slide into place.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void AWatchedAdBreaksThePadlock(int level)
    {
        AdManager.rewardedAvailable = true;
        PadScript pad = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => { pad = Padlock("padlock1", 0, level, 1f); PadlockPrefab(); });
        LevelRig.Frames(2);
        Use();
        PadlockSkipScript skip = GameObject.Find("Padlock(Clone)").GetComponent<PadlockSkipScript>();
        Assert.True(skip.adWindow.activeSelf);

        Transform[] holes = GameObject.Find("Padlock(Clone)").GetComponent<PadlockScript>().lockhole.ToArray();
        skip.OnButtonClick();
        LevelRig.Seconds(0.3f);
        // Level 1 checks lockhole0 only; level 2 checks lockhole1 and lockhole2. Each must be
        // within 0.001 of x 0 after 0.3 s.
        for (int i = level == 1 ? 0 : 1; i <= (level == 1 ? 0 : 2); i++) Assert.Equal(0, holes[i].position.x, 3);
        Assert.True(EngineHost.RunUntil(() => GameObject.Find("Padlock(Clone)") == null, 3));
        Assert.Equal(new[] { "Rewarded_BreakLock" }, EvvanorNative.RewardVideosPlayed);
        Assert.Equal("Untagged", pad.tag);
        Assert.Equal(10, GameObject.Find("padlock1Door").transform.position.y);
        Assert.False(rig.BobScript.isBusy);
    }

    // ---- J15: wires ----

    [Fact]
    public void CuttingTheWireTheSignalReachesSwitchesTheLaserOffAndOpensThePanel()
    {
        PanelScript panel = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => { panel = ElectricPanel(0, 2); WiresPrefab(); });
        LevelRig.Frames(2);
        Assert.Equal(3, rig.IconIndex);
        Use();
        Assert.Equal("showElectric", rig.BobScript.currentAction);

        // Taps the wire whose signal end is marked.
        EngineHost.TapObject(WireNames[MarkedWire() - 1]);
        LevelRig.Seconds(0.2f);
        Assert.Equal(-10, GameObject.Find("laser1").transform.position.y);
        Assert.Equal("laserOutSound", rig.TopBar.GetComponent<AudioSource>().lastPlayed.name);
        Assert.Equal("panelOpen", panel.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Untagged", panel.tag);
        // The opened panel has moved from x 0 to 0.15.
        Assert.Equal(0.15f, panel.transform.position.x, 3);
        // Achievement 9 stays at 0 for a cut made right away; the last test earns it with a late
        // cut.
        Assert.Equal(0, Game.bob4Achievements[9]);
        LevelRig.Seconds(1f);
        Assert.Null(GameObject.Find("Wires(Clone)"));
        Assert.False(rig.BobScript.isBusy);

        // Bob walks through the laser's old spot at x 2 without the round ending.
        LevelRig.Hold(KeyCode.RightArrow, 2f);
        Assert.True(rig.Bob.transform.position.x > 2.5f);
        Assert.False(Game.gameover);
    }

    [Fact]
    public void AWrongWireOrTheTimeRunningOutIsGameOverAndTheScreenCloses()
    {
        LevelRig rig = LevelRig.Load("France1", 0, F, r => { ElectricPanel(0, 2); WiresPrefab(); });
        LevelRig.Frames(2);
        Use();
        // % 3 picks the next wire round from the marked one, which is always a wrong wire.
        EngineHost.TapObject(WireNames[MarkedWire() % 3]);
        LevelRig.Seconds(0.2f);
        Assert.True(Game.gameover);
        // After a wrong cut the laser stays at floor height.
        Assert.Equal(F, GameObject.Find("laser1").transform.position.y);
        LevelRig.Seconds(0.5f);
        Assert.Null(GameObject.Find("Wires(Clone)"));

        EngineHost.Reset();
        Restart();
        // France12 is loaded for the timeout: the round is still on at 5.9 s after Use and over by
        // 6.1 s.
        rig = LevelRig.Load("France12", 0, F, r => { ElectricPanel(0, 2); WiresPrefab(); });
        LevelRig.Frames(2);
        Use();
        LevelRig.Seconds(5.9f);
        Assert.False(Game.gameover);
        LevelRig.Seconds(0.2f);
        Assert.True(Game.gameover);
        Assert.Equal("0:00", GameObject.Find("wiresTimer").GetComponent<TextMesh>().text);
        LevelRig.Seconds(0.6f);
        Assert.Null(GameObject.Find("Wires(Clone)"));
    }

    // ---- J16: hacker kit ----

    [Fact]
    public void SlidingOffTheGridFailsAndReachingTheTargetOpensTheHackerDoorAndItsStair()
    {
        DoorScript door = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => { door = Door("hdoor1", 0, "HackerDoors"); HackerKitPrefab(); });
        LevelRig.Frames(2);
        // The hacker door at x 0 is the object Bob stands at, so Use opens the kit directly.
        Assert.Equal(9, rig.IconIndex);
        Use();
        Assert.Equal("showHackerKit", rig.BobScript.currentAction);
        // First run: a shortest route off the grid. The kit closes with the fail sound and the
        // door stays shut.
        PlayHacker(HackerMoves(false));
        Assert.Null(GameObject.Find("HackerKit(Clone)"));
        Assert.Equal("hackerFailSound", rig.TopBar.GetComponent<AudioSource>().lastPlayed.name);
        Assert.False(rig.BobScript.isBusy);
        Assert.Equal("HackerDoors", door.tag);

        // Two frames pass before Use, and the kit is opened a second time.
        LevelRig.Frames(2);
        Use();
        List<int> moves = HackerMoves(true);
        // The route to the target needs more than one slide.
        Assert.True(moves.Count > 1);
        PlayHacker(moves);
        Assert.Null(GameObject.Find("HackerKit(Clone)"));
        Assert.Equal("Untagged", door.tag);
        Assert.Equal("Stairs", GameObject.Find("hdoor1Stair").tag);
        Assert.Equal("Stairs", GameObject.Find("hdoor1StairTop").tag);
        Assert.False(rig.BobScript.isBusy);
        // Once the door is open, Bob stands at its stair and the icon switches to the stairs.
        Assert.Equal("Stairs", rig.BobScript.objectNearBobName);
        Assert.Equal(5, rig.IconIndex);

        // Use now climbs the stair above floor height.
        Use();
        LevelRig.Seconds(1f);
        Assert.True(rig.Bob.transform.position.y > F + 1);
    }

    // ---- J17 cloakroom, J18 key cards ----

    [Fact]
    public void AtTheCloakroomBobDressesAsSecurityAndSecurityGuardsNoLongerSeeHim()
    {
        EnemyScript guard = null;
        GameObject cloakroom = null;
        // Bob comes from the left; the cloakroom's trigger still holds him 0.6 past its middle.
        LevelRig rig = LevelRig.Load("France1", -2.3f, F, r =>
        {
            // The cloakroom trigger is 1.4 wide and centred at -1.4. Its skeleton renderer plays
            // the dressing animation.
            cloakroom = LevelRig.Trigger("Cloakroom", "Untagged", -1.4f, F, 1.4f);
            cloakroom.AddComponent<MeshRenderer>();
            cloakroom.AddComponent<SkeletonAnimation>();
            guard = Guard(EnemyScript.ComponentType.Security, 3, Sensor(1.5f, 4), "left");
        });
        LevelRig.Frames(2);
        Assert.Equal(1, rig.IconIndex);
        Use();
        // Using it renames the cloakroom to CloakroomEmpty. Bob then goes from go_dressing to
        // dressing and walks past -0.8 on the way.
        Assert.Equal("CloakroomEmpty", cloakroom.name);
        Assert.Equal("go_dressing", rig.BobScript.currentAction);
        Assert.True(EngineHost.RunUntil(() => rig.BobScript.currentAction == "dressing", 1));
        Assert.True(rig.Bob.transform.position.x > -0.8f);
        LevelRig.Frames(1);
        Assert.True(Game.bobSecurity);
        Assert.Equal("anim_dressing_full", cloakroom.GetComponent<SkeletonAnimation>().AnimationName);
        LevelRig.Seconds(1.3f);
        Assert.False(rig.BobScript.isBusy);
        // After dressing, Bob wears skin24 and Game.bobSecurity is set.
        Assert.Equal("skin24", rig.BobAnim.skeleton.Skin.Name);

        // Walking right takes Bob into the sensor, which spans -0.5 to 3.5, where the security
        // guard faces left. The guard must neither warn nor alert.
        LevelRig.Hold(KeyCode.RightArrow, 1.2f);
        Assert.True(rig.Bob.transform.position.x > 0);
        LevelRig.Seconds(1.5f);
        Assert.DoesNotContain(guard.currentAction, new[] { "warning", "alert" });
        Assert.False(Game.gameover);

        // A further Use at the new spot leaves Bob free.
        Use();
        Assert.False(rig.BobScript.isBusy);
    }

    [Fact]
    public void AKeyCardOpensOnlyTheDoorOfItsColourAndIsUsedUp()
    {
        DoorScript red = null, blue = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r =>
        {
            red = Door("reddoor", 0);
            blue = Door("bluedoor", 1.5f);
            Prefab("bluecard", p => { p.AddComponent<SpriteRenderer>(); p.AddComponent<FlyCardScript>(); });
        });
        // The card a knocked-out scientist hands over (LevelThreatTests covers the hand-over itself).
        rig.BobScript.SetCardKey("bluecard");
        // The card flies to a fixed point at (1.58, 3.57), and Bob is free again once it lands.
        rig.BobScript.PickUpCardKey();
        LevelRig.Seconds(1.5f);
        Assert.Equal(new Vector3(1.58f, 3.57f, 0), GameObject.Find("bluecard").transform.position);
        Assert.False(rig.BobScript.isBusy);
        Assert.Equal(14, rig.IconIndex);

        // At the red door the blue card does nothing: the red door stays shut and the card is
        // kept.
        Use();
        Assert.Equal("Doors", red.tag);
        Assert.NotNull(GameObject.Find("bluecard"));

        EngineHost.KeyDown(KeyCode.RightArrow);
        // Bob walks until he is past 1.4, onto the blue door's trigger at 1.5.
        Assert.True(EngineHost.RunUntil(() => rig.Bob.transform.position.x > 1.4f, 2));
        EngineHost.KeyUp(KeyCode.RightArrow);
        LevelRig.Frames(2);
        Assert.Equal(15, rig.IconIndex);
        // Using the card at its own door removes the card and opens the door and its stair.
        Use();
        Assert.Null(GameObject.Find("bluecard"));
        Assert.Equal("Untagged", blue.tag);
        Assert.Equal("Stairs", GameObject.Find("bluedoorStair").tag);
        Assert.Equal("Stairs", GameObject.Find("bluedoorStairTop").tag);
    }

    // ---- J20 gadgets ----

    [Fact]
    public void TheMasterKeyByTapOpensThePadlockAtOnceAndTheUmbrellaHidesBobUntilHeMoves()
    {
        // Slot 1 holds gadget 1, the master key here, and slot 2 holds gadget 5, the umbrella used
        // with Alpha2. The master key shows as the gadget1 sprite in gadgetSlot1.
        Game.gadgetSlots = new[] { 1, 5, -1 };
        PadScript pad = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => pad = Padlock("padlock1", 0.3f, 1, 1f));
        LevelRig.Frames(2);
        Assert.Equal(11, rig.IconIndex);
        Assert.Equal("gadget1", Find<SpriteRenderer>("gadgetSlot1").sprite.name);

        // A tap on the master key opens the padlock without its screen. The side door is raised,
        // and the slot is set to 0, shown as gadget0.
        EngineHost.TapObject("gadgetSlot1");
        Assert.Equal("Untagged", pad.tag);
        Assert.Equal(10, GameObject.Find("padlock1Door").transform.position.y);
        Assert.Equal("doorOpenSound", rig.TopBar.GetComponent<AudioSource>().lastPlayed.name);
        Assert.Equal(0, Game.gadgetSlots[0]);
        Assert.Equal("gadget0", Find<SpriteRenderer>("gadgetSlot1").sprite.name);
        Assert.Null(GameObject.Find("Padlock(Clone)"));

        LevelRig.Seconds(0.5f);
        // Alpha2 uses the second slot. The umbrella hides Bob in shadow, stops his body's physics
        // and empties that slot.
        LevelRig.Press(KeyCode.Alpha2);
        LevelRig.Seconds(1f);
        Assert.Equal("umbrella", rig.BobScript.currentAction);
        Assert.True(rig.BobScript.bobInShadow);
        Assert.False(rig.BobBody.simulated);
        Assert.Equal(0, Game.gadgetSlots[1]);

        // Any short move ends the umbrella: shadow off, physics back and Bob in bobStay.
        LevelRig.Hold(KeyCode.RightArrow, 0.1f);
        LevelRig.Seconds(0.3f);
        Assert.False(rig.BobScript.bobInShadow);
        Assert.True(rig.BobBody.simulated);
        Assert.Equal("bobStay", rig.BobScript.currentAction);
    }

    [Fact]
    public void TheBoxCoversAKnockedOutGuardSoTheRoomNoLongerSeesTheBody()
    {
        Game.levels[6] = 2;
        // Slot 1 is set to gadget 3, which Alpha1 uses below as the box.
        Game.gadgetSlots[0] = 3;
        EnemyScript guard = null;
        EnemiesSensorScript sensor = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r =>
        {
            guard = Guard(EnemyScript.ComponentType.Security, 1.2f, sensor = Sensor(2.5f, 4), "right");
            Prefab("BoxCover", p => p.AddComponent<SpriteRenderer>());
        });
        LevelRig.Seconds(2.05f);
        EngineHost.KeyDown(KeyCode.RightArrow);
        // Bob walks right until he kicks the guard. The guard becomes "Body", and the sensor then
        // reports an enemy in the room.
        Assert.True(EngineHost.RunUntil(() => rig.BobScript.currentAction == "bobKick", 4));
        EngineHost.KeyUp(KeyCode.RightArrow);
        LevelRig.Seconds(1.2f);
        Assert.Equal("Body", guard.name);
        Assert.True(sensor.enemyHere);
        EngineHost.KeyDown(KeyCode.RightArrow);
        // Bob moves past 1.95, next to the body, before using the box.
        Assert.True(EngineHost.RunUntil(() => rig.Bob.transform.position.x > 1.95f, 1));
        EngineHost.KeyUp(KeyCode.RightArrow);
        LevelRig.Frames(2);

        LevelRig.Press(KeyCode.Alpha1);
        Assert.Equal("box", rig.BobScript.currentAction);
        LevelRig.Seconds(0.8f);
        Assert.Equal("BoxCovered", guard.name);
        Assert.False(sensor.enemyHere);
        // The cover is placed 0.38 above the guard, and the body is renamed BoxCovered, so the
        // sensor no longer counts it.
        Assert.Equal(guard.transform.position.y + 0.38f, GameObject.Find("BoxCover(Clone)").transform.position.y, 3);
        Assert.Equal(0, Game.gadgetSlots[0]);
        Assert.False(rig.BobScript.isBusy);
    }

    // ---- rules the jobs rest on ----

    // Any script may end the round while a mini-game screen is open: the screen goes and Bob stays captured.
    [Theory]
    [InlineData("Note")]
    [InlineData("Computer")]
    [InlineData("CodePanel")]
    [InlineData("Padlock")]
    [InlineData("HackerKit")]
    public void ACaptureClosesTheOpenScreenAndBobStaysCaptured(string screen)
    {
        LevelRig rig = LevelRig.Load("France1", 0, F, r => ScreenAtBob(screen));
        LevelRig.Frames(2);
        Use();
        Assert.NotNull(GameObject.Find(screen + "(Clone)"));

        // Setting gameover directly stands for a capture by any script.
        Game.gameover = true;
        LevelRig.Seconds(0.5f);
        Assert.Null(GameObject.Find(screen + "(Clone)"));
        Assert.True(rig.BobScript.isBusy);
        Assert.Equal("bobFear", rig.BobScript.currentAction);
        // A captured Bob stays busy in bobFear and does not move when right is held.
        LevelRig.Hold(KeyCode.RightArrow, 0.3f);
        Assert.Equal(0, rig.Bob.transform.position.x, 3);
    }

    [Fact]
    public void TheCodePanelOffersItsHintOnlyAfterTheNoteWasReadAndWhileNoHintIsShown()
    {
        AdManager.rewardedAvailable = true;
        LevelRig rig = LevelRig.Load("France1", 0, F, r =>
        {
            Door("door1", 3);
            CodePanel(0);
        });
        LevelRig.Frames(2);
        Use();
        CodeHintScript offer = GameObject.Find("CodePanel(Clone)").GetComponent<CodeHintScript>();
        // Before the note has been read, the panel offers no hint.
        Assert.False(offer.adWindow.activeSelf);
        LevelRig.Press(KeyCode.LeftArrow);
        // The left arrow closes the panel. A brief step and two frames follow before the second
        // Use.
        LevelRig.Hold(KeyCode.RightArrow, 0.05f);
        LevelRig.Frames(2);

        rig.BobScript.noteSeen = true;
        // With the note read but a hint already active, the offer stays hidden and no video is
        // played.
        rig.BobScript.noteHintActive = true;
        Use();
        offer = GameObject.Find("CodePanel(Clone)").GetComponent<CodeHintScript>();
        Assert.False(offer.adWindow.activeSelf);
        Assert.Empty(EvvanorNative.RewardVideosPlayed);
    }

    // The computer's hint takes the code from the computer; a dismissed video only hides the offer.
    [Theory]
    [InlineData("close")]
    [InlineData("dismiss")]
    public void TheComputerHintShowsTheComputersCodeOnlyForAWatchedVideo(string reason)
    {
        AdManager.rewardedAvailable = true;
        DoorScript door = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => { door = Door("door1", 3); Paper("pc1", "Computers", 0, "door1"); ComputerPrefab(); });
        // The finish reason decides the result: "close" counts as watched, while "dismiss" only
        // hides the offer and leaves the computer open.
        EvvanorNative.FinishReason = reason;
        LevelRig.Frames(2);
        Use();
        NoteHintScript offer = GameObject.Find("Computer(Clone)").GetComponent<NoteHintScript>();
        offer.OnButtonClick();
        LevelRig.Frames(2);
        Assert.Equal(reason == "close", GameObject.Find("NoteHint") != null);
        Assert.Equal(reason == "close", rig.BobScript.noteHintActive);
        if (reason == "close")
        {
            Assert.Equal(door.getDoorCode(), GameObject.Find("NoteHint").GetComponentInChildren<TextMesh>().text);
            Assert.Null(GameObject.Find("Computer(Clone)"));
        }
        else
        {
            Assert.False(offer.adWindow.activeSelf);
            Assert.Equal("showComputer", rig.BobScript.currentAction);
        }
    }

    // With the builder's costume the blue wire is gone: green and orange lead to the two signal ends.
    [Fact]
    public void WithTheBuilderCostumeOrangeTakesTheBlueWiresPlace()
    {
        // Costume 13 turns on the easier wires: the blue wire and the third signal end are absent,
        // so only ends 1 and 2 can be marked.
        Game.currentBobGameCostume = 13;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => { ElectricPanel(0, 2); WiresPrefab(); });
        LevelRig.Frames(2);
        Use();
        Assert.True(Game.skin13BuilderElectricEasy);
        Assert.Null(GameObject.Find("wireBlue"));
        Assert.Null(GameObject.Find("wireSignalEnd3"));
        int marked = MarkedWire();
        Assert.InRange(marked, 1, 2);
        // End 2 belongs to the orange wire in this layout, as the method's comment states.
        EngineHost.TapObject(marked == 1 ? "wireGreen" : "wireOrange");
        LevelRig.Seconds(0.2f);
        Assert.False(Game.gameover);
        Assert.Equal(-10, GameObject.Find("laser1").transform.position.y);
    }

    [Fact]
    public void KeypadClicksEnterDigitsDeleteTakesOneBackAndClearEmptiesTheEntry()
    {
        DoorScript door = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r =>
        {
            door = Door("door1", 3);
            // The note here is a plain object with no tag and no PaperScript.
            CodePanel(0, LevelRig.Obj("note1", -3, F).transform);
        });
        LevelRig.Frames(2);
        Use();
        string code = door.getDoorCode();
        // Two digits are entered and cbUp10 deletes the second, leaving the first. cbUp11 then
        // empties the entry before the whole code is typed.
        EngineHost.TapObject("cbUp" + code[0]);
        EngineHost.TapObject("cbUp" + code[1]);
        EngineHost.TapObject("cbUp10");
        Assert.Equal(code.Substring(0, 1), ShownText("codePanelText"));
        EngineHost.TapObject("cbUp11");
        Assert.Equal("", ShownText("codePanelText"));
        foreach (char d in code) EngineHost.TapObject("cbUp" + d);
        LevelRig.Seconds(0.4f);
        Assert.Equal("Untagged", door.tag);
        Assert.False(rig.BobScript.isBusy);
    }

    // With touch control a tap on the close button (for the note, on empty space) closes the screen and frees Bob;
    // nothing is opened.
    [Theory]
    [InlineData("Note")]
    [InlineData("Computer")]
    [InlineData("CodePanel")]
    [InlineData("Padlock")]
    [InlineData("HackerKit")]
    public void WithTouchControlATapClosesTheScreenAndFreesBob(string screen)
    {
        DoorScript door = null;
        LevelRig rig = LevelRig.Load("France1", 0, F, r => door = ScreenAtBob(screen));
        // Touch control is switched on after loading. Tapping Bob's icon then opens the screen,
        // much as Use does with keys.
        Game.mobileControl = true;
        LevelRig.Frames(2);
        EngineHost.TapObject("BobIcons");
        LevelRig.Frames(3);
        Assert.NotNull(GameObject.Find(screen + "(Clone)"));
        Assert.True(rig.BobScript.isBusy);

        // The note has no close button, so a tap on empty space at (-5, 3) closes it.
        if (screen == "Note") EngineHost.Tap(new Vector2(-5, 3));
        else EngineHost.TapObject("closeComputer");
        LevelRig.Seconds(0.5f);
        Assert.Null(GameObject.Find(screen + "(Clone)"));
        Assert.False(rig.BobScript.isBusy);
        // Closing never opens anything: door1 keeps its tag and Bob stays at x 0.
        Assert.NotEqual("Untagged", door.tag);
        Assert.Equal(0, rig.Bob.transform.position.x, 3);
    }

    // A right cut that lands in the last second of the wires timer earns its achievement (France12: 5 s).
    [Fact]
    public void ARightCutInTheLastSecondEarnsTheAchievement()
    {
        LevelRig rig = LevelRig.Load("France12", 0, F, r => { ElectricPanel(0, 2); WiresPrefab(); });
        LevelRig.Frames(2);
        Use();
        // On France12 a cut 5.3 s after Use counts as within the last second of the timer.
        LevelRig.Seconds(5.3f);
        EngineHost.TapObject(WireNames[MarkedWire() - 1]);
        LevelRig.Seconds(0.2f);
        Assert.False(Game.gameover);
        Assert.Equal(-10, GameObject.Find("laser1").transform.position.y);
        Assert.Equal(1, Game.bob4Achievements[9]);
    }
}
