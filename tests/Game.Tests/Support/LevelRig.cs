using System;
using System.Collections.Generic;
using Spine.Unity;
using Spine.Unity.Examples;
using UnityEngine;

// The base rig of a level scene (R0): every object BobScript, ScreensInput and the HUD scripts look up at Start,
// built in code when the scene loads, so Application.loadedLevelName is the level's name. Bob stands on the floor
// y = LevelRig.Floor; the target, alert door, exit door and the one hidden stash are parked far to the right
// (x >= 20) until a test moves them next to Bob.
public sealed class LevelRig
{
    public const float Floor = -2.3f;
    public const int UiLayer = 5;

    // Options, read when the scene is built (set them before Load).
    public string Scene;
    public float BobX, BobY;
    public bool NoStartDoor = true;
    public float[] StashX = { 40 };       // hm1..hmN on Bob's floor; each gets a HiddenMoneyScript, tag Money
    public int StashesWithMoney = 1;       // ScreensInput.hiddenWithMoney
    public Action<LevelRig> Extra;         // builds the test's own objects in the same scene load, before any Start

    // Handles.
    public GameObject Bob;
    public BobScript BobScript;
    public SkeletonAnimation BobAnim;
    public Rigidbody2D BobBody;
    public ChangeSkeletonElements Hat;
    public ScreensInput Screens;
    public CrossScript Cross;
    public BobIconsScript Icons;
    public SpriteRenderer IconRenderer;
    public readonly List<Sprite> IconSprites = new List<Sprite>();
    public LevelTargetScript Target;
    public LevelAlertScript Alert;
    public GameObject EscapeStair;         // the alert door's stairName ("alertStair"), Untagged until the alert
    public DetectiveScript Detective;
    public EnemiesSensorScript DetectiveSensor;
    public AlarmCounterScript AlarmCounter;
    public SoundsCollectionsScript TopBar;
    public IngameGadgetTopScript Gadgets;
    public TimeCounterScript Timer;
    public MoneyCounterScript Money;
    public readonly List<Sprite> Digits = new List<Sprite>();
    public ExitDoorScript ExitDoor;
    public WellDoneScript WellDone;
    public GameObject HiddenMoney;
    public readonly List<GameObject> Stashes = new List<GameObject>();
    public GameObject Grates;

    public LevelRig(string scene = "France1", float bobX = 0, float bobY = Floor)
    {
        Scene = scene;
        BobX = bobX;
        BobY = bobY;
    }

    // Builds the rig and runs one frame (every Start). Season and level number are set from the scene name
    // ("France3" -> france, 3; "Level0" -> tutorial) and mobile control is off, unless the test set them after.
    public static LevelRig Load(string scene = "France1", float bobX = 0, float bobY = Floor, Action<LevelRig> extra = null)
    {
        LevelRig rig = new LevelRig(scene, bobX, bobY);
        rig.Extra = extra;
        return rig.Load();
    }

    public LevelRig Load()
    {
        SetGameFor(Scene);
        Action<string> build = name => { if (name == Scene) Build(); };
        EngineHost.SceneLoading += build;
        try
        {
            EngineHost.LoadScene(Scene);
        }
        finally
        {
            EngineHost.SceneLoading -= build;
        }
        EngineHost.Step();
        return this;
    }

    // A later load of the same level (restart) builds the rig again when asked to: call before the load happens.
    public void RebuildOnReload()
    {
        Action<string> build = null;
        build = name => { if (name == Scene) { EngineHost.SceneLoading -= build; Build(); } };
        EngineHost.SceneLoading += build;
    }

    static void SetGameFor(string scene)
    {
        GlobalGameSettings g = GlobalGameSettings.SharedInstance;
        g.mobileControl = false;
        foreach (string season in new[] { "france", "russia", "japan" })
        {
            if (scene.ToLower().StartsWith(season))
            {
                // Russia and Japan are loaded as the global map loads them; France is the state's own season.
                if (season == "russia") g.initVariables_russia(season);
                if (season == "japan") g.initVariables_japan(season);
                g.currentGameSeason = season;
                g.currentLevelNumber = int.Parse(scene.Substring(season.Length));
            }
        }
        if (scene == "Level0") g.currentLevelNumber = 0;
    }

    void Build()
    {
        Obj("MainCamera", 0, 0).transform.position = new Vector3(0, 0, -10);
        GameObject.Find("MainCamera").tag = "MainCamera";
        GameObject.Find("MainCamera").AddComponent<Camera>();

        Bob = Obj("BobHero", BobX, BobY);
        BobBody = Bob.AddComponent<Rigidbody2D>();
        Bob.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.9f);
        Bob.AddComponent<AudioSource>();
        Bob.AddComponent<MeshRenderer>();
        BobAnim = Bob.AddComponent<SkeletonAnimation>();
        BobAnim.initialSkinName = "skin1";
        Hat = Bob.AddComponent<ChangeSkeletonElements>();
        Hat.hatSource = new SpineAtlasAsset();
        Hat.hatSlot = "hat";
        Hat.hatBackName = "hat_back";
        Hat.hatFrontName = "hat_front";
        Hat.hatSideName = "hat_side";
        BobScript = Bob.AddComponent<BobScript>();
        BobScript.bobSkeleton = BobAnim;
        BobScript.noStartDoor = NoStartDoor;
        BobScript.searchSound = Clip("searchSound");
        BobScript.stepsSound = Clip("stepsSound");
        BobScript.bobPunch = Clip("bobPunch");
        BobScript.bobShock = Clip("bobShock");
        BobScript.blinkSound = Clip("blinkSound");
        BobScript.shockerShot = Clip("shockerShot");
        BobScript.levelComplete = Clip("levelComplete");
        Child(Bob, "ShockerLine", 0, 0, typeof(MeshRenderer), typeof(SkeletonAnimation));
        Child(Bob, "ShockerMask", 0, 0);

        Cross = Obj("Cross", 0, 0).AddComponent<CrossScript>();
        Obj("bobInLift", BobX, BobY);
        Obj("bobShadow", BobX, BobY);

        GameObject icons = Obj("BobIcons", BobX, BobY + 1);
        icons.layer = UiLayer;
        icons.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        IconRenderer = icons.AddComponent<SpriteRenderer>();
        Icons = icons.AddComponent<BobIconsScript>();
        for (int i = 0; i < 16; i++) IconSprites.Add(Sprite("icon" + i));
        Icons.icons.AddRange(IconSprites);

        // The level controller and its hidden money.
        GameObject level = Obj("LevelObjects", 0, 0, typeof(AudioSource));
        Screens = level.AddComponent<ScreensInput>();
        Screens.layerMask = 1 << UiLayer;
        Screens.bobmask = 1 << 8;
        Screens.dangerMusic = Clip("dangerMusic");
        Screens.originalMusic = Clip("originalMusic");
        Screens.rewindMusic = Clip("rewindMusic");
        Screens.hiddenMoneyCount = StashX.Length;
        Screens.hiddenWithMoney = StashesWithMoney;
        HiddenMoney = Obj("HiddenMoney", 0, 0);
        for (int i = 0; i < StashX.Length; i++) Stashes.Add(Stash(i + 1, StashX[i]));
        Obj("pauseBack", 0, -20);
        Obj("rewindBack", 0, -20);

        // The target (with its HUD progress bar and arrows), the alert door and its escape stair.
        GameObject target = Trigger("levelTarget", "Targets", 20, BobY);
        Child(target, "levelTargetTrophy", 0, 0, typeof(SpriteRenderer));
        for (int i = 1; i <= 4; i++) Child(target, "GadgetTarget" + i, 0, 0.5f, typeof(SpriteRenderer));
        Obj("progressLine", 0, 3, typeof(SpriteRenderer));
        Obj("progressBack", 0, 3, typeof(SpriteRenderer));
        Target = target.AddComponent<LevelTargetScript>();
        Target.progressMask = Obj("progressMask", 0, 3).transform;

        GameObject alert = Trigger("alertDoor", "Alerts", 24, BobY);
        Obj("aprogressLine", 0, 3, typeof(SpriteRenderer));
        Obj("aprogressBack", 0, 3, typeof(SpriteRenderer));
        Grates = Obj("Grates", 0, 0);
        Child(Grates, "grate1", 0, 0, typeof(GrateScript));
        Alert = alert.AddComponent<LevelAlertScript>();
        Alert.stairName = "alertStair";
        StairsScript escape = Stair("alertStair", 25, BobY, "Untagged");
        Pair(escape, Stair("alertStairTop", 25, BobY + 2, "Untagged"));
        EscapeStair = escape.gameObject;

        // The Detective, parked above the level, and the HUD counter it drives.
        GameObject sensor = Trigger("DetectiveSensor", "Sensors", -30, 20, 2, 2);
        DetectiveSensor = sensor.AddComponent<EnemiesSensorScript>();
        GameObject detective = Obj("Detective", -4.2f, 20, typeof(Rigidbody2D), typeof(MeshRenderer), typeof(AudioSource));
        detective.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.9f);
        detective.AddComponent<SkeletonAnimation>();
        Detective = detective.AddComponent<DetectiveScript>();
        Detective.sensor = DetectiveSensor;
        Detective.hideStopTime = 10;
        Detective.direction = "left";
        Detective.whereBobToGo = "left";
        Detective.warningSprite = Obj("detectiveWarning", 0, 0).AddComponent<MeshRenderer>();
        Detective.alertSprite = Obj("detectiveAlert", 0, 0).AddComponent<MeshRenderer>();
        Detective.radioSound = Clip("radioSound");
        Detective.blinkSound = Clip("detectiveBlink");
        GameObject alarm = Obj("alarmTimerBack", 0, 3.6f, typeof(TextMesh));
        AlarmCounter = alarm.AddComponent<AlarmCounterScript>();
        Obj("alarmBar", 0.5f, 20);
        Obj("detectiveShadow", -4.2f, 20);

        GameObject rewindNoise = Obj("RewindNoise", 0, 0, typeof(MeshRenderer));
        rewindNoise.AddComponent<SkeletonAnimation>();
        Obj("RewindScreen", 0, 0, typeof(SpriteRenderer));
        Obj("MakeScreenShot", 0, 0, typeof(ScreenCapture));

        // HUD.
        GameObject topBar = Obj("topBar", 0, 3.5f, typeof(AudioSource));
        TopBar = topBar.AddComponent<SoundsCollectionsScript>();
        foreach (var f in typeof(SoundsCollectionsScript).GetFields())
        {
            if (f.FieldType == typeof(AudioClip)) f.SetValue(TopBar, Clip(f.Name));
        }
        for (int i = 0; i < 10; i++) Digits.Add(Sprite("digit" + i));
        GameObject slots = Obj("GadgetSlots", 2, 3.5f);
        for (int i = 1; i <= 3; i++)
        {
            GameObject slotGo = Obj("gameGadgetSlot" + i, 1 + i, 3.5f);
            GameObject slot = Child(slotGo, "gadgetSlot" + i, 0, 0, typeof(SpriteRenderer));
            slot.layer = UiLayer;
            slot.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            Child(slotGo, "tip" + i, 0, 0, typeof(SpriteRenderer));
        }
        Gadgets = slots.AddComponent<IngameGadgetTopScript>();
        for (int i = 0; i < 7; i++) Gadgets.gadgetsSprites.Add(Sprite("gadget" + i));
        Gadgets.tipSprite = Sprite("tip");
        GameObject time = Obj("TimeCounter", -3, 3.5f);
        for (int i = 1; i <= 6; i++) Child(time, "tdc" + i, -0.2f * i, 0, typeof(SpriteRenderer));
        Timer = time.AddComponent<TimeCounterScript>();
        Timer.digits.AddRange(Digits);
        GameObject money = Obj("MoneyCounter", 3, 3.5f);
        for (int i = 1; i <= 7; i++) Child(money, "mdc" + i, -0.2f * i, 0, typeof(SpriteRenderer));
        Money = money.AddComponent<MoneyCounterScript>();
        Money.digits.AddRange(Digits);
        Obj("FlyMoneyGUI", 3, 3.5f);

        // The exit door (an endLevel trigger once the target is taken) and the pop-up shown at the end.
        GameObject exit = Trigger("endDoor", "Untagged", 28, BobY);
        for (int i = 1; i <= 4; i++) Obj("exitTarget" + i, 28, BobY + 1, typeof(SpriteRenderer));
        ExitDoor = exit.AddComponent<ExitDoorScript>();
        ExitDoor.doorType = "exit";
        ExitDoor.whereToSlide = "left";
        WellDone = Obj("wellDone", 0, 0).AddComponent<WellDoneScript>();

        Wall(BobX - 4.4f, BobY);
        Wall(BobX + 4.4f, BobY);

        // The tutorial's pop-up manager (its singleton is called by the target, alert door and money in Level0).
        if (Scene == "Level0")
        {
            TutorialPopupManager tutorial = Obj("TutorialPopupManager", 0, 0).AddComponent<TutorialPopupManager>();
            tutorial.popups = new GameObject[0];
            tutorial.worldCanvas = tutorial.transform;
            tutorial.pointerTransform = Obj("tutorialPointer", 0, 0).transform;
            tutorial.pointer = tutorial.pointerTransform.gameObject.AddComponent<SkeletonGraphic>();
            tutorial.bobIconAboveHead = IconRenderer;
        }

        RegisterPrefabs();
        if (Extra != null) Extra(this);
    }

    static void RegisterPrefabs()
    {
        GameObject coin = new GameObject("FlyMoney", typeof(SpriteRenderer), typeof(FlyMoneyScript));
        Resources.Register("FlyMoney", coin);
        foreach (string name in new[] { "FlyTrophy", "FlyTrophyRussia", "FlyTrophyJapan" })
        {
            GameObject trophy = new GameObject(name, typeof(SpriteRenderer));
            FlyTrophyScript fly = trophy.AddComponent<FlyTrophyScript>();
            for (int i = 0; i < 15; i++) fly.trophies.Add(Sprite(name + "_" + i));
            Resources.Register(name, trophy);
        }
    }

    // ---- builders (usable from Extra or after Load; a new object's Start runs on the next frame) ----

    public static GameObject Obj(string name, float x, float y, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject Child(GameObject parent, string name, float localX, float localY, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(localX, localY, 0);
        return go;
    }

    // A trigger box (no body): Bob's OnTrigger*2D messages see its name and tag.
    public static GameObject Trigger(string name, string tag, float x, float y, float w = 0.6f, float h = 1f)
    {
        GameObject go = Obj(name, x, y);
        go.tag = tag;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = true;
        return go;
    }

    // A solid box named "wall" (what BobScript, EnemyScript and DetectiveScript stop at).
    public static GameObject Wall(float x, float y = Floor, string name = "wall")
    {
        GameObject go = Obj(name, x, y);
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 1.5f);
        return go;
    }

    // A shadow Bob can hide in (tag Shadows, named "Shadow" as the enemies' shadow test wants).
    public static GameObject Shadow(float x, float y = Floor, float w = 1f)
    {
        return Trigger("Shadow", "Shadows", x, y, w, 1f);
    }

    // Hidden money spot hmN under HiddenMoney; ScreensInput decides at Start which spots hold money.
    public GameObject Stash(int n, float x, float? y = null)
    {
        GameObject go = Trigger("hm" + n, "Money", x, y ?? BobY, 0.5f, 0.5f);
        go.transform.SetParent(HiddenMoney.transform);
        go.AddComponent<HiddenMoneyScript>();
        return go;
    }

    // A stair trigger (tag Stairs unless given); join two with Pair.
    public static StairsScript Stair(string name, float x, float y, string tag = "Stairs")
    {
        return Trigger(name, tag, x, y).AddComponent<StairsScript>();
    }

    public static void Pair(StairsScript a, StairsScript b)
    {
        a.exitStair = b.transform;
        b.exitStair = a.transform;
    }

    public static AudioClip Clip(string name) { AudioClip c = new AudioClip(); c.name = name; return c; }
    public static Sprite Sprite(string name) { Sprite s = new Sprite(); s.name = name; return s; }

    // ---- driving ----

    public static void Frames(int n = 1) { EngineHost.Step(n); }
    public static void Seconds(float s) { EngineHost.Run(s); }

    // Holds a key for that long (down on the first frame, up after), then runs two more frames so that a physics
    // step (FixedUpdate, where Bob acts on his keys) sees the release.
    public static void Hold(KeyCode key, float seconds)
    {
        EngineHost.KeyDown(key);
        EngineHost.Run(seconds);
        EngineHost.KeyUp(key);
        EngineHost.Step(2);
    }

    // A short press: held for three frames (so at least one physics step sees it), released for two.
    public static void Press(KeyCode key)
    {
        EngineHost.KeyDown(key);
        EngineHost.Step(3);
        EngineHost.KeyUp(key);
        EngineHost.Step(2);
    }

    // Puts Bob somewhere (and the lift/marker objects that follow him are not moved).
    public void PlaceBob(float x, float y)
    {
        Bob.transform.position = new Vector3(x, y, 0);
    }

    // Moves a parked object (target, alert door, exit, stash) next to Bob.
    public static void Move(Component c, float x, float y) { c.transform.position = new Vector3(x, y, 0); }
    public static void Move(GameObject go, float x, float y) { go.transform.position = new Vector3(x, y, 0); }

    public Sprite Icon { get { return IconRenderer.sprite; } }
    public int IconIndex { get { return IconSprites.IndexOf(IconRenderer.sprite); } }
}
