/*
 * Drives the player character in a side-scrolling stealth level: Update reads arrow and number
 * keys, FixedUpdate moves and animates the Spine skeleton, and the trigger and collision callbacks
 * react to walls, enemies, stairs, elevators, loot and puzzle objects. Almost all behaviour is a
 * string state machine on currentAction. An entry point sets the state, an animation name and
 * animationTimer with isAnimation; Update counts the timer down and SwitchAnim chooses the next
 * state when it reaches zero. isBusy blocks new input while a state runs, and objectNearBob with
 * objectNearBobName, set by OnTriggerStay2D and cleared through removeObjectNearBob, decides what
 * goUp acts on. From gotAlert onward, interactions are appended to parallel rewind lists;
 * startRewind begins playback, and Update later restores the logged objects and the money, time
 * and gadgets saved before the alert.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using Spine.Unity.Examples;
using GameAnalyticsSDK;
using UnityEngine.Analytics;
using DG.Tweening;
using ObviVo.Unity;
using ObviVo.Unity.Base.Implementations.Tracking;

public class BobScript : MonoBehaviour
{
    /// <summary>
    /// Not assigned anywhere in this class, so it must be set from outside; only ResetBob uses it,
    /// to blink the skeleton's alpha in Level0.
    /// </summary>
    public SkeletonAnimation bobSkeleton;
    ScreensInput screen;

    /// <summary>
    /// Transform of the scene object named "Cross". Under mobile control FixedUpdate stops Bob once
    /// he is within 0.2 units of its x, and newCross picks the walk direction by comparing its x
    /// with Bob's.
    /// </summary>
    Transform cross;
    /// <summary>
    /// Holds "left" or "right". It decides which way the bobWalk state moves in FixedUpdate, which
    /// side checkGuardPosition and setEnemyDistance use, and it is handed to stairs, doors and
    /// elevators when Bob leaves their triggers.
    /// </summary>
    string lastDirection = "left";

    /// <summary>
    /// The SpineEvent attribute lets the Spine inspector offer the skeleton's event names as
    /// choices for the string below.
    /// </summary>
    [SpineEvent]
    public string footstepEventName;

    /// <summary>
    /// wallLeft and wallRight are set and cleared by wall and Sidedoor collisions and stop walking
    /// that way. bobInShadow marks Bob as hidden, and while it is true removeObjectNearBob keeps
    /// the current target. bobFinish is raised at the exit, during rewind, in shadow with skin17
    /// and by a guard shock, and lowered again by walking out of shadow, a stair exit or the end of
    /// a rewind.
    /// </summary>
    public bool wallLeft, wallRight, bobInShadow, bobFinish, endLevel, noteSeen, noteHintActive;

    /// <summary>
    /// Walking speed in world units per second. clearAllEffects resets it to 1.6, and skins,
    /// trophies and the speed-run skin raise it by a fraction; for example skin2 gives 1.6 + 1.6 *
    /// 0.05 = 1.68.
    /// </summary>
    float bobSpeed = 1.6f;
    /// <summary>
    /// Speed, in units per second, of the bobShadow marker during an elevator ride; setTrophyEffect
    /// scales it, so 1.2 with a 20 percent trophy becomes 1.44.
    /// </summary>
    float elevatorSpeed = 1.2f;
    /// <summary>
    /// Added to or taken from Bob's scale on every fixed step of a door or lift transition, with no
    /// time factor: 25 steps take the scale from 1 down to 0.9.
    /// </summary>
    float showSpeed = 0.004f;
    /// <summary>
    /// Seconds Bob must stand still and visible before a random idle animation plays; any key press
    /// restarts the count.
    /// </summary>
    float idleStopTime = 7.5f;  
    SkeletonAnimation playerAnim;
    MeshRenderer bobSprite;

    /// <summary>
    /// The interactable Bob stands at. objectNearBobName holds its tag, or its name for the
    /// cloakroom, exit and yellow buttons, and "none" once cleared; goUp chooses its action by
    /// comparing this string.
    /// </summary>
    public GameObject objectNearBob;
    public string objectNearBobName;
    /// <summary>
    /// Set when Bob enters a camera_place trigger within 0.4 units horizontally; lastCameraWas
    /// keeps that object after this field is cleared, and the photo action falls back on it.
    /// </summary>
    public GameObject cameraNearBob;
    GameObject lastCameraWas;
    /// <summary>
    /// Set in OnTriggerStay2D only while the elevator or stair is free, so goUp can mark it busy
    /// and read its exit.
    /// </summary>
    ElevatorScript liftGoIn;
    StairsScript stairGoIn;
    /// <summary>
    /// Set by an enemy or by a dead enemy named "Body". An enemyNearBobName of "Body" is the only
    /// case in which the box gadget works.
    /// </summary>
    GameObject enemyNearBob;
    string enemyNearBobName;
    /// <summary>
    /// shadowNearBobName is "Shadows" while Bob overlaps a shadow and "none" after leaving it;
    /// FixedUpdate puts a standing Bob into hiding only while it reads "Shadows".
    /// </summary>
    public GameObject shadowNearBob;
    public string shadowNearBobName;
    Rigidbody2D body;

    /// <summary>
    /// Exit point of the current stair or elevator. Its y compared with Bob's picks "up" or "down",
    /// and an elevator ride ends when the marker reaches it.
    /// </summary>
    Vector3 stairExitCoor;
    /// <summary>
    /// True while the bobShadow marker is moving between floors in FixedUpdate.
    /// </summary>
    bool isElevated;
    /// <summary>
    /// Placed at Bob's position for lift and door transitions and parked at (0, 10) when not
    /// needed.
    /// </summary>
    Transform bobInElev;
    /// <summary>
    /// Marker that travels vertically during a ride. The ride ends when its y plus 0.3 is within
    /// 0.1 of the exit's y.
    /// </summary>
    Transform bobShadow;
    /// <summary>
    /// Countdown of 0.6 seconds, run in FixedUpdate, both before the ride starts and before Bob
    /// steps out of the lift.
    /// </summary>
    float timerWaitForLiftDoors;

    /// <summary>
    /// While true, walking, the gadget keys and goUp do nothing; each timed state sets it and
    /// clears it when the state ends.
    /// </summary>
    public bool isBusy;
    /// <summary>
    /// Held-key flags: set on key down and cleared on key up by Update, set by newCross for mobile
    /// control, and read by FixedUpdate every physics step.
    /// </summary>
    bool leftKey, rightKey;
    public bool upKey;
    /// <summary>
    /// currentAction is the state name that drives Update, FixedUpdate and SwitchAnim; whereToGo
    /// holds "up" or "down" for stair and elevator moves.
    /// </summary>
    public string currentAction, whereToGo;
    /// <summary>
    /// Raised at the moment a kick, shock or photo lands. bobKick is cleared by interactWithEnemy,
    /// bobShocker when the shocker2 state ends, and bobPhoto when cameraOff runs.
    /// </summary>
    public bool bobKick, bobShocker, bobPhoto;
    /// <summary>
    /// Set while Bob stands in the exit trigger; SwitchAnim closes this door when the bobGoToExit
    /// state ends.
    /// </summary>
    GameObject exitDoor;
    DetectiveScript detective;
    /// <summary>
    /// Becomes true in gotAlert; after that, each stair or elevator Bob takes adds a detective
    /// checkpoint.
    /// </summary>
    bool targetReach;
    /// <summary>
    /// animationTimer counts down in Update only while isAnimation is true; at zero or below,
    /// SwitchAnim advances the state.
    /// </summary>
    float animationTimer;
    bool isAnimation;
    float idleTimer;
    BobIconsScript bobIcons;
    LevelTargetScript levelTarget;
    LevelAlertScript levelAlert;
    /// <summary>
    /// When false, Start leaves Bob busy with physics off; he is released once startDoorOut's state
    /// ends in SwitchAnim.
    /// </summary>
    public bool noStartDoor;
    /// <summary>
    /// Hidden money at the current Money object, or -1 when there is none. lastMoneyNear keeps the
    /// value from the last exit so that goUp can restore it while Bob is in shadow.
    /// </summary>
    int moneyNear;
    bool moneyShadowed;
    int lastMoneyNear;

    //subsceens
    GameObject note;
    /// <summary>
    /// Sub-screens made from Resources prefabs in goUp and destroyed by arrow keys or
    /// autoRemoveScreens; padlock also holds most other spawned objects, such as flying money,
    /// wires and the hacker kit.
    /// </summary>
    GameObject computer;
    GameObject codePanel;
    GameObject padlock;

    public AudioClip searchSound, stepsSound, bobPunch, bobShock, blinkSound, shockerShot, levelComplete;

    //skeleton line animations
    SkeletonAnimation shockerAnim;
    /// <summary>
    /// The shocker line renderer and its mask, placed and flipped by setEnemyDistance.
    /// </summary>
    MeshRenderer shockerLine;
    Transform shockerMask;
    float enemyDistance;
    /// <summary>
    /// Latch that makes the game-over block in Update run only once; ResetBob and the end of a
    /// rewind clear it.
    /// </summary>
    bool bobCatched;

    //REWIND
    public bool recOn;
    /// <summary>
    /// recOn is true from gotAlert until startRewind. While it is on, each logged interaction
    /// appends one entry each to checkPointsVec, thisEvent and thisEventTags, which stay the same
    /// length. checkpointPos is the index of the last entry, -1 when empty. Entry 0 is gotAlert's
    /// "stop" marker with a null object, and its position is where Bob returns after a rewind.
    /// </summary>
    public bool rewind;
    int moneyBeforeRecon;
    int timeBeforeRecon;
    public List<Vector2> checkPointsVec = new List<Vector2>();
    public List<GameObject> thisEvent = new List<GameObject>();
    public List<string> thisEventTags = new List<string>();
    public int checkpointPos = -1;
    /// <summary>
    /// Gadget code used from each of the three slots; the Recon copy is written only while
    /// recording. restoreUsedGadgets and restoreUsedGadgetsRewind write nonzero codes back into
    /// gadgetSlots.
    /// </summary>
    int[] usedGadgetSlot = new int[3]; 
    int[] usedGadgetSlotRecon = new int[3]; 
    List<Texture2D> screenshots = new List<Texture2D>();
    MeshRenderer RewindNoise;
    SkeletonAnimation RewindNoiseAnim;
    TipsMachineScript TipsMachine;

    float recRate = 1.0f;
    /// <summary>
    /// Seconds of real play per rewind step. Each step lowers screenshotCount, and the rewind
    /// finishes when it reaches zero or less.
    /// </summary>
    float playRate = 0.42f;

    /// <summary>
    /// Number of the tip on screen, -1 when none; the tip triggers set it, and several actions hide
    /// the tip only when it matches their number.
    /// </summary>
    int currentTipNumber;

    List<Sprite> bobSprites = new List<Sprite>();
    List<Vector3> bobPositions = new List<Vector3>();

    public bool detectiveCatch;

    /// <summary>
    /// Resources prefab name of a key card to pick up once the current push ends; an empty string
    /// means none.
    /// </summary>
    string andTakeCard = "";

    string stairNameGoIn, elevatorNameGoIn;

    public string shock_enemy_name = "";
    /// <summary>
    /// Name of the GameObject whose EnemiesSensorScript is asked for a lone enemy and told when Bob
    /// takes stairs.
    /// </summary>
    public string current_sensor = "EnemiesSensor";

    ScreenCapture MakeScreenShot;
    int screenshotCount;
    SpriteRenderer RewindScreen;
    float rewindTimer;
    Camera MainCamera;

    /// <summary>
    /// Hidden stashes collected this level; the value before the alert is saved so a rewind can
    /// restore it.
    /// </summary>
    int collected_stash;
    int collected_stash_beforeAlert;
    bool bluecard, redcard;
    /// <summary>
    /// Set when the first hacker kit is created and cleared by UnFreezeBob, so at most one kit is
    /// instantiated between unfreezes.
    /// </summary>
    bool hacker_kit_opened;
    /// <summary>
    /// Caches scene objects by name: each GameObject.Find needs that exact active object, or the
    /// GetComponent or transform call after it throws. Then it resets the per-level globals,
    /// applies the costume and trophy bonuses, and scales the rewind screen to the camera.
    /// </summary>
    void Start()
    {
        GlobalGameSettings.SharedInstance.bobSecurity = false;
        collected_stash = 0;
        collected_stash_beforeAlert = 0;
        currentAction = "bobStay";
        lastDirection = "left";
        cross = GameObject.Find("Cross").transform;
        playerAnim = GetComponent<SkeletonAnimation>();
        bobSprite = playerAnim.gameObject.GetComponent<MeshRenderer>();
        MainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        body = GameObject.Find("BobHero").GetComponent<Rigidbody2D>();
        bobInElev = GameObject.Find("bobInLift").transform;
        bobShadow = GameObject.Find("bobShadow").transform;
        bobIcons = GameObject.Find("BobIcons").GetComponent<BobIconsScript>();
        levelTarget = GameObject.Find("levelTarget").GetComponent<LevelTargetScript>();
        levelAlert = GameObject.Find("alertDoor").GetComponent<LevelAlertScript>();
        detective = GameObject.Find("Detective").GetComponent<DetectiveScript>();
        shockerAnim = GameObject.Find("ShockerLine").GetComponent<SkeletonAnimation>();
        shockerLine = GameObject.Find("ShockerLine").GetComponent<MeshRenderer>();
        shockerMask = GameObject.Find("ShockerMask").transform;
        RewindNoise = GameObject.Find("RewindNoise").GetComponent<MeshRenderer>();
        RewindNoiseAnim = GameObject.Find("RewindNoise").GetComponent<SkeletonAnimation>();
        RewindNoiseAnim.timeScale = 0;
        // Only these levels look up the TipsMachine, so elsewhere it stays null. currentTipNumber
        // changes only after a ShowTip call succeeds, so the HideTip calls guarded by a tip number
        // are not reached there.
        if (Application.loadedLevelName == "France2" || Application.loadedLevelName == "France4" || Application.loadedLevelName == "France5" || Application.loadedLevelName == "France7" || Application.loadedLevelName == "France10" || Application.loadedLevelName == "France11")
        {
            TipsMachine = GameObject.Find("TipsMachine").GetComponent<TipsMachineScript>();
        }
        if (Application.loadedLevelName == "Russia1" || Application.loadedLevelName == "Russia3" || Application.loadedLevelName == "Russia4" || Application.loadedLevelName == "Russia5" || Application.loadedLevelName == "Russia10")
        {
            TipsMachine = GameObject.Find("TipsMachine").GetComponent<TipsMachineScript>();
        }
        if (Application.loadedLevelName == "Japan2" || Application.loadedLevelName == "Japan6" || Application.loadedLevelName == "Japan9")
        {
            TipsMachine = GameObject.Find("TipsMachine").GetComponent<TipsMachineScript>();
        }
        leftKey = false;
        rightKey = false;
        upKey = false;
        // Without a start door Bob can move at once; otherwise he stays busy with physics off
        // until the door-out sequence frees him.
        if (noStartDoor)
        {
            isBusy = false;
        }
        else
        {
            isBusy = true;
            body.simulated = false;
        }
        bobInElev.position = transform.position;
        bobKick = false;
        bobShocker = false;
        bobPhoto = false;
        targetReach = false;
        // Assigning a different animation first means the idle assignment is a change of name, so
        // it is applied even if idle was already set.
        playerAnim.AnimationName = "anim_walk_side";
        playerAnim.AnimationName = "anim_idle1";
        // Starting the count at full length gives the player 7.5 seconds before the first random
        // idle.
        idleTimer = idleStopTime;
        GlobalGameSettings.SharedInstance.levelMoney = 0;
        moneyNear = -1;
        GlobalGameSettings.SharedInstance.levelAlertDoorIsOpen = false;

        // Order matters: changeSkin calls clearAllEffects, which resets bobSpeed to 1.6, so the
        // trophy bonuses must come afterwards. With skin2 and the first France trophy: 1.6 * 1.05
        // = 1.68, then 1.68 * 1.05 = 1.764.
        changeSkin(GlobalGameSettings.SharedInstance.currentBobGameCostume);
        changeHat(GlobalGameSettings.SharedInstance.currentBobGameCostume);
        setTrophyEffect();

        MakeScreenShot = GameObject.Find("MakeScreenShot").GetComponent<ScreenCapture>();
        RewindScreen = GameObject.Find("RewindScreen").GetComponent<SpriteRenderer>();

        // Asks the Evvanor instance to prepare three rewarded videos by placement name; nothing
        // here waits on the result.
        Evvanor.Instance.RequestRewardVideo("Rewarded_ShowNoteHint", null);
        Evvanor.Instance.RequestRewardVideo("Rewarded_BreakLock", null);
        Evvanor.Instance.RequestRewardVideo("Rewarded_CodeHint", null);

        //scale rewind screen to camera
        Vector2 cameraSize = new Vector2(MainCamera.pixelWidth, MainCamera.pixelHeight);
        Vector2 leftPt = MainCamera.ScreenToWorldPoint(Vector2.zero);
        Vector2 rightPt = MainCamera.ScreenToWorldPoint(cameraSize);

        // World span divided by the screen size over 100, which treats the sprite as 100 pixels
        // per unit. For example, 10 world units tall on a 1080-pixel screen gives 10 / 10.8, about
        // 0.926.
        float localYscale = (rightPt.y - leftPt.y) / (cameraSize.y / 100f);
        float localXscale = (rightPt.x - leftPt.x) / (cameraSize.x / 100f);

        RewindScreen.transform.localScale = new Vector3(localXscale, localYscale, 1);

        currentTipNumber = -1;

        // Bob counts as carrying the shocker if any slot holds gadget 4; getShockerSlotNumber is
        // the same check SwitchAnim repeats after each push.
        if (getShockerSlotNumber() >= 0)
        {
            GlobalGameSettings.SharedInstance.bobWithShocker = true;
        }

    }
    // Update is called once per frame
    void Update()
    {
        // Runs once per frame: the game-over freeze, timed-state countdowns, the idle timer,
        // rewind playback and keyboard input, in that order. When gameover is set, Bob is frozen
        // in the afraid pose just once, because bobCatched latches, and any alert progress is
        // cancelled. The early return skips idle, rewind and input handling for the rest of the
        // round.
        if (GlobalGameSettings.SharedInstance.gameover && !bobCatched)//bob catched
        {
            cross.GetComponent<CrossScript>().hideCross();
            bobCatched = true;
            isBusy = true;
            isAnimation = false;
            GetComponent<AudioSource>().Stop();
            leftKey = false;
            rightKey = false;
            upKey = false;
            if (levelAlert.isProgress)
            {
                levelAlert.resetProgress();
            }
            // Turning off the Rigidbody2D simulation stops physics from moving or pushing Bob
            // while he is caught.
            body.simulated = false;
            currentAction = "bobFear";
            playerAnim.AnimationName = "anim_afraid";

            bobSprite.sortingLayerName = "hero";
            bobSprite.sortingOrder = 0;
            return; //go out from main Update
        }
        // Timed states count down here in frame time; the checks below fire at set moments inside
        // a state, before SwitchAnim handles the end.
        if (isAnimation)
        {
            animationTimer -= Time.deltaTime;
            // Dressing starts at 1.25 seconds, already below 1.5, so the skin changes to 24 on the
            // first frame. The bobSecurity flag keeps that from repeating, and below 0.4 seconds
            // the back action gives way to idle.
            if (currentAction == "dressing" && animationTimer < 1.5f && !GlobalGameSettings.SharedInstance.bobSecurity)
            {
                GlobalGameSettings.SharedInstance.bobSecurity = true;
                changeSkin(24);
                playerAnim.AnimationName = "anim_action_back";
            }
            if (currentAction == "dressing" && animationTimer < 0.4f && playerAnim.AnimationName == "anim_action_back")
            {
                playerAnim.AnimationName = "anim_idle1";
            }
            
            // go_dressing walks Bob right each frame and keeps the timer pinned at 0.5 so the
            // state cannot expire. Once he is 0.6 units past the cloakroom, it switches to the
            // 1.25-second dressing state.
            if (currentAction == "go_dressing")
            {
                animationTimer = 0.5f;
                transform.position = new Vector2(transform.position.x + bobSpeed * Time.deltaTime, transform.position.y);
                if (transform.position.x > objectNearBob.transform.position.x + 0.6f)
                {
                    GetComponent<AudioSource>().Stop();
                    currentAction = "bobStay";
                    resetAction();
                    objectNearBob.GetComponent<SkeletonAnimation>().AnimationName = "anim_dressing_full";
                    objectNearBob.GetComponent<MeshRenderer>().sortingLayerName = "foreground";
                    currentAction = "dressing";
                    animationTimer = 1.25f;
                    isAnimation = true;
                }
            }
            // shocker2 starts at 1.3 seconds: below 0.9 (0.4 s in) the hit registers through
            // bobShocker with enemyDistance reset, and below 0.3 the line drops behind other
            // sprites.
            if (currentAction == "shocker2" && !bobShocker && animationTimer < 0.9f)
            {
                enemyDistance = 0;
                bobShocker = true;
            }
            if (currentAction == "shocker2" && animationTimer < 0.3f)
            {
                shockerLine.sortingLayerName = "Default";
                shockerLine.sortingOrder = -10;
            }
            if (animationTimer <= 0.0f)
            {
                isAnimation = false;
                SwitchAnim();
            }
        }

        // Idle Timer
        if (!bobInShadow && currentAction != "bobIdle" && currentAction == "bobStay")
        {
            idleTimer -= Time.deltaTime;
        }
        // When the clock runs out it restarts, and a coin flip picks idle2 for 2.6 seconds or
        // idle3 for 1.6 seconds; SwitchAnim returns bobIdle to bobStay.
        if (idleTimer <= 0.0f)
        {
            idleTimer = idleStopTime;
            if (Random.Range(0.0f, 1.0f) < 0.5f)
            {
                currentAction = "bobIdle";
                animationTimer = 2.6f;
                isAnimation = true;
                playerAnim.AnimationName = "anim_idle2";
            }
            else
            {
                currentAction = "bobIdle";
                animationTimer = 1.6f;
                isAnimation = true;
                playerAnim.AnimationName = "anim_idle3";
            }
        }
        // Any key restarts the idle clock. Switching to idle and straight back makes the back or
        // side action animation start again, and the side action is turned into a fresh 0.5-second
        // actionSide state unless money is being collected.
        if (Input.anyKeyDown)
        {
            idleTimer = idleStopTime;
            if (playerAnim.AnimationName == "anim_action_back")
            {
                playerAnim.AnimationName = "anim_idle1";
                playerAnim.AnimationName = "anim_action_back";
            }
            if (playerAnim.AnimationName == "anim_action_side" || playerAnim.AnimationName == "anim_action_side2")
            {
                if (currentAction != "bobGetMoney")
                {
                    playerAnim.AnimationName = "anim_idle1";
                    playerAnim.AnimationName = "anim_action_side";
                    currentAction = "actionSide";
                    animationTimer = 0.5f;
                    isAnimation = true;
                }
            }
        }

        //REWIND CONTROLER
        if (rewind)
        {
            rewindTimer += Time.deltaTime;
            if (rewindTimer >= playRate)
            {
                screenshotCount--;
                rewindTimer = 0.0f;
                if (screenshotCount <= 0)
                {
                    rewind = false;
                    //return to actual state
                    for (int i = 0; i <= checkpointPos; i++)
                    {
                        Debug.Log("thisEventTags[i] " + thisEventTags[i]);
                        if (thisEventTags[i] == "Cameras")
                        {
                            thisEvent[i].GetComponent<CameraPlaceScript>().camera.GetComponent<CameraScript>().cameraOnline();
                        }
                        if (thisEventTags[i] == "HackerDoors")
                        {
                            thisEvent[i].GetComponent<DoorScript>().closeDoor();
                        }
                        if (thisEventTags[i] == "Padlocks")
                        {
                            // The padlock object is found again by the logged object's name before
                            // its side door is closed.
                            GameObject.Find(thisEvent[i].name).GetComponent<PadScript>().closeSidedoor();
                        }
                        if (thisEventTags[i] == "Electrics")
                        {
                            thisEvent[i].GetComponent<PanelScript>().backMessage();
                        }
                        if (thisEventTags[i] == "CodePanels")
                        {
                            thisEvent[i].GetComponent<PanelScript>().backMessage();
                            GameObject.Find(thisEvent[i].GetComponent<PanelScript>().doorName).GetComponent<DoorScript>().closeDoor();
                        }
                        // Collected money was only untagged while recording, so giving the tag
                        // back makes the stash collectable again.
                        if (thisEventTags[i] == "Money")
                        {
                            thisEvent[i].tag = thisEventTags[i];
                        }
                        if (thisEventTags[i] == "Robot")
                        {
                            thisEvent[i].GetComponent<ScientistScript>().resurrectScientist();
                        }
                        if (thisEventTags[i] == "JRobot")
                        {
                            thisEvent[i].GetComponent<JRobotScript>().resurrectRobot();
                        }
                        if (thisEventTags[i] == "Turret")
                        {
                            thisEvent[i].GetComponent<TurretScript>().resurrectEnemy();
                        }
                        // Enemies tagged the same way come in two script types: those with an
                        // AmbalScript use it, and all others are expected to carry an EnemyScript.
                        if (thisEventTags[i] == "Enemies")
                        {
                            if (thisEvent[i].GetComponent<AmbalScript>() != null)
                            {
                                thisEvent[i].GetComponent<AmbalScript>().resurrectEnemy();
                            }
                            else
                            {
                                thisEvent[i].GetComponent<EnemyScript>().resurrectEnemy();
                            }
                        }
                        // The target was deactivated when taken, so it is reactivated and
                        // re-tagged. Its timer is restored, the flying trophy spawned by
                        // gotTarget is destroyed, and the exit door stops being the exit.
                        if (thisEventTags[i] == "Targets")
                        {
                            thisEvent[i].SetActive(true);
                            thisEvent[i].tag = thisEventTags[i];
                            thisEvent[i].GetComponent<LevelTargetScript>().backTimer();
                            Destroy(GameObject.Find("FlyTrophy"));
                            GameObject.Find("endDoor").tag = "Untagged";
                        }
                    }
                    // Checkpoint 0 is Bob's position at the alert door, shifted 0.15 units left by
                    // gotAlert.
                    transform.position = checkPointsVec[0];
                    restoreBobStateBeforeAlert();
                    // Removes the rewind screen object, and its reference is gone, along with the
                    // captured screenshot list.
                    Destroy(GameObject.Find("RewindScreen").gameObject);
                    screenshots.Clear();
                }
            }
            // Skips all input while a rewind is playing.
            return;
        }

        //controller
        if (currentAction != "showPadLock")
        {
            // A left or right press both sets the walk key and closes any open note, code panel or
            // computer screen, returning Bob to bobStay.
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                leftKey = true;
                if (currentAction == "showPaper")
                {
                    isBusy = false;
                    Destroy(note);
                    currentAction = "bobStay";
                    resetAction();
                }
                if (currentAction == "showCodePanel")
                {
                    isBusy = false;
                    Destroy(codePanel);
                    currentAction = "bobStay";
                    resetAction();
                }

                if (currentAction == "showComputer")
                {
                    isBusy = false;
                    Destroy(computer);
                    currentAction = "bobStay";
                    resetAction();
                }
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                rightKey = true;
                if (currentAction == "showPaper")
                {
                    isBusy = false;
                    Destroy(note);
                    currentAction = "bobStay";
                    resetAction();
                }
                if (currentAction == "showCodePanel")
                {
                    isBusy = false;
                    Destroy(codePanel);
                    currentAction = "bobStay";
                    resetAction();
                }

                if (currentAction == "showComputer")
                {
                    isBusy = false;
                    Destroy(computer);
                    currentAction = "bobStay";
                    resetAction();
                }
            }
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                upKey = true;
            }
            // Releasing up at the alert door shows icon 1 again, since holding up there hides the
            // icons.
            if (Input.GetKeyUp(KeyCode.UpArrow) && objectNearBobName == "Alerts")
            {
                bobIcons.showIcon(1);
            }
        }
        // Release handling runs even while the padlock is shown, so key flags never stick.
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            leftKey = false;
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            rightKey = false;
        }
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            upKey = false;
            if (playerAnim.AnimationName == "anim_action_back")
            {
                GetComponent<AudioSource>().Stop();
            }
        }
        // Keys 1 to 3 map to slots 0 to 2 and work only when Bob is free.
        if (Input.GetKeyDown(KeyCode.Alpha1) && !isBusy)
        {
            useGadgetInSlot(0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) && !isBusy)
        {
            useGadgetInSlot(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3) && !isBusy)
        {
            useGadgetInSlot(2);
        }

    }

    /// <summary>
    /// Ends the tutorial as if Bob had reached the exit. It works only in level0, compared
    /// case-insensitively. The bobYes state lasts 1.5 seconds; SwitchAnim then moves to bobStay2
    /// for 0.1 seconds, and the level-complete branch saves and loads the next scene. Setting
    /// bobInShadow keeps removeObjectNearBob from clearing the target during this.
    /// </summary>
    public void SkipTutorial()
    {
        if (Application.loadedLevelName.ToLower() != "level0")
        {
            return;
        }

        upKey = false;
        isBusy = true;
        bobInShadow = true;
        currentAction = "bobYes";
        playerAnim.loop = false;
        playerAnim.AnimationName = "anim_happy";
        animationTimer = 1.5f;
        isAnimation = true;
        GetComponent<AudioSource>().Stop();
        GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobYesSound");
        GetComponent<AudioSource>().PlayOneShot(levelComplete);
    }

    /// <summary>
    /// Undoes the caught state when the level restarts: it shows the cross, clears the catch latch,
    /// turns physics back on and ends in bobIdle. Because isAnimation is set, SwitchAnim turns that
    /// into bobStay as soon as animationTimer is at or below zero.
    /// </summary>
    public void ResetBob() //resetBob When level reload
    {
        cross.GetComponent<CrossScript>().showCross(new Vector3(0, 0, 0));
        bobCatched = false;
        isBusy = false;
        isAnimation = true;
        GetComponent<AudioSource>().Stop();
        body.simulated = true;
        currentAction = "bobIdle";
        playerAnim.AnimationName = "anim_idle1";
        if (Application.loadedLevelName == "Level0")
        {
            float alpha = 0f;
            // The alpha tween runs 0 to 1 in 0.1 seconds and yoyos 10 times, which is one second
            // and five blinks. An even loop count ends back at 0, so OnComplete tweens it up to 1
            // again, leaving Bob fully visible.
            DOTween.To(() => alpha, (f) => alpha = f, 1, 0.1f).OnUpdate(() =>
            {
                bobSkeleton.Skeleton.SetColor(new Color(1f, 1f, 1f, alpha));
            }).SetEase(Ease.Linear).SetLoops(10, LoopType.Yoyo).OnComplete(() =>
            {
                DOTween.To(() => alpha, (f) => alpha = f, 1, 0.1f).OnUpdate(() =>
                {
                    bobSkeleton.Skeleton.SetColor(new Color(1f, 1f, 1f, alpha));
                });
            });
        }
        bobSprite.sortingLayerName = "hero";
        bobSprite.sortingOrder = 0;

    }           
    /// <summary>
    /// Runs each physics step: it applies held keys, starts and cancels target and alert progress,
    /// moves Bob while walking, and runs the elevator ride and the scale-and-slide transitions for
    /// doors and lifts. Time.deltaTime here is the fixed step. The scale and slide offsets are per
    /// step, with no time factor.
    /// </summary>
    void FixedUpdate()
    {
        // Any direction or up key folds the open umbrella.
        if (currentAction == "umbrella")
        {
            if (leftKey || rightKey || upKey)
            {
                close_umbrella();
            }
        }
        if (upKey)
        {
            // goUp runs only at normal time scale; startRewind sets 1.1, so interactions are
            // blocked during rewind until restoreBobStateBeforeAlert sets 1 again.
            if (Time.timeScale == 1)
            {
                goUp();
            }
            // Holding up at the target or alert door starts its progress once, guarded by
            // isProgress, and plays the search loop; releasing up in the else branch resets
            // progress.
            if (objectNearBobName == "Targets" && !levelTarget.isProgress)
            {
                levelTarget.startProgress();
                if (Application.loadedLevelName == "Level0")
                {
                    TutorialPopupManager.Instance.PointersFollowBob(false);
                }
                bobIcons.hideIcon();
                currentAction = "targetProgress";
                playerAnim.AnimationName = "anim_action_back";
                GetComponent<AudioSource>().Stop();
                gameObject.GetComponent<AudioSource>().clip = searchSound;
                gameObject.GetComponent<AudioSource>().Play();
            }
            if (objectNearBobName == "Alerts" && !levelAlert.isProgress)
            {
                if (Application.loadedLevelName == "Level0")
                {
                    TutorialPopupManager.Instance.HidePointer(false);
                }
                levelAlert.startProgress();
                bobInShadow = false;
                // At the alert door Bob is pulled out of hiding and physics is turned on, unlike
                // at the target.
                body.simulated = true;
                bobIcons.hideIcon();
                currentAction = "targetProgress";
                playerAnim.AnimationName = "anim_action_back";
                playerAnim.timeScale = 1f;
                GetComponent<AudioSource>().Stop();
                gameObject.GetComponent<AudioSource>().clip = searchSound;
                gameObject.GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            if (objectNearBobName == "Targets" && levelTarget.isProgress)
            {
                levelTarget.resetProgress();
                currentAction = "bobStay";
                playerAnim.AnimationName = "anim_idle1";
            }
            if (objectNearBobName == "Alerts" && levelAlert.isProgress)
            {
                bobIcons.showIcon(12);
                levelAlert.resetProgress();
                currentAction = "bobStay";
                playerAnim.AnimationName = "anim_idle1";
            }
            // Walking out of shadow brings Bob back to normal speed, physics and the hero sorting
            // layer before the move.
            if (leftKey)
            {
                if (bobInShadow)
                {
                    playerAnim.timeScale = 1;
                    bobInShadow = false;
                    body.simulated = true;
                    bobSprite.sortingLayerName = "hero";
                    goLeft();
                }
                else
                {
                    goLeft();
                }
            }
            else if (rightKey)
            {
                if (bobInShadow)
                {
                    playerAnim.timeScale = 1;
                    bobInShadow = false;
                    body.simulated = true;
                    bobSprite.sortingLayerName = "hero";
                    goRight();
                }
                else
                {
                    goRight();
                }
            }
        }


        // From any resting or hidden state, a held direction starts the walk state with its loop
        // animation and footstep audio, unless Bob is busy.
        if (currentAction == "bobStay" || currentAction == "bobInShadow" || currentAction == "bobShadowIn" || currentAction == "bobIdle")
        {
            if (leftKey || rightKey)
            {
                if (!isBusy)
                {
                    bobInShadow = false;
                    body.simulated = true;
                    currentAction = "bobWalk";
                    playerAnim.timeScale = 1f;
                    playerAnim.AnimationName = "anim_walk_side";
                    gameObject.GetComponent<AudioSource>().Play();
                }
            }
        }
        // Letting go of both keys ends the walk.
        if (currentAction == "bobWalk" && !rightKey && !leftKey)
        {
            GetComponent<AudioSource>().Stop();
            currentAction = "bobStay";
            resetAction();
        }
        // Standing still and free inside a shadow hides Bob automatically: the shadow-in animation
        // plays at double speed for 0.4 seconds and physics is turned off. SwitchAnim then sets
        // the bobInShadow state.
        if (currentAction == "bobStay" && !rightKey && !leftKey && shadowNearBobName == "Shadows" && !isBusy)
        {
            playerAnim.timeScale = 2f;
            currentAction = "bobShadowIn";
            playerAnim.AnimationName = "anim_shadow_in";
            animationTimer = 0.4f;
            isAnimation = true;
            bobInShadow = true;
            body.simulated = false;
        }

        // After the doors have had 0.6 seconds, the marker is placed 0.3 units above Bob and the
        // ride starts.
        if (currentAction == "readyToElevate")
        {
            timerWaitForLiftDoors -= Time.deltaTime;
            if (timerWaitForLiftDoors <= 0f)
            {
                bobShadow.transform.position = new Vector3(transform.position.x, transform.position.y + 0.3f, transform.position.z);
                isElevated = true;
                currentAction = "elevating"; 
            }
        }
        // After the exit doors have had 0.6 seconds, Bob plays the lift-out animation for 0.5
        // seconds, sorted behind objects, and the lift is freed for others.
        if (currentAction == "readyToLiftOut")
        {
            timerWaitForLiftDoors -= Time.deltaTime;
            if (timerWaitForLiftDoors <= 0f)
            {
                bobInElev.position = new Vector2(0, 10);
                currentAction = "bobLiftOut";
                playerAnim.AnimationName = "anim_lift_out";
                animationTimer = 0.5f;
                isAnimation = true;
                bobSprite.sortingLayerName = "objects";
                bobSprite.sortingOrder = -1;
                liftGoIn.setBusy("none");
            }
        }
        // The marker moves at elevatorSpeed toward the exit. The ride ends when its y plus 0.3 is
        // within 0.1 of the exit y, a window 0.2 wide, so one step of elevatorSpeed times the
        // fixed step must stay below 0.2 or the marker can pass the window. For example, at 1.2
        // units per second a 3-unit climb takes about 2.5 seconds.
        if (isElevated)
        {
            if (whereToGo == "down")
            {
                bobShadow.transform.position = new Vector2(transform.position.x, bobShadow.transform.position.y - elevatorSpeed * Time.deltaTime);
            }
            else
            {
                bobShadow.transform.position = new Vector2(transform.position.x, bobShadow.transform.position.y + elevatorSpeed * Time.deltaTime);
            }
            if (Mathf.Abs(bobShadow.transform.position.y + 0.3f - stairExitCoor.y) < 0.1f)
            {
                isElevated = false;
                bobSprite.sortingLayerName = "background";
                bobSprite.sortingOrder = -1;
                liftGoIn.EndLoop();
                bobInElev.position = stairExitCoor;
                // Bob lands 0.4 units below the exit point at z 1, and the marker is parked at (0,
                // 10).
                transform.position = new Vector3(transform.position.x, stairExitCoor.y - 0.4f, 1);
                bobShadow.position = new Vector2(0, 10);


                currentAction = "readyToLiftOut";
                timerWaitForLiftDoors = 0.6f;
                GetComponent<AudioSource>().PlayOneShot(blinkSound);
                liftGoIn.exitLift.GetComponent<ElevatorScript>().OpenDoors();
            }
        }
        // Walking moves Bob by bobSpeed times the step in lastDirection, unless a wall is touching
        // on that side.
        if (currentAction == "bobWalk")
        {
            if (!wallRight && lastDirection == "right")
            {
                this.transform.position = new Vector2(transform.position.x + bobSpeed * Time.deltaTime, transform.position.y);
            }
            if (!wallLeft && lastDirection == "left")
            {
                this.transform.position = new Vector2(transform.position.x - bobSpeed * Time.deltaTime, transform.position.y);
            }
        }
        // Entering a door shrinks Bob by showSpeed each step and slides him down 0.005 or up 0.012
        // per step; SwitchAnim then teleports him to the exit.
        if (currentAction == "bobStairIn")
        {

            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - showSpeed, gameObject.transform.localScale.y - showSpeed, 1);
            //move down or up
            if (whereToGo == "down")
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - 5 * 0.001f, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + 12 * 0.001f, transform.position.z);
            }


        }
        // Going into the lift or the exit shrinks Bob and slides him up 0.012 per step; stepping
        // out reverses both.
        if (currentAction == "bobGoToExit" || currentAction == "bobLiftIn")
        {
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - showSpeed, gameObject.transform.localScale.y - showSpeed, 1);
            transform.position = new Vector3(transform.position.x, transform.position.y + 12 * 0.001f, transform.position.z);
        }
        if (currentAction == "bobStairOut")
        {
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + showSpeed, gameObject.transform.localScale.y + showSpeed, 1);
        }
        if (currentAction == "bobLiftOut")
        {
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + showSpeed, gameObject.transform.localScale.y + showSpeed, 1);
            transform.position = new Vector3(transform.position.x, transform.position.y - 12 * 0.001f, transform.position.z);
        }

        // Under mobile control Bob stops once within 0.2 units of the cross's x.
        if (GlobalGameSettings.SharedInstance.mobileControl)
        {
            if (Mathf.Abs(transform.position.x - cross.position.x) < 0.2f)
            {
                stopMove();
            }
        }
    }
    /// <summary>
    /// Runs the action for whatever objectNearBobName names, but only when Bob is free. The checks
    /// are separate ifs, and most branches set isBusy or clear the target, so normally only one
    /// applies per call. Each branch pulls Bob out of hiding, sets a state and animation, and often
    /// spawns a sub-screen prefab that later frees Bob.
    /// </summary>
    void goUp()
    {
        

        if (!isBusy)
        {
            stopMove();
            if (bobInShadow)
            {
                // In shadow the trigger exit has already reset moneyNear, so the last value is
                // brought back.
                moneyNear = lastMoneyNear;
            }
            // The cloakroom works once: renaming it to CloakroomEmpty stops this name from
            // matching again. If Bob is left of the object's x plus 0.5, he first walks right
            // through go_dressing; otherwise dressing starts on the spot.
            if (objectNearBobName == "Cloakroom" && !GlobalGameSettings.SharedInstance.bobSecurity)
            {
                GetComponent<AudioSource>().Stop();
                playerAnim.AnimationName = "anim_idle1";
                body.simulated = true;
                bobInShadow = false;
                upKey = false;
                isBusy = true;
                objectNearBob.name = "CloakroomEmpty";
                bobIcons.hideIcon();
                if (transform.position.x < objectNearBob.transform.position.x + 0.5f)
                {
                    currentAction = "go_dressing";
                    animationTimer = 0.5f;
                    isAnimation = true;
                    gameObject.GetComponent<AudioSource>().clip = stepsSound;
                    // FlipX false faces right in normal play; during rewind the flip is inverted,
                    // the same convention goLeft and goRight use.
                    if (!rewind)
                    {
                        playerAnim.skeleton.FlipX = false;
                    }
                    else
                    {
                        playerAnim.skeleton.FlipX = true;
                    }
                    lastDirection = "right";
                    if(!playerAnim.loop)
                    {
                        playerAnim.loop = true;
                    }
                    playerAnim.AnimationName = "anim_walk_side";
                    gameObject.GetComponent<AudioSource>().Play();
                }
                else
                {
                    objectNearBob.GetComponent<SkeletonAnimation>().AnimationName = "anim_dressing_full";
                    objectNearBob.GetComponent<MeshRenderer>().sortingLayerName = "foreground";
                    currentAction = "dressing";
                    animationTimer = 1.25f;
                    isAnimation = true;
                }

            }
            // Taking stairs: the stair is marked busy, Bob turns busy with physics off, and the
            // exit's height picks up or down. Bob then plays door-in at the exit's x for 0.3
            // seconds before SwitchAnim places him at the exit.
            if (objectNearBobName == "Stairs" && !objectNearBob.GetComponent<StairsScript>().isBusy)
            {
                
                cameraNearBob = null;
                cameraTipHide();
                stairNameGoIn = objectNearBob.GetComponent<StairsScript>().exitStair.name;
                bobInShadow = false;
                body.simulated = true;
                stairGoIn.setBusy(true);
                bobInShadow = false;
                upKey = false;
                isBusy = true;
                body.simulated = false;
                if (stairExitCoor.y < transform.position.y)
                {
                    whereToGo = "down";
                }
                else
                {
                    whereToGo = "up";
                }
                currentAction = "bobStairIn";
                playerAnim.AnimationName = "anim_door_in";
                animationTimer = 0.3f;
                isAnimation = true;
                bobSprite.sortingLayerName = "background";
                transform.position = new Vector3(stairExitCoor.x, transform.position.y + 0.2f, transform.position.z);
                // After the alert, each stair Bob takes is handed to the detective as a
                // checkpoint.
                if (targetReach)
                {
                    detective.addCheckPoint(objectNearBob.name);
                }
                GetComponent<AudioSource>().Stop();
                removeObjectNearBob();
                // Tells the named sensor, if it exists, that Bob has left for the detective's
                // tracking.
                GameObject sensorObject = GameObject.Find(current_sensor);
                if (sensorObject != null)
                {
                    sensorObject.GetComponent<EnemiesSensorScript>().bobHereForDetective = false;
                }
            }
            // Riding an elevator works only while nobody is in it: the lift is marked for Bob, and
            // he plays lift-in for 0.5 seconds. SwitchAnim then closes the doors and the ride runs
            // in FixedUpdate.
            if (objectNearBobName == "Elevators" && objectNearBob.GetComponent<ElevatorScript>().someOneInLift == "none")
            {
                bobInShadow = false;
                body.simulated = true;
                elevatorNameGoIn = objectNearBob.name;
                liftGoIn.setBusy("bob");
                upKey = false;
                isBusy = true;
                body.simulated = false;
                if (stairExitCoor.y < transform.position.y)
                {
                    whereToGo = "down";
                }
                else
                {
                    whereToGo = "up";
                }
                bobSprite.sortingLayerName = "objects";
                bobSprite.sortingOrder = -1;
                currentAction = "bobLiftIn";
                playerAnim.AnimationName = "anim_lift_in";
                animationTimer = 0.5f;
                isAnimation = true;
                playerAnim.skeleton.FlipX = false;
                transform.position = new Vector3(stairExitCoor.x, transform.position.y, transform.position.z);
                playerAnim.skeleton.FlipX = false;
                if (targetReach)
                {
                    detective.addCheckPoint(objectNearBob.name);
                }
                GetComponent<AudioSource>().Stop();
            }
            // The exit check here looks for an object named "endDoor_remove"; Bob snaps to its x
            // and plays the happy sequence that ends in level completion.
            if (objectNearBobName == "endDoor_remove")
            {
                upKey = false;
                isBusy = true;
                bobInShadow = true;
                currentAction = "bobYes";
                playerAnim.loop = false;
                playerAnim.AnimationName = "anim_happy";
                animationTimer = 1.5f;
                isAnimation = true;
                transform.position = new Vector3(objectNearBob.transform.position.x, transform.position.y, transform.position.z);
                GetComponent<AudioSource>().Stop();
                GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobYesSound");
                GetComponent<AudioSource>().PlayOneShot(levelComplete);
            }
            // Opens the note screen once, unless it is already showing, and marks noteSeen so the
            // code panel can offer a hint.
            if (objectNearBobName == "Messages" && currentAction!= "showPaper")
            {
                bobInShadow = false;
                body.simulated = true;
                currentAction = "bobActionBack";
                isBusy = true;
                currentAction = "showPaper";
                note = Instantiate(Resources.Load("Note"), new Vector3(0f, -0.3f, 0.0f), transform.rotation) as GameObject;
                noteSeen = true;
                if (Application.loadedLevelName == "Level0")
                {
                    GameAnalytics.NewDesignEvent("Tutorial:ReadCode");
                }
                note.GetComponent<NoteScript>().addDoorCode(objectNearBob.GetComponent<PaperScript>().doorName);
                playerAnim.loop = false;
                playerAnim.AnimationName = "anim_action_back";
                GetComponent<AudioSource>().Stop();
                GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("openPaper");
            }
            if (objectNearBobName == "Computers")
            {
                bobInShadow = false;
                body.simulated = true;
                currentAction = "bobActionBack";
                isBusy = true;
                currentAction = "showComputer";
                computer = Instantiate(Resources.Load("Computer"), new Vector3(0f, 0f, 0.0f), transform.rotation) as GameObject;
                // In France7 the computer gets false as its second argument; every other level
                // passes true.
                if (Application.loadedLevelName == "France7")
                {
                    computer.GetComponent<ComputerScript>().addDoorCode(objectNearBob.GetComponent<PaperScript>().doorName,false);
                }
                else
                {
                    computer.GetComponent<ComputerScript>().addDoorCode(objectNearBob.GetComponent<PaperScript>().doorName, true);
                }
                playerAnim.loop = false;
                playerAnim.AnimationName = "anim_action_back";
                GetComponent<AudioSource>().Stop();
                if (currentTipNumber == 12)
                {
                    TipsMachine.HideTip();
                }
            }
            // A code panel opens only until PanelScript reports it as used; the panel gets the
            // door it unlocks and whether the note was read.
            if (objectNearBobName == "CodePanels" && !objectNearBob.GetComponent<PanelScript>().isUsed)
            {
                bobInShadow = false;
                body.simulated = true;
                currentAction = "bobStay";
                isBusy = true;
                currentAction = "showCodePanel";
                string doorName = objectNearBob.GetComponent<PanelScript>().doorName;
                codePanel = Instantiate(Resources.Load("CodePanel"), new Vector3(0f, -0.3f, 0.0f), transform.rotation) as GameObject;
                codePanel.GetComponent<CodeHintScript>().NoteSeen(noteSeen);
                if (Application.loadedLevelName == "Level0")
                {
                    GameAnalytics.NewDesignEvent("Tutorial:OpenDoorcodeGame");
                }
                codePanel.GetComponent<CodePanelScript>().addDoorCode(doorName, objectNearBob.name);
                playerAnim.loop = false;
                playerAnim.AnimationName = "anim_action_back";
                GetComponent<AudioSource>().Stop();
            }
            // Bob turns to face the padlock, based on which side of him it is, before the lock
            // mini-game opens. While currentAction is showPadLock, Update ignores arrow presses.
            if (objectNearBobName == "Padlocks")
            {

                upKey = false;
                if (objectNearBob.transform.position.x > transform.position.x)
                {
                    playerAnim.skeleton.FlipX = false;
                }
                else
                {
                    playerAnim.skeleton.FlipX = true;
                }
                bobInShadow = false;
                body.simulated = true;
                isBusy = true;
                if (Application.loadedLevelName == "Level0")
                {
                    if (objectNearBob.name == "padlock1")
                    {
                        GameAnalytics.NewDesignEvent("Tutorial:OpenedLockGameF3");
                    }
                    else if (objectNearBob.name == "padlock2")
                    {
                        GameAnalytics.NewDesignEvent("Tutorial:OpenedLockGameF1");
                    }
                }
                padlock = Instantiate(Resources.Load("Padlock"), new Vector3(0f, -1f, 0.0f), transform.rotation) as GameObject;
                padlock.GetComponent<PadlockScript>().addDoorName(objectNearBob.GetComponent<PadScript>().doorName, objectNearBob.name, objectNearBob.GetComponent<PadScript>().padLevel, true);
                bobSprite.sortingLayerName = "hero";
                playerAnim.loop = false;
                playerAnim.AnimationName = "anim_action_side";
                currentAction = "actionSide";
                animationTimer = 0.5f;
                isAnimation = true;
                GetComponent<AudioSource>().Stop();
            }
            // Electrical panels are logged for rewind and open the wires game: France3 passes
            // false with 10, Japan6 and Japan10 pass false with the panel's own timer, and the
            // other levels pass true with 10.
            if (objectNearBobName == "Electrics")
            {
                writeEventForRewind(objectNearBob.name, objectNearBob.tag);
                bobInShadow = false;
                body.simulated = true;
                currentAction = "bobStay";
                isBusy = true;
                currentAction = "showElectric";
                padlock = Instantiate(Resources.Load("Wires"), new Vector3(0f, 0f, 0.0f), transform.rotation) as GameObject;
                if (Application.loadedLevelName == "France3")
                {
                    padlock.GetComponent<WiresScript>().addLaserName(objectNearBob.GetComponent<PanelScript>().doorName, objectNearBob.name, false, 10);
                }else if (Application.loadedLevelName == "Japan6" || Application.loadedLevelName == "Japan10")
                {
                    padlock.GetComponent<WiresScript>().addLaserName(objectNearBob.GetComponent<PanelScript>().doorName, objectNearBob.name, false, objectNearBob.GetComponent<PanelScript>().transformator_timer);
                }
                else
                {
                    padlock.GetComponent<WiresScript>().addLaserName(objectNearBob.GetComponent<PanelScript>().doorName, objectNearBob.name,true,10);
                }
                playerAnim.loop = false;
                playerAnim.AnimationName = "anim_action_back";
                GetComponent<AudioSource>().Stop();
            }
            // Only the first visit instantiates a hacker kit; until UnFreezeBob clears
            // hacker_kit_opened, later visits call addDoorName on the object already held in
            // padlock.
            if(objectNearBobName == "HackerDoors")
            {
                isBusy = true;
                writeEventForRewind(objectNearBob.name, objectNearBob.tag);
                bobInShadow = false;
                body.simulated = true;
                currentAction = "showHackerKit";
                if (!hacker_kit_opened)
                {
                    padlock = Instantiate(Resources.Load("HackerKit"), new Vector3(0f, 0f, 0.0f), transform.rotation) as GameObject;
                    hacker_kit_opened = true;
                }
                if(Application.loadedLevelName == "France7")
                {
                    padlock.GetComponent<HackerKitScript>().addDoorName(objectNearBob.name, false);
                }else
                {
                    padlock.GetComponent<HackerKitScript>().addDoorName(objectNearBob.name, true);
                }
                playerAnim.loop = false;
                playerAnim.AnimationName = "anim_action_back";
                GetComponent<AudioSource>().Stop();
            }
            // A coloured door opens only with the card of the same colour; the card's scene object
            // is destroyed and the card flag cleared, so each card opens one door.
            if (objectNearBobName == "Doors")
            {
                if (bluecard || redcard)
                {
                    if (objectNearBob.name == "bluedoor" && bluecard)
                    {
                        bobInShadow = false;
                        body.simulated = true;
                        GetComponent<AudioSource>().Stop();
                        isBusy = true;
                        upKey = false;
                        currentAction = "bobGetMoney";
                        playerAnim.AnimationName = "anim_action_back";
                        animationTimer = 0.2f;
                        isAnimation = true;
                        Destroy(GameObject.Find("bluecard").gameObject);
                        bluecard = false;
                        objectNearBob.GetComponent<DoorScript>().openDoor();
                        removeObjectNearBob();
                    }
                    else if (objectNearBob.name == "reddoor" && redcard)
                    {
                        bobInShadow = false;
                        body.simulated = true;
                        GetComponent<AudioSource>().Stop();
                        isBusy = true;
                        upKey = false;
                        currentAction = "bobGetMoney";
                        playerAnim.AnimationName = "anim_action_back";
                        animationTimer = 0.2f;
                        isAnimation = true;
                        Destroy(GameObject.Find("redcard").gameObject);
                        redcard = false;
                        objectNearBob.GetComponent<DoorScript>().openDoor();
                        removeObjectNearBob();
                    }
                }
            }
            if (objectNearBobName == "yellow_button")
            {
                bobInShadow = false;
                body.simulated = true;
                GetComponent<AudioSource>().Stop();
                isBusy = true;
                currentAction = "bobGetMoney";
                playerAnim.AnimationName = "anim_action_back";
                animationTimer = 0.2f;
                isAnimation = true;
                objectNearBob.GetComponent<YellowButtonScript>().DeactivateRobot();
                removeObjectNearBob();
            }
            // A stash with money spawns flying coins, plays a sound and counts toward
            // collected_stash; an empty one, with moneyNear 0 or -1, is just cleared. While
            // recording, the object is untagged rather than destroyed, so the rewind can give its
            // tag back.
            if (objectNearBobName == "Money" && moneyNear > 0)
            {
                if (Application.loadedLevelName == "Level0")
                {
                    TutorialPopupManager.Instance.PointersFollowBob(false);
                }
                // The amount is read again from the object at the moment of pickup.
                moneyNear = objectNearBob.gameObject.GetComponent<HiddenMoneyScript>().moneyAmount;
                bobInShadow = false;
                body.simulated = true;
                GetComponent<AudioSource>().Stop();
                isBusy = true;
                padlock = Instantiate(Resources.Load("FlyMoney"), new Vector3(transform.position.x, transform.position.y + 0.7f, 0f), transform.rotation) as GameObject;
                padlock.GetComponent<FlyMoneyScript>().setMoney(moneyNear, moneyShadowed);
                currentAction = "bobGetMoney";
                playerAnim.AnimationName = "anim_action_back";
                animationTimer = 0.2f;
                isAnimation = true;
                GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobMoney1Sound");
                collected_stash++;
                if (recOn)
                {
                    writeEventForRewind(objectNearBob.name, objectNearBob.tag);
                    objectNearBob.tag = "Untagged";
                    removeObjectNearBob();
                }
                else
                {
                    Destroy(objectNearBob);
                    removeObjectNearBob();
                }
            }
            else if (objectNearBobName == "Money")
            {
                bobInShadow = false;
                body.simulated = true;
                if (recOn)
                {
                    writeEventForRewind(objectNearBob.name, objectNearBob.tag);
                    objectNearBob.tag = "Untagged";
                    removeObjectNearBob();
                }
                else
                {
                    Destroy(objectNearBob);
                    removeObjectNearBob();
                }
                currentAction = "bobGetMoney";
                playerAnim.AnimationName = "anim_action_back";
                animationTimer = 0.2f;
                isAnimation = true;
                GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobMoney2Sound");
            }

        }

    }
    /// <summary>
    /// Only turns Bob and sets the walk direction; the movement itself happens in FixedUpdate's
    /// bobWalk branch. Moving away cancels any target or alert progress. A wall on the left stops
    /// Bob at once.
    /// </summary>
    void goLeft()
    {

        if (!isBusy)
        {
            if (objectNearBobName == "Targets" && levelTarget.isProgress)
            {
                upKey = false;
                levelTarget.resetProgress();
            }
            if (objectNearBobName == "Alerts" && levelAlert.isProgress)
            {
                upKey = false;
                levelAlert.resetProgress();
            }
            gameObject.GetComponent<AudioSource>().clip = stepsSound;
            leftKey = true;
            if (!rewind)
            {
                playerAnim.skeleton.FlipX = true;
            }
            else
            {
                playerAnim.skeleton.FlipX = false;
            }
            lastDirection = "left";
            if(!playerAnim.loop)
            {
                playerAnim.loop = true;
            }
            if (wallLeft)
            {
                GetComponent<AudioSource>().Stop();
                leftKey = false;
                currentAction = "bobStay";
                playerAnim.AnimationName = "anim_idle1";
            }
        }

    }
    /// <summary>
    /// Mirror of goLeft for the right side, with the same progress cancelling and wall stop.
    /// </summary>
    void goRight()
    {

        if (!isBusy)
        {
            if (objectNearBobName == "Targets" && levelTarget.isProgress)
            {
                upKey = false;
                levelTarget.resetProgress();
            }
            if (objectNearBobName == "Alerts" && levelAlert.isProgress)
            {
                upKey = false;
                levelAlert.resetProgress();
            }
            gameObject.GetComponent<AudioSource>().clip = stepsSound;
            rightKey = true;
            if (!rewind)
            {
                playerAnim.skeleton.FlipX = false;
            }
            else
            {
                playerAnim.skeleton.FlipX = true;
            }
            lastDirection = "right";
            if (!playerAnim.loop)
            {
                playerAnim.loop = true;
            }
            if (wallRight)
            {
                GetComponent<AudioSource>().Stop();
                rightKey = false;
                currentAction = "bobStay";
                playerAnim.AnimationName = "anim_idle1";
            }
        }

    }
    /// <summary>
    /// A wall or side door counts as left or right by comparing x positions; an exact tie sets
    /// neither flag. Walls set flags only when Bob is free. A turret reports whether Bob is on its
    /// right side, and only then does Bob kick it.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.gameObject.name == "wall" || collision.gameObject.tag == "Sidedoor")
        {
            if (collision.gameObject.transform.position.x < transform.position.x)
            {
                if (!isBusy)
                {
                    wallLeft = true;
                    currentAction = "bobStay";
                    if (GlobalGameSettings.SharedInstance.mobileControl)
                    {
                        stopMove();
                        currentAction = "bobStay";
                        playerAnim.AnimationName = "anim_idle1";
                        GetComponent<AudioSource>().Stop();
                    }
                }
            }
        }
        if (collision.gameObject.name == "wall" || collision.gameObject.tag == "Sidedoor")
        {
            if (collision.gameObject.transform.position.x > transform.position.x)
            {

                if (!isBusy)
                {
                    wallRight = true;
                    currentAction = "bobStay";
                    if (GlobalGameSettings.SharedInstance.mobileControl)
                    {
                        stopMove();
                        currentAction = "bobStay";
                        playerAnim.AnimationName = "anim_idle1";
                        GetComponent<AudioSource>().Stop();
                    }
                }
            }
        }
        if (collision.gameObject.tag == "Turret")
        {
            if (collision.gameObject.GetComponent<TurretScript>().CheckBobRightSide(transform.position.x))
            {
                objectNearBob = collision.gameObject;
                GetComponent<AudioSource>().Stop();
                isBusy = true;
                currentAction = "bobKick";
                playerAnim.AnimationName = "anim_attack_side";
                animationTimer = 0.3f;
                isAnimation = true;
                bobSprite.sortingLayerName = "foreground";
                bobSprite.sortingOrder = 1;
            }
        }
    }
    /// <summary>
    /// Clears the wall flag for the side the object is on, using the same x comparison as the enter
    /// handler.
    /// </summary>
    void OnCollisionExit2D(Collision2D collision)
    {

        if (collision.gameObject.name == "wall" || collision.gameObject.tag == "Sidedoor")
        {
            if (collision.gameObject.transform.position.x < transform.position.x)
            {
                wallLeft = false;
            }
        }
        if (collision.gameObject.name == "wall" || collision.gameObject.tag == "Sidedoor")
        {
            if (collision.gameObject.transform.position.x > transform.position.x)
            {
                wallRight = false;
            }
        }
    }
    /// <summary>
    /// Handles one-shot tip triggers, enemy contact, camera spots, robots and the exit. Tip
    /// triggers destroy themselves so each fires once. gametip0 to gametip7 store the tip number
    /// plus one, so gametip3 stores 4; from gametip9 on the stored number equals the tip. The
    /// closetip triggers hide whatever tip is showing.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        //tips Machine
        if (coll.gameObject.name == "gametip0")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(0);
            currentTipNumber = 1;
        }
        if (coll.gameObject.name == "gametip1")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(1);
            currentTipNumber = 2;
        }
        if (coll.gameObject.name == "closetip1")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }
        if (coll.gameObject.name == "gametip2")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(2);
            currentTipNumber = 3;
        }

        if (coll.gameObject.name == "gametip3")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(3);
            currentTipNumber = 4;
        }

        if (coll.gameObject.name == "gametip4")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(4);
            currentTipNumber = 5;
        }

        if (coll.gameObject.name == "gametip5")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(5);
            currentTipNumber = 6;
        }
        if (coll.gameObject.name == "gametip6")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(6);
            currentTipNumber = 7;
        }

        if (coll.gameObject.name == "gametip7")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(7);
            currentTipNumber = 8;
        }

        if (coll.gameObject.name == "gametip9")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(9);
            currentTipNumber = 9;
        }

        // This tip, like tips 12 and 14, is shown only while the matching entry in levels is below
        // 2.
        if (coll.gameObject.name == "gametip10" && GlobalGameSettings.SharedInstance.levels[3] < 2)
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(10);
            currentTipNumber = 10;
        }
        if (coll.gameObject.name == "closetip10")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }

        if (coll.gameObject.name == "gametip11")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(11);
            currentTipNumber = 11;
        }
        if (coll.gameObject.name == "closetip11")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }

        if (coll.gameObject.name == "gametip12" && GlobalGameSettings.SharedInstance.levels[6] < 2)
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(12);
            currentTipNumber = 12;
        }
        if (coll.gameObject.name == "closetip12")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }

        if (coll.gameObject.name == "gametip13")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(13);
            currentTipNumber = 13;
        }
        if (coll.gameObject.name == "closetip13")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }

        if (coll.gameObject.name == "gametip14" && GlobalGameSettings.SharedInstance.levels[10] < 2)
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(14);
            currentTipNumber = 14;
        }
        if (coll.gameObject.name == "closetip14")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }


        if (coll.gameObject.name == "gametip15")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(15);
            currentTipNumber = 15;
        }
        if (coll.gameObject.name == "closetip15")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }

        if (coll.gameObject.name == "gametip16")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(16);
            currentTipNumber = 16;
        }
        if (coll.gameObject.name == "closetip16")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }

        if (coll.gameObject.name == "gametip17")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(17);
            currentTipNumber = 17;
        }
        if (coll.gameObject.name == "closetip17")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }

        if (coll.gameObject.name == "gametip18")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(18);
            currentTipNumber = 18;
        }
        if (coll.gameObject.name == "closetip18")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }

        if (coll.gameObject.name == "gametip19")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(19);
            currentTipNumber = 19;
        }
        if (coll.gameObject.name == "closetip19")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }

        if (coll.gameObject.name == "gametip20")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(20);
            currentTipNumber = 20;
        }
        if (coll.gameObject.name == "closetip20")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }


        if (coll.gameObject.name == "gametip21")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(21);
            currentTipNumber = 21;
        }
        if (coll.gameObject.name == "closetip21")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }
        if (coll.gameObject.name == "gametip22")
        {
            Destroy(coll.gameObject);
            TipsMachine.ShowTip(22);
            currentTipNumber = 22;
        }
        if (coll.gameObject.name == "closetip22")
        {
            Destroy(coll.gameObject);
            TipsMachine.HideTip();
        }

        // A visible Bob touching an enemy other than the one named exactly "Ambal" attacks it.
        // Guards are shocked if a slot holds gadget 4; other enemies are kicked. Mummy and Ambal
        // variants are named by object name; the rest report their enemyType.
        if (coll.gameObject.name != "Ambal" && coll.gameObject.tag == "Enemies" && !bobInShadow && !GlobalGameSettings.SharedInstance.gameover && currentAction != "bobLiftIn")
        {
            enemyNearBob = coll.gameObject;
            string enemyName;
            if ((coll.gameObject.name == "Mummy") || (coll.gameObject.name == "Mummy1") || (coll.gameObject.name == "Mummy2"))
            {
                enemyName = "Mummy";
            }else if ( (coll.gameObject.name == "Ambal") || (coll.gameObject.name == "Ambal1") || (coll.gameObject.name == "Ambal2"))
            {
                enemyName = "Ambal";
            }
            else
            {
                enemyName = enemyNearBob.GetComponent<EnemyScript>().enemyType.ToString();
            }
            GetComponent<AudioSource>().Stop();
            isBusy = true;
            if (enemyName == "Guard") //shockGun on Guards
            {
                // With no shocker, Bob is freed again and no attack state is set.
                int shockerSlot = getShockerSlotNumber();
                if (shockerSlot >= 0)
                {
                    playerAnim.timeScale = 1f;
                    currentAction = "bobShock";
                    playerAnim.AnimationName = "anim_attack_shocker";
                    animationTimer = 0.3f;
                    if (currentTipNumber == 14)
                    {
                        TipsMachine.HideTip();
                    }

                    // The slot is emptied, but its code is recorded so it can be refilled later;
                    // the analytics event names the item.
                    usedGadgetSlot[shockerSlot] = 4;
                    if (recOn)
                    {
                        usedGadgetSlotRecon[shockerSlot] = 4;
                    }
                    GlobalGameSettings.SharedInstance.gadgetSlots[shockerSlot] = 0;
                    GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
                    GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(4);
                    bobFinish = false;
                    
                    
                    //Analytics_changes (Shock_Item)
					Dictionary<string, object> parameters_ShockItem = new Dictionary<string, object>();
            		parameters_ShockItem["item_name"] = "Stun gun";
            		parameters_ShockItem["item_type"] = "gadget";
            		parameters_ShockItem["item_level"] = GlobalGameSettings.SharedInstance.currentLevelNumber;
           			Analytics.CustomEvent("item_used", parameters_ShockItem);
                }
                else
                {
                    isBusy = false;
                }
            }
            else
            {
                playerAnim.timeScale = 1f;
                currentAction = "bobKick";
                playerAnim.AnimationName = "anim_attack_side";
                animationTimer = 0.3f;
            }
            isAnimation = true;
            bobSprite.sortingLayerName = "foreground";
            bobSprite.sortingOrder = 1;
        }

        // The camera spot counts only when entered within 0.4 units horizontally; the photo gadget
        // needs cameraNearBob set.
        if ((coll.gameObject.tag == "camera_place") && Mathf.Abs(transform.position.x - coll.gameObject.transform.position.x) < 0.4f)
        {
            cameraTipShow();
            cameraNearBob = coll.gameObject;
            lastCameraWas = cameraNearBob;

        }
        //Robot
        if (coll.gameObject.tag == "Robot" && !bobInShadow)
        {
            if (Application.loadedLevelName == "France2")
            {
                if (currentTipNumber == 9)
                {
                    TipsMachine.HideTip();
                }
            }
            objectNearBob = coll.gameObject;
            GetComponent<AudioSource>().Stop();
            isBusy = true;
            currentAction = "bobKick";
            playerAnim.AnimationName = "anim_attack_side";
            animationTimer = 0.3f;
            isAnimation = true;
            bobSprite.sortingLayerName = "foreground";
            bobSprite.sortingOrder = 1;
        }
        //End Level
        if (coll.gameObject.tag == "endLevel")
        {
            GameObject.Find("endDoor").GetComponent<ExitDoorScript>().hideArrows();
            isBusy = true;
            endLevel = true;
            currentAction = "bobYes";
            playerAnim.loop = false;
            playerAnim.AnimationName = "anim_happy";
            playerAnim.timeScale = 0.8f;
            animationTimer = 2f;
            isAnimation = true;
            bobFinish = true;
            body.simulated = false;
            detective.detectiveStop();
            transform.position = new Vector3(coll.gameObject.transform.position.x, transform.position.y, transform.position.z);
            GetComponent<AudioSource>().Stop();
            GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobYesSound");
            GameObject.Find("wellDone").GetComponent<WellDoneScript>().startWellDone();
            GetComponent<AudioSource>().PlayOneShot(levelComplete);
        }
    }

    /// <summary>
    /// Runs on every physics step while Bob overlaps a trigger, so the current target and its icon
    /// are set again each step. When several triggers overlap, whichever is handled last in a step
    /// wins. Elevators return early, and a stair is taken only when no target is set.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        //Dead enemy
        if (coll.gameObject.name == "Body")
        {
            // A dead enemy's body enables the box gadget and shows its tip.
            enemyNearBob = coll.gameObject;
            enemyNearBobName = coll.gameObject.name;
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().showTips(3);
        }


        if (coll.gameObject.name == "Cloakroom" )
        {
            objectNearBob = coll.gameObject;
            objectNearBobName = objectNearBob.name;
            bobIcons.showIcon(1);
        }else if (coll.gameObject.tag == "Shadows")
        {
            
            shadowNearBob = coll.gameObject;
            shadowNearBobName = coll.gameObject.tag;
            // With skin17, standing in shadow raises bobFinish.
            if(GlobalGameSettings.SharedInstance.skin17Splinter && !bobFinish)
            {
                bobFinish = true;
            }
        }
        if (coll.gameObject.tag == "Elevators")
        {
            objectNearBob = coll.gameObject;
            // A busy elevator clears the target, so Bob cannot enter; a free one opens its doors
            // and records its exit.
            if (objectNearBob.GetComponent<ElevatorScript>().someOneInLift == "none")
            {
                liftGoIn = objectNearBob.GetComponent<ElevatorScript>();
                stairExitCoor = liftGoIn.exitLift.position;
                liftGoIn.OpenDoors();
                objectNearBobName = coll.gameObject.tag;
                bobIcons.showIcon(5);
            }
            else
            {
                removeObjectNearBob();
            }
            return;
        }
        if (coll.gameObject.tag == "Stairs" && objectNearBob == null)
        {
            objectNearBob = coll.gameObject;
            if (!objectNearBob.GetComponent<StairsScript>().isBusy)
            {
                stairGoIn = objectNearBob.GetComponent<StairsScript>();
                bobIcons.showIcon(5);
                stairExitCoor = objectNearBob.GetComponent<StairsScript>().exitStair.position;
                objectNearBobName = coll.gameObject.tag;
            }
            else
            {
                removeObjectNearBob();
            }
        }
        else if (coll.gameObject.tag == "Targets" || coll.gameObject.tag == "Alerts")
        {
            // While up is held the icons stay hidden, matching the progress started in
            // FixedUpdate.
            if (!upKey)
            {
                if (coll.gameObject.tag == "Alerts")
                {
                    bobIcons.showIcon(12);
                }
                if (coll.gameObject.tag == "Targets")
                {
                    bobIcons.showIcon(13);
                }
            }
            objectNearBob = coll.gameObject;
            objectNearBobName = coll.gameObject.tag;
        }
        else if (coll.gameObject.tag == "Doors")
        {
            if (coll.gameObject.name == "reddoor")
            {
                bobIcons.showIcon(14);
            }
            if (coll.gameObject.name == "bluedoor")
            {
                bobIcons.showIcon(15);
            }
            objectNearBob = coll.gameObject;
            objectNearBobName = coll.gameObject.tag;
        }
        else if (coll.gameObject.tag == "HackerDoors")
        {
            bobIcons.showIcon(9);
            objectNearBob = coll.gameObject;
            objectNearBobName = coll.gameObject.tag;
        }
        else if (coll.gameObject.tag == "endLevel")
        {
            objectNearBob = coll.gameObject;
            objectNearBobName = coll.gameObject.name;
            exitDoor = objectNearBob;
        }
        else if (coll.gameObject.tag == "Lasers")
        {

            // Lasers end the game at once; skin7 spares Bob only while he stands still or idles.
            if(!GlobalGameSettings.SharedInstance.skin7HavokLasersNotActive || (GlobalGameSettings.SharedInstance.skin7HavokLasersNotActive && currentAction!= "bobStay" && currentAction != "bobIdle"))
            {
                GlobalGameSettings.SharedInstance.gameover = true;
            }
        }
        else if (coll.gameObject.tag == "Computers")
        {
            bobIcons.showIcon(8);
            objectNearBob = coll.gameObject;
            objectNearBobName = coll.gameObject.tag;
        }else if (coll.gameObject.tag =="yellow_buttons")
        { 
            bobIcons.showIcon(1);
            objectNearBob = coll.gameObject;
            objectNearBobName = coll.gameObject.name;
        }

        //hiddeMoney 
        else if (coll.gameObject.tag == "Money")
        {
            // With skin11, money is collected on contact with no key press, then the object is
            // untagged or destroyed, and moneyNear goes back to -1.
            if(GlobalGameSettings.SharedInstance.skin11PirateAutopick)
            {
                moneyNear = coll.gameObject.GetComponent<HiddenMoneyScript>().moneyAmount;
                moneyShadowed = coll.gameObject.GetComponent<HiddenMoneyScript>().shadowed;
                if (moneyNear > 0)
                {
                    padlock = Instantiate(Resources.Load("FlyMoney"), new Vector3(transform.position.x, transform.position.y + 0.7f, 0f), transform.rotation) as GameObject;
                    padlock.GetComponent<FlyMoneyScript>().setMoney(moneyNear, moneyShadowed);
                    GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobMoney1Sound");
                    collected_stash++;
                }
                if (recOn)
                {
                    writeEventForRewind(coll.gameObject.name, "Money");
                    coll.gameObject.tag = "Untagged";
                    removeObjectNearBob();
                }
                else
                {
                    Destroy(coll.gameObject);
                    removeObjectNearBob();
                }
                moneyNear = -1;
            }else
            {
                bobIcons.showIcon(1);
                objectNearBob = coll.gameObject;
                objectNearBobName = coll.gameObject.tag;
                moneyNear = objectNearBob.GetComponent<HiddenMoneyScript>().moneyAmount;
                moneyShadowed = coll.gameObject.GetComponent<HiddenMoneyScript>().shadowed;
            }
        }
        else if (coll.gameObject.tag == "Messages")
        {
            bobIcons.showIcon(2);
            objectNearBob = coll.gameObject;
            objectNearBobName = coll.gameObject.tag;
        }
        else if (coll.gameObject.tag == "Electrics")
        {
            bobIcons.showIcon(3);
            objectNearBob = coll.gameObject;
            objectNearBobName = coll.gameObject.tag;
        }
        else if (coll.gameObject.tag == "CodePanels")
        {
            bobIcons.showIcon(7);
            objectNearBob = coll.gameObject;
            objectNearBobName = coll.gameObject.tag;
        }
        else if (coll.gameObject.tag == "Padlocks" && !rewind)
        {
            // The padlock icon changes when any slot holds gadget 1, the one useGadgetInSlot uses
            // on padlocks.
            if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == 1 || GlobalGameSettings.SharedInstance.gadgetSlots[1] == 1 || GlobalGameSettings.SharedInstance.gadgetSlots[2] == 1)
            {
                bobIcons.showIcon(11);
            }
            else
            {
                bobIcons.showIcon(4);
            }
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().showTips(1);
            objectNearBob = coll.gameObject;
            objectNearBobName = coll.gameObject.tag;
        }
    }
    /// <summary>
    /// Clears targets and hints as Bob leaves triggers and passes his facing direction on to
    /// stairs, doors, elevators and detective points.
    /// </summary>
    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.name == "Cloakroom" || coll.gameObject.name == "CloakroomEmpty")
        {
            removeObjectNearBob();
        }
        if (coll.gameObject.name == "DetectivePoint")
        {
            if (transform.position.x < coll.gameObject.transform.position.x)
            {
                detective.whereBobToGo = "left";
                detective.direction = "left";
            }
            else
            {
                detective.whereBobToGo = "right";
                detective.direction = "right";
            }
        }

        // A camera spot is forgotten only when Bob walks out of it; lastCameraWas still remembers
        // it.
        if (coll.gameObject.tag == "camera_place" && currentAction == "bobWalk")
        {
            cameraNearBob = null;
            cameraTipHide();
        }
        if (coll.gameObject.tag == "Shadows")
        {
            shadowNearBob = null;
            shadowNearBobName = "none";
            if (currentAction == "bobWalk")
            {
                bobFinish = false;
            }
        }
        //hiddeMoney 
        else if (coll.gameObject.tag == "Money" || coll.gameObject.tag == "Stairs" || coll.gameObject.tag == "Messages" || coll.gameObject.tag == "Computers" || coll.gameObject.tag == "Doors" || coll.gameObject.tag == "CodePanels" || coll.gameObject.tag == "Padlocks" || coll.gameObject.tag == "Electrics" || coll.gameObject.tag == "HackerDoors" || coll.gameObject.tag == "yellow_buttons")
        {
            removeObjectNearBob();
            // Saves the stash amount before it is reset, for goUp to restore when Bob is in
            // shadow.
            lastMoneyNear = moneyNear;
            moneyNear = -1;
            // Stairs learn Bob's direction only when he walks past them, not when he enters them.
            if (coll.gameObject.tag == "Stairs" && currentAction != "bobStairIn")
            {
                coll.gameObject.GetComponent<StairsScript>().whereBobToGo = lastDirection;
            }
            if (coll.gameObject.tag == "HackerDoors" || coll.gameObject.tag == "Doors")
            {
                coll.gameObject.GetComponent<DoorScript>().ChangeStairBobDirection(lastDirection);
            }
            if (coll.gameObject.tag == "Padlocks")
            {
                GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(1);
            }
        }
        else if (coll.gameObject.tag == "Targets" || coll.gameObject.tag == "Alerts")
        {
            removeObjectNearBob();
        }
        else if (coll.gameObject.tag == "Elevators" && body.simulated)
        {
            coll.gameObject.GetComponent<ElevatorScript>().whereBobToGo = lastDirection;
            coll.gameObject.GetComponent<ElevatorScript>().CloseDoors("none");
            removeObjectNearBob();
        }
        else if (coll.gameObject.tag == "endLevel")
        {
            removeObjectNearBob();
        }
        //dead enemy
        if (coll.gameObject.name == "Body")
        {
            enemyNearBob = null;
            enemyNearBobName = "none";
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(3);
        }

    }
    /// <summary>
    /// Mobile control: turns Bob toward the cross and sets the key flags, so FixedUpdate walks him
    /// until he is within 0.2 units of it. If a wall blocks that side, the cross is hidden and Bob
    /// stays put.
    /// </summary>
    public void newCross()
    {
        gameObject.GetComponent<AudioSource>().clip = stepsSound;
        if (cross.position.x < transform.position.x)
        {
            playerAnim.skeleton.FlipX = false;
            lastDirection = "left";
            leftKey = true;
            rightKey = false;
            if (wallLeft)
            {
                cross.GetComponent<CrossScript>().hideCross();
                currentAction = "bobStay";
                leftKey = false;
                rightKey = false;
            }
        }
        else
        {
            playerAnim.skeleton.FlipX = true;
            lastDirection = "right";
            rightKey = true;
            leftKey = false;
            if (wallRight)
            {
                cross.GetComponent<CrossScript>().hideCross();
                currentAction = "bobStay";
                leftKey = false;
                rightKey = false;
            }
        }
    }
    /// <summary>
    /// Hides the icons only if Bob's current target has the given name.
    /// </summary>
    public void hideBobIcons(string exitName)
    {
        if (objectNearBob != null && objectNearBob.name == exitName)
        {
            bobIcons.hideIcon();
        }
    }
    public void resetAction()
    {
        playerAnim.AnimationName = "anim_idle1";
    }
    /// <summary>
    /// Starts Bob's appearance through a door: he grows back to full size for 0.5 seconds, and
    /// SwitchAnim's bobLiftOut branch then frees him, turns on physics and resets the scale to 1.
    /// </summary>
    public void startDoorOut()
    {
        bobInElev.position = new Vector2(0, 10);
        currentAction = "bobLiftOut";
        playerAnim.AnimationName = "anim_door_out";
        animationTimer = 0.5f;
        isAnimation = true;
        bobSprite.sortingLayerName = "hero";
        bobSprite.sortingOrder = 0;
    }
    /// <summary>
    /// Sends Bob into the exit: he shrinks for 0.5 seconds, then SwitchAnim sets "exited" and
    /// closes exitDoor, which must have been set by the exit trigger.
    /// </summary>
    public void goToExit()
    {
        body.simulated = false;
        currentAction = "bobGoToExit";
        playerAnim.AnimationName = "anim_lift_in";
        animationTimer = 0.5f;
        isAnimation = true;
        bobSprite.sortingLayerName = "background";
        playerAnim.skeleton.FlipX = false;
    }
    /// <summary>
    /// Frees Bob after a sub-screen or interaction ends and allows a new hacker kit. clearNear
    /// false keeps the current target, for callers that want Bob to stay at it.
    /// </summary>
    public void UnFreezeBob(bool clearNear= true)
    {
        hacker_kit_opened = false;
        if (objectNearBobName == "Padlocks")
        {
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(1);
        }

        isBusy = false;
        currentAction = "bobStay";
        if (clearNear)
        {
            removeObjectNearBob();
        }
        resetAction();
    }
    /// <summary>
    /// Makes the named stair Bob's target, or clears the target when that stair is busy.
    /// </summary>
    public void clearNearHackerDoor(string stair_name)
    {
        objectNearBob = GameObject.Find(stair_name).gameObject;
        if (!objectNearBob.GetComponent<StairsScript>().isBusy)
        {
            stairGoIn = objectNearBob.GetComponent<StairsScript>();
            bobIcons.showIcon(5);
            stairExitCoor = objectNearBob.GetComponent<StairsScript>().exitStair.position;
            objectNearBobName = GameObject.Find(stair_name).gameObject.tag;
        }
        else
        {
            removeObjectNearBob();
        }
    }
    /// <summary>
    /// While Bob is in shadow the target and icon are kept; otherwise both are cleared.
    /// </summary>
    void removeObjectNearBob()
    {
        if (!bobInShadow)
        {
            objectNearBob = null;
            objectNearBobName = "none";
            bobIcons.hideIcon();
        }
    }
    /// <summary>
    /// Called when the level target is taken. It logs the target for rewind, points arrows at the
    /// exit and grants a reward based on levels[currentLevelNumber - 1]. A value of 2 gives 30
    /// percent of the level's loot in coins; otherwise a trophy named "FlyTrophy" spawns, which the
    /// rewind later destroys by that name. RoundToInt rounds halves to even, so loot 255 gives
    /// 76.5, which becomes 76.
    /// </summary>
    public void gotTarget()
    {
        GetComponent<AudioSource>().Stop();
        writeEventForRewind(objectNearBob.name, objectNearBob.tag);
        GameObject.Find("endDoor").GetComponent<ExitDoorScript>().showArrows();
        GameObject.Find("levelTarget").GetComponent<LevelTargetScript>().hideArrows();
        removeObjectNearBob();
        upKey = false;
        currentAction = "bobStay";
        playerAnim.AnimationName = "anim_idle1";
        GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("great");
        if (GlobalGameSettings.SharedInstance.currentLevelNumber > 0)
        {
            if (GlobalGameSettings.SharedInstance.levels[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] == 2)
            {
                //draw coin for money
                padlock = Instantiate(Resources.Load("FlyMoney"), new Vector3(transform.position.x, transform.position.y + 0.7f, 0f), transform.rotation) as GameObject;
                int moneyToGive = 0;
                if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
                {
                    moneyToGive = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_france[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] * 0.3f);
                }
                if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
                {
                    moneyToGive = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_russia[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] * 0.3f);
                }
                if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
                {
                    moneyToGive = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_japan[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] * 0.3f);
                }
                Debug.Log("Percent " + moneyToGive);
                padlock.GetComponent<FlyMoneyScript>().setMoney(moneyToGive, false);
                // skin18 adds a second coin worth loot times stalkerBonus, offset 0.2 units to the
                // right.
                if (GlobalGameSettings.SharedInstance.skin18Stalker)
                {
                    GameObject secondMoney = Instantiate(Resources.Load("FlyMoney"), new Vector3(transform.position.x + 0.2f, transform.position.y + 0.7f, 0f), transform.rotation) as GameObject;
                    moneyToGive = 0;
                    if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
                    {
                        moneyToGive = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_france[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] * GlobalGameSettings.SharedInstance.stalkerBonus);
                    }
                    if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
                    {
                        moneyToGive = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_russia[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] * GlobalGameSettings.SharedInstance.stalkerBonus);
                    }
                    if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
                    {
                        moneyToGive = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_japan[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] * GlobalGameSettings.SharedInstance.stalkerBonus);
                    }
                    Debug.Log("Percent again " + moneyToGive);
                    secondMoney.GetComponent<FlyMoneyScript>().setMoney(moneyToGive, false);

                }
            }
            else
            {
                //draw gold cup for complete level
                string trophyPrefabName = "FlyTrophy";
                if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
                {
                    trophyPrefabName = "FlyTrophyRussia";
                }
                if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
                {
                    trophyPrefabName = "FlyTrophyJapan";
                }
                padlock = Instantiate(Resources.Load(trophyPrefabName), new Vector3(transform.position.x, transform.position.y + 0.5f, 0f), transform.rotation) as GameObject;
                padlock.name = "FlyTrophy";

                if (GlobalGameSettings.SharedInstance.skin18Stalker)
                {
                    padlock = Instantiate(Resources.Load("FlyMoney"), new Vector3(transform.position.x, transform.position.y + 0.7f, 0f), transform.rotation) as GameObject;
                    int moneyToGive = 0;
                    if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
                    {
                        moneyToGive = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_france[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] * GlobalGameSettings.SharedInstance.stalkerBonus);
                    }
                    if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
                    {
                        moneyToGive = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_russia[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] * GlobalGameSettings.SharedInstance.stalkerBonus);
                    }
                    if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
                    {
                        moneyToGive = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_japan[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] * GlobalGameSettings.SharedInstance.stalkerBonus);
                    }
                    Debug.Log("Percent " + moneyToGive);
                    padlock.GetComponent<FlyMoneyScript>().setMoney(moneyToGive, false);
                }

            }
        }
        else
        {
            // In the training level the reward is 30 percent of the training loot only when
            // levels[0] is 1; in every other case it is 100.
            padlock = Instantiate(Resources.Load("FlyMoney"), new Vector3(transform.position.x, transform.position.y + 0.7f, 0f), transform.rotation) as GameObject;
            int moneyToGive = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.trainingLevelLoot*0.3f);
            Debug.Log("Percent " + moneyToGive);
            if (GlobalGameSettings.SharedInstance.levels[0] == 1)
            {
                padlock.GetComponent<FlyMoneyScript>().setMoney(moneyToGive, false);
            }
            else
            {
                padlock.GetComponent<FlyMoneyScript>().setMoney(100, false);
            }

        }
    }
    /// <summary>
    /// Called when the alert door opens. It arms the detective outside Level0, makes the given
    /// stair Bob's target, and starts recording for rewind. The first log entry is a "stop" marker
    /// 0.15 units left of Bob, with the money, time and stash saved for restore.
    /// </summary>
    public void gotAlert(string stairName)
    {
        GlobalGameSettings.SharedInstance.level_progress = 0.5f;
        GetComponent<AudioSource>().Stop();
        removeObjectNearBob();
        //REWIND
        if (Application.loadedLevelName != "Level0")
        {
            detective.GetReady();
            GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("startWarningTimer");
        }
        targetReach = true;
        littleMove();
        upKey = false;
        objectNearBob = GameObject.Find(stairName);
        bobIcons.showIcon(5);
        if (!objectNearBob.GetComponent<StairsScript>().isBusy)
        {
            stairGoIn = objectNearBob.GetComponent<StairsScript>();
            bobIcons.showIcon(5);
            stairExitCoor = objectNearBob.GetComponent<StairsScript>().exitStair.position;
            objectNearBobName = "Stairs";
        }
        else
        {
            removeObjectNearBob();
        }
        GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("gratesSound");
        currentAction = "bobStay";
        playerAnim.AnimationName = "anim_idle1";
        GlobalGameSettings.SharedInstance.levelAlertDoorIsOpen = true;
        //START RECORD HERE
        recOn = true;
        checkPointsVec.Add(new Vector2(transform.position.x - 0.15f, transform.position.y));
        thisEvent.Add(null);
        thisEventTags.Add("stop");
        checkpointPos++;
        moneyBeforeRecon = GlobalGameSettings.SharedInstance.levelMoney;
        timeBeforeRecon = GameObject.Find("TimeCounter").GetComponent<TimeCounterScript>().getSeconds();
        collected_stash_beforeAlert = collected_stash;
        if (GlobalGameSettings.SharedInstance.skin23FreemanSpeedRun)
        {
            // Speed-run bonus: with a speedRunCoef of 0.5, 1.6 becomes 2.4.
            bobSpeed += bobSpeed * GlobalGameSettings.SharedInstance.speedRunCoef;
        }

    }
    /// <summary>
    /// Per-season trophy bonuses multiply the current speeds. In Japan, trophy 12 and skin16
    /// together give 1.2 * 1.3 * 1.3, about 2.03, for the elevator.
    /// </summary>
    void setTrophyEffect()
    {
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
        {
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(1))
            {
                bobSpeed += bobSpeed * 0.05f;
            }
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(3))
            {
                elevatorSpeed += elevatorSpeed * 0.2f;
            }
        }
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
        {
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(7))
            {
                elevatorSpeed += elevatorSpeed * 0.25f;
            }

        }
        if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
        {
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(12))
            {
                elevatorSpeed += elevatorSpeed * 0.3f;
            }
            if (GlobalGameSettings.SharedInstance.skin16Rocker)
            {
                elevatorSpeed += elevatorSpeed * 0.3f;
            }
        }
    }

    /// <summary>
    /// Sends an analytics event, sets skin "skin" + num, clears every suit effect and bobSpeed,
    /// then raises the single global flag that matches the new skin name. skin2 instead adds 5
    /// percent walk speed, and skin22 sets the skin3ArmyKickOff flag.
    /// </summary>
    public void changeSkin(int num)
    {
        //Analytics_changes CustomEvent
		var parameters = new Dictionary<string, object>();
		string costume = "costume" + num;
        parameters["item_name"] = costume;
        parameters["item_type"] = "costume";
        parameters["item_level"] = GlobalGameSettings.SharedInstance.currentLevelNumber;
        Analytics.CustomEvent("item_used", parameters);


        playerAnim.skeleton.SetSkin("skin" + num);
        clearAllEffects();
        if (playerAnim.skeleton.Skin.Name == "skin2")
        {
            bobSpeed += bobSpeed * 0.05f;
        }
        if (playerAnim.skeleton.Skin.Name == "skin4")
        {
            GlobalGameSettings.SharedInstance.skin4SpyTimeReaction = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin5")
        {
            GlobalGameSettings.SharedInstance.skin5PadlocksEasy = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin6")
        {
            GlobalGameSettings.SharedInstance.skin6GavsCodeEasy = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin7")
        {
            GlobalGameSettings.SharedInstance.skin7HavokLasersNotActive = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin8")
        {
            GlobalGameSettings.SharedInstance.skin8LoganAlertDoorSpeed = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin9")
        {
            GlobalGameSettings.SharedInstance.skin9LupenMoreMoney = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin10")
        {
            GlobalGameSettings.SharedInstance.skin10CowboyScientistSpeed = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin11")
        {
            GlobalGameSettings.SharedInstance.skin11PirateAutopick = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin12")
        {
            GlobalGameSettings.SharedInstance.skin12IndianDetectiveSpeed = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin13")
        {
            GlobalGameSettings.SharedInstance.skin13BuilderElectricEasy = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin14")
        {
            GlobalGameSettings.SharedInstance.skin14DragonMummyOut = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin15")
        {
            GlobalGameSettings.SharedInstance.skin15Ninja = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin16")
        {
            GlobalGameSettings.SharedInstance.skin16Rocker = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin17")
        {
            GlobalGameSettings.SharedInstance.skin17Splinter = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin18")
        {
            GlobalGameSettings.SharedInstance.skin18Stalker = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin19")
        {
            GlobalGameSettings.SharedInstance.skin19DishonoredTurretMiss = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin20")
        {
            GlobalGameSettings.SharedInstance.skin20MetalGear = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin21")
        {
            GlobalGameSettings.SharedInstance.skin21Scorpion = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin22")
        {
            GlobalGameSettings.SharedInstance.skin3ArmyKickOff = true;
        }
        if (playerAnim.skeleton.Skin.Name == "skin23")
        {
            GlobalGameSettings.SharedInstance.skin23FreemanSpeedRun = true;
        }
    }
    /// <summary>
    /// Resets walk speed to the base 1.6 and clears all suit flags in the global settings, so only
    /// the newly chosen skin's effect is left afterwards.
    /// </summary>
    void clearAllEffects()
    {
        bobSpeed = 1.6f;
        GlobalGameSettings.SharedInstance.clearSuitsEffects();
    }

    public void changeHat(int hatNumber)
    {
        GetComponent<ChangeSkeletonElements>().changeHat(hatNumber);
    }

    /// <summary>
    /// Returns the horizontal distance to a guard standing on the side Bob faces, and -1 otherwise,
    /// including an exact tie. With Bob at x 2 facing left, a guard at 0.5 gives 1.5 and one at 3
    /// gives -1.
    /// </summary>
    public float checkGuardPosition(Vector3 guardPos)
    {
        if ((guardPos.x < transform.position.x && lastDirection == "left") || (guardPos.x > transform.position.x && lastDirection == "right"))
        {
            return Mathf.Abs(guardPos.x - transform.position.x);
        }
        else
        {
            return -1;
        }
    }
    /// <summary>
    /// Finishes the photo: the camera goes offline and Bob plays a 0.2-second back action;
    /// cameraNearBob must be set.
    /// </summary>
    void cameraOff()
    {
        bobPhoto = false;
        currentAction = "bobGetMoney";
        playerAnim.AnimationName = "anim_action_back";
        animationTimer = 0.2f;
        isAnimation = true;
        cameraNearBob.GetComponent<CameraPlaceScript>().camera.GetComponent<CameraScript>().cameraOffline();
    }
    /// <summary>
    /// Stretches the shocker line to the enemy: it is offset by the distance on the side Bob faces,
    /// and the mask sits 0.75 units that way with its x scale mirrored to plus or minus 40.
    /// </summary>
    public void setEnemyDistance(float dist)
    {
        enemyDistance = dist;
        if (lastDirection == "left")
        {
            shockerAnim.skeleton.FlipX = false;
            shockerLine.transform.localPosition = new Vector3(-enemyDistance, shockerLine.transform.localPosition.y, shockerLine.transform.localPosition.z);
            shockerMask.localPosition = new Vector3(-0.75f, shockerMask.localPosition.y, shockerMask.localPosition.z);
            shockerMask.localScale = new Vector3(-40, shockerMask.localScale.y, shockerMask.localScale.z);
        }
        else
        {
            shockerAnim.skeleton.FlipX = true;
            shockerLine.transform.localPosition = new Vector3(enemyDistance, shockerLine.transform.localPosition.y, shockerLine.transform.localPosition.z);
            shockerMask.localPosition = new Vector3(0.75f, shockerMask.localPosition.y, shockerMask.localPosition.z);
            shockerMask.localScale = new Vector3(40, shockerMask.localScale.y, shockerMask.localScale.z);
        }
        shockerLine.sortingLayerName = "hero";
        shockerLine.sortingOrder = -1;
    }
    /// <summary>
    /// Picks the next state when a timed state expires. Chains include door-in 0.3 s, then door-out
    /// 0.3 s, then free; kick 0.3 s, then push 0.25 s; shock 0.3 s, then push 0.75 s; lift-in, then
    /// readyToElevate; and bobYes, then bobStay2, then level complete. Branches that leave
    /// isAnimation false end the chain.
    /// </summary>
    void SwitchAnim()
    {
        if (currentAction == "dressing")
        {

            isBusy = false;
            currentAction = "bobStay";
            objectNearBob.GetComponent<MeshRenderer>().sortingLayerName = "objects";
            playerAnim.AnimationName = "anim_idle1";
            body.simulated = true;
        }
        else if (currentAction == "bobLiftOut")
        {
            isBusy = false;
            currentAction = "bobStay";
            bobSprite.sortingLayerName = "hero";
            bobSprite.sortingOrder = 0;
            playerAnim.AnimationName = "anim_idle1";
            body.simulated = true;
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            
            
            littleMove();
        }
        else if (currentAction == "bobStairIn")
        {
            // Teleports Bob to half a unit below the stair exit, at z 1, for the door-out
            // animation.
            transform.position = new Vector3(stairExitCoor.x, stairExitCoor.y - 0.5f, 1);
            currentAction = "bobStairOut";
            playerAnim.AnimationName = "anim_door_out";
            animationTimer = 0.3f;
            isAnimation = true;
        }
        else if (currentAction == "bobStairOut")
        {
            if(GlobalGameSettings.SharedInstance.skin17Splinter)
            {
                bobFinish = false;
            }
            // The final placement uses the exit's x and Bob's local y minus 0.2, then restores
            // full scale and frees the stair.
            transform.position = new Vector3(stairExitCoor.x, transform.localPosition.y - 0.2f, 1);
            currentAction = "bobStay";
            playerAnim.AnimationName = "anim_idle1";
            isBusy = false;
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            bobSprite.sortingLayerName = "hero";
            body.simulated = true;
            stairGoIn.setBusy(false);
        }
        else if (currentAction == "bobKick" && !GlobalGameSettings.SharedInstance.gameover)
        {
            currentAction = "bobPush";
            bobKick = true;
            GetComponent<AudioSource>().PlayOneShot(bobPunch);
            animationTimer = 0.25f;
            isAnimation = true;
            removeObjectNearBob();
        }
        else if (currentAction == "bobShock" && !GlobalGameSettings.SharedInstance.gameover)
        {
            currentAction = "bobPush";
            bobKick = true;
            GetComponent<AudioSource>().PlayOneShot(bobShock);
            animationTimer = 0.75f;
            isAnimation = true;
        }
        else if (currentAction == "bobPush")
        {
            currentAction = "bobStay";
            playerAnim.AnimationName = "anim_idle1";
            bobSprite.sortingLayerName = "hero";
            bobSprite.sortingOrder = 0;
            // A card waiting from SetCardKey is picked up right after the push, which keeps Bob
            // busy for one more short action.
            if (andTakeCard != "")
            {
                PickUpCardKey();
            }
            else
            {
                isBusy = false;
            }
            // After any push the shocker flag is worked out again from the slots.
            GlobalGameSettings.SharedInstance.bobWithShocker = false;
            if (getShockerSlotNumber() >= 0)
            {
                GlobalGameSettings.SharedInstance.bobWithShocker = true;
            }
        }
        else if (currentAction == "bobGoToExit")
        {
            currentAction = "exited";
            playerAnim.AnimationName = "anim_idle1";
            exitDoor.GetComponent<ExitDoorScript>().fCloseDoor();
        }
        else if (currentAction == "bobYes") //Level Complete!
        {
            playerAnim.timeScale = 1f;
            animationTimer = 0.1f;
            isAnimation = true;
            currentAction = "bobStay2";
            playerAnim.AnimationName = "anim_idle1";

        }
        else if (currentAction == "bobIdle")
        {
            currentAction = "bobStay";
            playerAnim.AnimationName = "anim_idle1";
            isBusy = false;
        }
        else if (currentAction == "umbrella_in")
        {
            currentAction = "umbrella";
            playerAnim.timeScale = 1f;
            playerAnim.AnimationName = "anim_umbrella_idle";
        }
        else if (currentAction == "bobGetMoney" || currentAction == "photo" || currentAction == "shocker2" || currentAction == "box" || currentAction == "umbrella_out")
        {
            // The photo falls back on the last camera entered, so it works even after Bob has
            // walked out of its trigger.
            if (currentAction == "photo")
            {
                bobPhoto = true;
                if (lastCameraWas != null)
                {
                    cameraNearBob = lastCameraWas;
                }

                if (cameraNearBob != null)
                {
                    cameraOff();
                }
                else
                {
                    currentAction = "bobStay";
                    playerAnim.AnimationName = "anim_idle1";
                    isBusy = false;
                }
            }
            else
            {
                if (currentAction == "shocker2")
                {
                    bobShocker = false;
                    isBusy = false;
                }
                if (currentAction == "box")
                {
                    // Renaming the boxed body means the "Body" checks no longer match it.
                    enemyNearBob.name = "BoxCover";
                }
                currentAction = "bobStay";
                playerAnim.AnimationName = "anim_idle1";
                isBusy = false;
            }
        }else if (currentAction == "bobStay2")
        {
            //LEVEL COMPLETE
            int levelTime = GameObject.Find("TimeCounter").GetComponent<TimeCounterScript>().getSeconds();
            int levelNumber = GlobalGameSettings.SharedInstance.currentLevelNumber;
            Debug.Log("Completed level " + levelNumber.ToString());
            if (Application.loadedLevelName == "Level0")
            {
                
                GameAnalytics.NewDesignEvent("Tutorial:CompleteTutorial");
            }                        
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, GlobalGameSettings.SharedInstance.currentGameSeason, "level" + levelNumber.ToString(), GlobalGameSettings.SharedInstance.levelMoney);
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Money", GlobalGameSettings.SharedInstance.levelMoney, "Gameplay", GlobalGameSettings.SharedInstance.currentGameSeason + "_level" + levelNumber.ToString());
            GlobalGameSettings.SharedInstance.totalMoney += GlobalGameSettings.SharedInstance.levelMoney;


            
            if (GlobalGameSettings.SharedInstance.currentLevelNumber > 0)
            {
                GlobalGameSettings.SharedInstance.current_hidden_stash = collected_stash;
                
                GlobalGameSettings.SharedInstance.pickUpTrophyAndLevelComplete();
                GlobalGameSettings.SharedInstance.setScore(levelTime);

            }
            else
            {
                if (GlobalGameSettings.SharedInstance.levels[0] == 0)
                {
                    GlobalGameSettings.SharedInstance.levels[0] = 1;
                }
                
                GlobalGameSettings.SharedInstance.saveLevelsProgress();
                // The training record keeps the larger time.
                if (levelTime > GlobalGameSettings.SharedInstance.levelTime0)
                {
                    GlobalGameSettings.SharedInstance.levelTime0 = levelTime;
                }
                
            }
            GlobalGameSettings.SharedInstance.lifetime_wins++;
            GlobalGameSettings.SharedInstance.saveParam("bob4_lifetime_wins", GlobalGameSettings.SharedInstance.lifetime_wins);
            if (Application.loadedLevelName == "Level0")
            {
                GlobalGameSettings.SharedInstance.currentLevelNumber = 1;
            }
            //Analytics_changes (CUSTOMEVENT - LEVEL_END (lvl_complete))
			var parameters = new Dictionary<string, object>();
			parameters["level"] = GlobalGameSettings.SharedInstance.currentLevelNumber;
            parameters["time"] = levelTime;
            parameters["money"] = GlobalGameSettings.SharedInstance.levelMoney;
            parameters["stars"] = GlobalGameSettings.SharedInstance.levelsStars[GlobalGameSettings.SharedInstance.currentLevelNumber - 1];
            parameters["won"] = true;
            parameters["lifetime_wins"] = GlobalGameSettings.SharedInstance.lifetime_wins;
            parameters["progress"] = 1;
            Analytics.CustomEvent("level_end", parameters);
            if (Application.loadedLevelName == "France1" && GlobalGameSettings.SharedInstance.levels[1] == 0)
            {
                Application.LoadLevel("BobsRoom");
            }
            else if (Application.loadedLevelName == "Level0")
            {
                Application.LoadLevel("LevelMap");
                EvvanorTracking.LevelComplete("tutorial").Track();
            }
            else
            {
                Application.LoadLevel("LevelCompleteAds");
            }

        }
        else if (currentAction == "bobShadowIn")
        {
            // Bob ends hidden, on the enemies sorting layer, and free to act.
            bobSprite.sortingLayerName = "enemies";
            currentAction = "bobInShadow";
            playerAnim.AnimationName = "anim_shadow";
            playerAnim.timeScale = 1.0f;
            isBusy = false;
        }
        else if (currentAction == "bobShadowOut")
        {
            playerAnim.timeScale = 1.0f;
            currentAction = "bobStay";
            playerAnim.AnimationName = "anim_idle1";
            isBusy = false;
        }
        else if (currentAction == "bobLiftIn")
        {
            // The lift doors close with Bob inside, and the 0.6-second wait in FixedUpdate begins.
            objectNearBob.gameObject.GetComponent<ElevatorScript>().CloseDoors("bob");
            removeObjectNearBob();
            bobSprite.sortingLayerName = "background";
            bobSprite.sortingOrder = -1;
            currentAction = "readyToElevate";
            playerAnim.AnimationName = "anim_idle1";
            bobInElev.position = transform.position;
            timerWaitForLiftDoors = 0.6f;

        }
        else if (currentAction == "actionSide")
        {
            // Leaves isAnimation set with the timer expired, so SwitchAnim runs this branch again
            // on each frame that follows.
            playerAnim.AnimationName = "anim_action_side2";

        }
    }

    /// <summary>
    /// Shifts Bob 0.1 units left and straight back within one call, leaving his position as it was.
    /// </summary>
    void littleMove()
    {
        transform.position = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);
        transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
    }
    public string getDirection()
    {
        return lastDirection;
    }
    public void cameraTipShow()
    {
        GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().showTips(2);
    }
    public void cameraTipHide()
    {
        GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(2);
    }
    /// <summary>
    /// Searches slots from 2 down to 0, so the highest-index shocker wins: slots {4, 0, 4} return
    /// 2, and no shocker returns -1.
    /// </summary>
    int getShockerSlotNumber()
    {
        if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == 4)
        {
            return 2;
        }
        else if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == 4)
        {
            return 1;
        }
        else if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == 4)
        {
            return 0;
        }
        return -1;
    }
    /// <summary>
    /// Bob passes as security only when visible and carrying no shocker, either in a slot or by the
    /// global flag.
    /// </summary>
    public bool CheckBobAsSecurity()
    {
        bool ret = true;
        if(bobInShadow)
        {
            ret = false;
        }
        //shockerGun
        if(getShockerSlotNumber()>= 0)
        {
            ret = false;
        }
        if (GlobalGameSettings.SharedInstance.bobWithShocker)
        {
            ret = false;
        }

        return ret;
    }
    /// <summary>
    /// Uses the gadget in the given slot. Each matching branch sets the slot to 0, so later checks
    /// see 0 and at most one branch runs per call. The codes are 1 for a padlock target, 2 near a
    /// camera spot, 3 at a body, and 5 and 6 anywhere. Each branch logs the code for restore and
    /// updates the gadget bar.
    /// </summary>
    public void useGadgetInSlot(int slotNumber)
    {

        if (GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] == 1 && objectNearBobName == "Padlocks" && !isBusy)
        {
            usedGadgetSlot[slotNumber] = 1;
            if (recOn)
            {
                usedGadgetSlotRecon[slotNumber] = 1;
            }
            writeEventForRewind(objectNearBob.name, "Padlocks");

            GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("doorOpenSound");
            objectNearBob.GetComponent<PadScript>().openSidedoor();
            GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] = 0;
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(1);
            removeObjectNearBob();
            isBusy = true;
            currentAction = "bobGetMoney";
            playerAnim.AnimationName = "anim_action_side";
            animationTimer = 0.3f;
            isAnimation = true;
            
            //Analytics_changes (Key_Clip__)
			Dictionary<string, object> parameters_Key = new Dictionary<string, object>();
            parameters_Key["item_name"] = "Master key";
            parameters_Key["item_type"] = "gadget";
            parameters_Key["item_level"] = GlobalGameSettings.SharedInstance.currentLevelNumber;
            Analytics.CustomEvent("item_used", parameters_Key);
        }
        if (GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] == 2 && cameraNearBob != null)
        {
            StopWalk();
            if (currentTipNumber == 10)
            {
                TipsMachine.HideTip();
            }
            usedGadgetSlot[slotNumber] = 2;
            if (recOn)
            {
                usedGadgetSlotRecon[slotNumber] = 2;
            }
            writeEventForRewind(cameraNearBob.name, "Cameras");

            currentAction = "photo";
            playerAnim.AnimationName = "anim_photo_side";
            animationTimer = 1.5f;
            isAnimation = true;
            isBusy = true;
            GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobPhoto");
            GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] = 0;
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(2);
            bobInShadow = false;
            body.simulated = true;
            
            //Analytics_changes (Photo - Item)
			Dictionary<string, object> parameters_Photo = new Dictionary<string, object>();
			parameters_Photo["item_name"] = "Instant photo";
            parameters_Photo["item_type"] = "gadget";
            parameters_Photo["item_level"] = GlobalGameSettings.SharedInstance.currentLevelNumber;
            Analytics.CustomEvent("item_used", parameters_Photo);
        }
        if (GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] == 3 && enemyNearBobName == "Body")
        {
            StopWalk();
            if (currentTipNumber == 12)
            {
                TipsMachine.HideTip();
            }
            usedGadgetSlot[slotNumber] = 3;
            if (recOn)
            {
                usedGadgetSlotRecon[slotNumber] = 3;
            }
            upKey = false;
            isBusy = true;
            currentAction = "box";
            playerAnim.AnimationName = "anim_action_box";
            animationTimer = 0.6f;
            isAnimation = true;
            GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] = 0;
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(3);
            
            //Analytics_changes (Box)
			Dictionary<string, object> parameters_Box = new Dictionary<string, object>();
			parameters_Box["item_name"] = "Box";
            parameters_Box["item_type"] = "gadget";
            parameters_Box["item_level"] = GlobalGameSettings.SharedInstance.currentLevelNumber;
            Analytics.CustomEvent("item_used", parameters_Box);
        }
        if (GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] == 6)
        {
            cross.GetComponent<CrossScript>().hideCross();
            StopWalk();
            if (currentTipNumber == 19)
            {
                TipsMachine.HideTip();
            }
            // The named sensor must exist. If it reports a lone enemy, Bob turns to face it before
            // firing.
            string sensor = GameObject.Find(current_sensor).GetComponent<EnemiesSensorScript>().GetLoneEnemy();
            if (sensor!="none")
            {
                if (GameObject.Find(sensor).transform.position.x < transform.position.x) {
                    playerAnim.skeleton.FlipX = true;
                    lastDirection = "left";
                }
                else
                {
                    playerAnim.skeleton.FlipX = false;
                    lastDirection = "right";
                }
            }
            playerAnim.timeScale = 1f;
            usedGadgetSlot[slotNumber] = 6;//shocker2
            if (recOn)
            {
                usedGadgetSlotRecon[slotNumber] = 6;
            }

            currentAction = "shocker2";
            playerAnim.AnimationName = "anim_attack_shocker2";
            animationTimer = 1.3f;
            isAnimation = true;
            bobInShadow = false;
            body.simulated = true;
            isBusy = true;
            GetComponent<AudioSource>().PlayOneShot(shockerShot);
            GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] = 0;
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(5);
        }
        // The umbrella hides Bob with physics off; any direction or up key later folds it through
        // close_umbrella.
        if (GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] == 5)
        {
            cross.GetComponent<CrossScript>().hideCross();
            StopWalk();
            if (currentTipNumber == 17)
            {
                TipsMachine.HideTip();
            }
            isBusy = true;
            currentAction = "umbrella_in";
            playerAnim.timeScale = 2f;
            playerAnim.AnimationName = "anim_umbrella_in";
            animationTimer = 0.6f;
            isAnimation = true;
            bobInShadow = true;
            body.simulated = false;

            usedGadgetSlot[slotNumber] = 5;//umbrella
            if (recOn)
            {
                usedGadgetSlotRecon[slotNumber] = 5;
            }
            GlobalGameSettings.SharedInstance.gadgetSlots[slotNumber] = 0;
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
            GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().hideTips(6);
            
        }
    }
    /// <summary>
    /// Halts walking and its sound at once so a gadget animation can take over.
    /// </summary>
    void StopWalk()
    {
        GetComponent<AudioSource>().Stop();
        leftKey = false;
        rightKey = false;
        currentAction = "bobStay";
    }
    /// <summary>
    /// Appends one rewind entry while recording. GameObject.Find returns only active objects, so
    /// the named object must be active and its name unique, or the entry holds null or another
    /// object.
    /// </summary>
    public void writeEventForRewind(string objectName, string objectTag)
    {
        if (recOn)
        {
            checkPointsVec.Add(new Vector2(transform.position.x, transform.position.y));
            thisEvent.Add(GameObject.Find(objectName));
            thisEventTags.Add(objectTag);
            checkpointPos++;
        }
    }
    /// <summary>
    /// If the last entry is a stair whose name ends in the same character as newName, that entry is
    /// removed and false is returned. Otherwise the log is left as it is and true is returned.
    /// During rewind it always returns true.
    /// </summary>
    bool CheckSameStair(string newName)
    {
        if (rewind)
        {
            return true;
        }
        else
        {
            if (thisEvent.Count > 0)
            {
                if (thisEventTags[thisEventTags.Count - 1] == "Stairs")
                {
                    string lastName = thisEvent[thisEvent.Count - 1].name;
                    if (lastName.Substring(lastName.Length - 1) == newName.Substring(newName.Length - 1))
                    {
                        thisEvent.RemoveAt(thisEvent.Count - 1);
                        thisEventTags.RemoveAt(thisEventTags.Count - 1);
                        checkPointsVec.RemoveAt(checkPointsVec.Count - 1);
                        checkpointPos--;
                        return false;
                    }
                }
            }
            else
            {
                return true;
            }
        }
        return true;
    }
    /// <summary>
    /// Elevator version of CheckSameStair: it removes the last log entry when that entry is tagged
    /// Elevators and its name ends in the same character as newName. For example, "lift2" then
    /// "exit2" removes the entry and returns false.
    /// </summary>
    bool CheckSameElevator(string newName)
    {
        if (rewind)
        {
            return true;
        }
        else
        {
            if (thisEvent.Count > 0)
            {
                if (thisEventTags[thisEventTags.Count - 1] == "Elevators")
                {
                    string lastName = thisEvent[thisEvent.Count - 1].name;
                    if (lastName.Substring(lastName.Length - 1) == newName.Substring(newName.Length - 1))
                    {
                        thisEvent.RemoveAt(thisEvent.Count - 1);
                        thisEventTags.RemoveAt(thisEventTags.Count - 1);
                        checkPointsVec.RemoveAt(checkPointsVec.Count - 1);
                        checkpointPos--;
                        return false;
                    }
                }
            }
            else
            {
                return true;
            }
        }
        return true;
    }
    /// <summary>
    /// Clears bobKick and, while recording, logs the enemy like writeEventForRewind does.
    /// </summary>
    public void interactWithEnemy(string objectName, string objectTag)
    {
        bobKick = false;
        if (recOn)
        {
            checkPointsVec.Add(new Vector2(transform.position.x, transform.position.y));
            thisEvent.Add(GameObject.Find(objectName));
            thisEventTags.Add(objectTag);
            checkpointPos++;
        }
    }
    public void setNewDetective()
    {
        detective = GameObject.Find("Detective").GetComponent<DetectiveScript>();
    }
    /// <summary>
    /// Begins playback: Bob becomes kinematic and is moved to y 10, music and time scale change,
    /// and recording stops. The time scale of 1.1 also keeps goUp from running in FixedUpdate until
    /// the restore. Bob stays busy only if the detective caught him, and the rewind noise effect is
    /// brought to the front.
    /// </summary>
    public void startRewind()
    {
        body.isKinematic = true;
        transform.localPosition = new Vector3(transform.localPosition.x, 10, 0);
        GameObject.Find("LevelObjects").GetComponent<ScreensInput>().SetRewindMusic();
        Time.timeScale = 1.1f;
        GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("bobBustedSoundStop");
        //STOP recordCamera
        recOn = false;
        rewind = true;
        bobFinish = true;
        isBusy = detectiveCatch;
        removeObjectNearBob();
        cameraNearBob = null;
        cameraTipHide();
        detective.restartDetective();
        currentAction = "bobStay";
        resetAction();
        //FXrewind
        RewindNoise.sortingLayerName = "screens";
        RewindNoise.sortingOrder = 20;
        RewindNoiseAnim.timeScale = 2;
        GameObject.Find("endDoor").GetComponent<ExitDoorScript>().hideArrows();
    }
    /// <summary>
    /// Called when playback ends. It puts back base speeds, music, time scale, money, timer, stash
    /// count and the gadgets used since the alert. Bob is left standing at the alert door as his
    /// target. skin2's value is 1.6 * 1.05, written as a float literal.
    /// </summary>
    void restoreBobStateBeforeAlert()
    {
        if (playerAnim.skeleton.Skin.Name == "skin2")
        {
            bobSpeed = 1.6800001f;
        }
        if (GlobalGameSettings.SharedInstance.skin23FreemanSpeedRun)
        {
            bobSpeed = 1.6f;
        }
        RewindNoise.sortingLayerName = "Default";
        RewindNoise.sortingOrder = -20;
        RewindNoiseAnim.timeScale = 0;
        rewind = false;
        bobFinish = false;
        leftKey = false;
        rightKey = false;
        Time.timeScale = 1;
        GameObject.Find("LevelObjects").GetComponent<ScreensInput>().ReturnOriginalMusic();
        GameObject.Find("alertDoor").GetComponent<LevelAlertScript>().resetDoor();
        GlobalGameSettings.SharedInstance.levelMoney = moneyBeforeRecon;
        GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>().setScoreAfterRewind(moneyBeforeRecon);
        GameObject.Find("TimeCounter").GetComponent<TimeCounterScript>().setTimer(timeBeforeRecon);
        bobCatched = false;
        isBusy = false;
        body.isKinematic = false;
        GetComponent<AudioSource>().Stop();
        resetAction();
        restoreUsedGadgetsRewind();
        GameObject.Find("GadgetSlots").GetComponent<IngameGadgetTopScript>().refreshGadgetsSlots();
        collected_stash = collected_stash_beforeAlert;
        bobIcons.showIcon(12);
        objectNearBob = GameObject.Find("alertDoor");
        objectNearBobName = "Alerts";
    }
    /// <summary>
    /// Writes every nonzero recorded code back into its slot; slots with no recorded use keep their
    /// current contents.
    /// </summary>
    public void restoreUsedGadgets()
    {
        if (usedGadgetSlot[0] > 0)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[0] = usedGadgetSlot[0];
        }
        if (usedGadgetSlot[1] > 0)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[1] = usedGadgetSlot[1];
        }
        if (usedGadgetSlot[2] > 0)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[2] = usedGadgetSlot[2];
        }
    }
    void restoreUsedGadgetsRewind()
    {
        if (usedGadgetSlotRecon[0] > 0)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[0] = usedGadgetSlotRecon[0];
        }
        if (usedGadgetSlotRecon[1] > 0)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[1] = usedGadgetSlotRecon[1];
        }
        if (usedGadgetSlotRecon[2] > 0)
        {
            GlobalGameSettings.SharedInstance.gadgetSlots[2] = usedGadgetSlotRecon[2];
        }
    }

    /// <summary>
    /// Closes any open note, code panel or computer screen and frees Bob.
    /// </summary>
    public void autoRemoveScreens()
    {
        if (currentAction == "showPaper")
        {
            isBusy = false;
            Destroy(note);
            currentAction = "bobStay";
            resetAction();
        }
        if (currentAction == "showCodePanel")
        {
            isBusy = false;
            Destroy(codePanel);
            currentAction = "bobStay";
            resetAction();
        }

        if (currentAction == "showComputer")
        {
            isBusy = false;
            Destroy(computer);
            currentAction = "bobStay";
            resetAction();
        }
    }
    /// <summary>
    /// Marks a card as owned and queues its prefab name, so the next push end in SwitchAnim spawns
    /// the pickup.
    /// </summary>
    public void SetCardKey(string ckey)
    {
        if(ckey == "bluecard")
        {
            bluecard = true;
        }
        if (ckey == "redcard")
        {
            redcard = true;
        }
        andTakeCard = ckey;
    }
    /// <summary>
    /// andTakeCard must name a Resources prefab; the spawned object takes that name so the door
    /// branch in goUp can find and destroy it.
    /// </summary>
    public void PickUpCardKey()
    {
        bobInShadow = false;
        body.simulated = true;
        GetComponent<AudioSource>().Stop();
        isBusy = true;
        padlock = Instantiate(Resources.Load(andTakeCard), new Vector3(transform.position.x, transform.position.y + 0.7f, 0f), transform.rotation) as GameObject;
        padlock.name = andTakeCard;
        currentAction = "bobGetMoney";
        playerAnim.AnimationName = "anim_action_back";
        animationTimer = 0.2f;
        isAnimation = true;
        andTakeCard = "";
    }
    /// <summary>
    /// Hides the cross and drops both walk keys; the walk state itself ends in FixedUpdate.
    /// </summary>
    void stopMove()
    {
        cross.GetComponent<CrossScript>().hideCross();
        leftKey = false;
        rightKey = false;
    }
    /// <summary>
    /// Folds the umbrella over 0.2 seconds at 1.5 speed and makes Bob visible with physics on;
    /// SwitchAnim then returns him to bobStay.
    /// </summary>
    public void close_umbrella()
    {
        isBusy = true;
        currentAction = "umbrella_out";
        playerAnim.timeScale = 1.5f;
        playerAnim.AnimationName = "anim_umbrella_out";
        animationTimer = 0.2f;
        isAnimation = true;
        bobInShadow = false;
        body.simulated = true;
    }
}
