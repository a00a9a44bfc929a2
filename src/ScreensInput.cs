/*
 * Runs one level scene around the player's taps. Start registers for rewarded-ad results, lets
 * season trophies turn spots into fakes or add extra stashes, then spreads the level loot over
 * random hm-numbered spots. Each frame, presses use gadgets or trigger Bob's actions, releases
 * drive the pause and rewind menus, and a pending pauseAction takes effect once pauseTimer runs
 * out. After a game over it waits two seconds, then either offers at most one ad-paid rewind with
 * time frozen or loads the fail scene. The stash counts must be final before generateMoneyOnLevel,
 * which reads them.
 */
using UnityEngine;
using System.Collections.Generic;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Base.SDK.Callbacks;
using ObviVo.Unity.Base.Implementations.Tracking;

public class ScreensInput : MonoBehaviour
{
	/// <summary>
	/// hit holds the collider under the pointer on layerMask layers and hit2 the one on bobmask
	/// layers; both are refreshed every frame.
	/// </summary>
	private RaycastHit2D hit, hit2;
    private Vector3 inputPos, mousePos;
    private Camera guiCamera;
    public LayerMask layerMask, bobmask;
    /// <summary>
    /// Marker shown at the tap point in mobile control when a tap is not close enough to Bob to
    /// trigger his action.
    /// </summary>
    private Transform cross;
    public bool isCrossShow;

    /// <summary>
    /// Seconds left before a game over is resolved; set to 2 in Start and again when a rewind is
    /// offered.
    /// </summary>
    private float gameOverTimer;

    /// <summary>
    /// Indices stepped by the S and H keys; both start at 1, so the first presses show skin 2 and
    /// hat 3.
    /// </summary>
    private int currentSkinNumber;
    private int currentHatNumber;

    Transform hiddenMoneyContainer;
    /// <summary>
    /// Count of spots named hm1 to hmN; removeFakeStashes lowers it by one per call, so the live
    /// spots stay numbered 1..hiddenMoneyCount.
    /// </summary>
    public int hiddenMoneyCount;

    /// <summary>
    /// How many spots receive loot; trophy bonuses raise it in Start, and generateMoneyOnLevel
    /// divides the level loot by it, so it must be above zero.
    /// </summary>
    public int hiddenWithMoney;
    /// <summary>
    /// Extra loot from trophy bonuses, sized in whole per-stash shares so each stash keeps the same
    /// amount after hiddenWithMoney grows.
    /// </summary>
    public int additionMoneyCozMap;

    public AudioClip dangerMusic, originalMusic, rewindMusic;

    Transform pauseBack;
    /// <summary>
    /// Delay in seconds before a pending pauseAction takes effect; it is counted with
    /// Time.deltaTime, so it only runs down while timeScale is above zero.
    /// </summary>
    float pauseTimer = 0.1f;
    /// <summary>
    /// Pending pause-menu step: setPause, restart, levelmap or closePause; any other value means
    /// nothing is pending.
    /// </summary>
    string pauseAction = "";
    public bool gamePaused;

    Transform rewindBack;
    bool firstRewind;   // первый откат, сможем ли мы еще раз откатить

    /// <summary>
    /// Spot numbers still free to receive loot; filled with 1..hiddenMoneyCount and shrunk as spots
    /// are picked, so no spot is picked twice.
    /// </summary>
    List<int> moneyNumbers = new List<int>();
    public List<int> tempMoneyNumbers = new List<int>();    // номера мест, где будут спрятаны бабки
    public List<int> moneyNumbersShadowed = new List<int>();    // номера мест, скрытых в тени куста

    /// <summary>
    /// Sum of the loot placed on spots that exist in the scene.
    /// </summary>
    int money_on_level;
    BobScript bob;

    bool colliderNotNull;

    /// <summary>
    /// Removes the handler added in Start, so ad results no longer reach this component once it is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdFinished -= RewardedVideoAdRewardedEvent;
    }
    // Use this for initialization
    void Start()
    {
        GlobalGameSettings.SharedInstance.currentGameScene = "level_scene";
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdFinished +=  RewardedVideoAdRewardedEvent;
        // The rewind video is requested up front under the same placement name that the
        // rewindStart button later plays.
        ObviVo.Unity.Evvanor.Instance.RequestRewardVideo("Rewarded_Rewind", null);

        // Each level start counts as a played round, and the total is saved under its own key.
        GlobalGameSettings.SharedInstance.level_progress = 0;
        GlobalGameSettings.SharedInstance.lifetime_rounds_played += 1;
        GlobalGameSettings.SharedInstance.saveParam("bob4_lifetime_rounds_played", GlobalGameSettings.SharedInstance.lifetime_rounds_played);

		UnityEngine.Analytics.Analytics.CustomEvent("level_start", new Dictionary<string, object>() {
			{ "level", GlobalGameSettings.SharedInstance.currentLevelNumber },
			{ "lifetime_rounds_played", GlobalGameSettings.SharedInstance.lifetime_rounds_played }
		});

        GlobalGameSettings.SharedInstance.gameover = false;
        // guiCamera turns screen taps into world points in Update.
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        hiddenMoneyContainer = GameObject.Find("HiddenMoney").transform;
        pauseBack = GameObject.Find("pauseBack").transform;
        rewindBack = GameObject.Find("rewindBack").transform;
        cross = GameObject.Find("Cross").transform;
        bob = GameObject.Find("BobHero").GetComponent<BobScript>();
        isCrossShow = false;
        gameOverTimer = 2f;
        GlobalGameSettings.SharedInstance.gameover = false;

        currentSkinNumber = 1;
        currentHatNumber = 1;

        if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
        {
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(2))
            {
                // Adds one stash worth one share of the loot: with loot 1000 and hiddenWithMoney 4
                // the bonus is 250 and hiddenWithMoney becomes 5, so generateMoneyOnLevel gives
                // (1000 + 250) / 5 = 250 per stash, the same share with one more stash. Level 0
                // uses the training loot instead.
                additionMoneyCozMap = Mathf.RoundToInt((GlobalGameSettings.SharedInstance.currentLevelNumber > 0 ? GlobalGameSettings.SharedInstance.levelsLoot_france[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] : GlobalGameSettings.SharedInstance.trainingLevelLoot) / hiddenWithMoney);
                hiddenWithMoney++;
            }

            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(5))
            {
                // Turns one real spot into a fake, leaving one fewer spot that can hold loot.
                removeFakeStashes();
            }

        }

        if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
        {
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(1))
            {
                // Two fakes here and three in the Japan branch; each call draws a new spot from
                // those still live.
                removeFakeStashes();
                removeFakeStashes();
            }

            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(3)) // x2
            {
                // Two extra shares: loot 1000 over 4 stashes gives 250, doubled to 500, and the 6
                // stashes then get (1000 + 500) / 6 = 250 each.
                additionMoneyCozMap = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_russia[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] / hiddenWithMoney);
                additionMoneyCozMap *= 2;
                hiddenWithMoney += 2;
            }
        }

        if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
        {
            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(9))
            {
                removeFakeStashes();
                removeFakeStashes();
                removeFakeStashes();
            }

            if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(6)) // x3
            {
                // Three extra shares: 1000 over 4 gives 250, tripled to 750, and the 7 stashes get
                // 1750 / 7 = 250 each.
                additionMoneyCozMap = Mathf.RoundToInt(GlobalGameSettings.SharedInstance.levelsLoot_japan[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] / hiddenWithMoney);
                additionMoneyCozMap *= 3;
                hiddenWithMoney += 3;
            }
        }


        // Published after every bonus, so the global count matches the number of stashes
        // generateMoneyOnLevel fills.
        GlobalGameSettings.SharedInstance.hidden_stash = hiddenWithMoney;
        generateMoneyOnLevel();
        GlobalGameSettings.SharedInstance.HideBanner();
    }

    /// <summary>
    /// Receives every ad-finished result but acts only when the last video started was the rewind
    /// one. A closed reward video while time is still frozen by the rewind menu starts the rewind;
    /// any other type or reason drops the offer, unfreezes time and loads LevelFail.
    /// </summary>
    private void RewardedVideoAdRewardedEvent(EvvanorAdFinishedResponse response)
    {
        if (GlobalGameSettings.SharedInstance.lastRewardedVideo == "Rewarded_Rewind")
        {
            if (response.type == "rewardVideo" && response.reason == "close")
            {
                // Time is frozen only while the rewind menu is shown, so this ties the result to
                // that menu.
                if (Time.timeScale < 1f)
                {
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedAd:Continue:" + GlobalGameSettings.SharedInstance.currentGameSeason + ":level" + GlobalGameSettings.SharedInstance.currentLevelNumber);
                    StartRewind();
                }
            }
            else
            {
                // Same exit steps as the rewindClose button, but to the LevelFail scene.
                rewindBack.localPosition = new Vector3(0f, -20f, 0f);
                Time.timeScale = 1f;
                bob.restoreUsedGadgets();

                Application.LoadLevel("LevelFail");
            }
        }
    }

    void Update()
    {
        // Pause steps wait out pauseTimer first; setPause freezes time and mutes sound 0.3 s after
        // the pause button is released.
        if (pauseAction == "setPause")
        {
            pauseTimer -= Time.deltaTime;
            if (pauseTimer <= 0)
            {
                pauseAction = "none";
                Time.timeScale = 0;
                AudioListener.volume = 0;
            }
        }

        // Restart and level map run after timeScale was set back to 1, so their timers count down;
        // restart reloads the current scene.
        if (pauseAction == "restart")
        {
            pauseTimer -= Time.deltaTime;
            if (pauseTimer <= 0)
            {
                GlobalGameSettings.SharedInstance.DestroyBanner();
                bob.restoreUsedGadgets();
                pauseAction = "none";
                Application.LoadLevel(Application.loadedLevelName);
            }
        }

        if (pauseAction == "levelmap")
        {
            pauseTimer -= Time.deltaTime;
            if (pauseTimer <= 0)
            {
                GlobalGameSettings.SharedInstance.DestroyBanner();
                EvvanorTracking.TransitionToMenu().Track();
                bob.restoreUsedGadgets();
                pauseAction = "none";
                // Returns to the map of the current season; any other season value loads nothing
                // and leaves pauseAction at none.
                if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
                {
                    Application.LoadLevel("LevelMap");
                }

                if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
                {
                     Application.LoadLevel("LevelMapRussia");
                }

                if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
                {
                     Application.LoadLevel("LevelMapJapan");
                }
            }
        }

        // Time already runs again from the pauseClose press; this step clears the paused flags and
        // moves the menu off screen 0.2 s later.
        if (pauseAction == "closePause")
        {
            pauseTimer -= Time.deltaTime;
            if (pauseTimer <= 0)
            {
                pauseAction = "none";
                gamePaused = false;
                GlobalGameSettings.SharedInstance.gamePaused = gamePaused;
                pauseBack.localPosition = new Vector3(0f, -20f, 0f);
                GlobalGameSettings.SharedInstance.HideBanner();
            }
        }

        // The screen position becomes a world point at z 0; the zero-direction casts below then
        // find what lies under that point.
        mousePos = GetInputPosition();
        inputPos = guiCamera.ScreenToWorldPoint(mousePos);
        inputPos.z = 0f;

        hit = Physics2D.Raycast(inputPos, new Vector2(0f, 0f), 1.5f, layerMask);
        hit2 = Physics2D.Raycast(inputPos, new Vector2(0f, 0f), 1.5f, bobmask);

        // Presses use gadgets and trigger Bob, while pause and rewind buttons react on release
        // further down.
        if (HasInput())
        {
            if (GlobalGameSettings.SharedInstance.mobileControl)
            {
                // Clears the request from the previous tap, so upKey is true only when this tap
                // asks for it.
                bob.upKey = false;
            }
            if (hit.collider != null)
            {
                // Slot names map to gadget indices 0 to 2.
                if (hit.collider.name == "gadgetSlot1")
                {
                    bob.useGadgetInSlot(0);
                }
                if (hit.collider.name == "gadgetSlot2")
                {
                    bob.useGadgetInSlot(1);
                }
                if (hit.collider.name == "gadgetSlot3")
                {
                    bob.useGadgetInSlot(2);
                }

                if (hit.collider.name == "BobIcons")
                {
                    // Bob's icon triggers his action only while he is not busy.
                    if (!bob.isBusy)
                        bob.upKey = true;
                }
            }
            else
            {
                // A tap on empty space dismisses the paper screen.
                if (bob.currentAction == "showPaper")
                {
                    bob.autoRemoveScreens();
                }
            }

            // Any press closes an open umbrella, wherever it lands.
            if (bob.currentAction == "umbrella")
            {
                bob.close_umbrella();
            }

            // управление Боба в мобильной версии
            if ((!bob.isBusy) && GlobalGameSettings.SharedInstance.mobileControl)
            {
                if (bob.bobInShadow)
                {
                    // A tap within 0.42 horizontally and 0.8 vertically of Bob, with an object
                    // near him, triggers his action: with Bob at x 1.0, a tap at 1.3 qualifies and
                    // one at 1.5 does not. Other taps show the cross unless the game is paused.
                    if ((Mathf.Abs(bob.transform.localPosition.x - inputPos.x) < 0.42f) && (Mathf.Abs(bob.transform.localPosition.y - inputPos.y) < 0.8f) && (bob.objectNearBobName != "none"))
                    {
                        bob.upKey = true;
                    }
                    else
                    {
                        if (!gamePaused)
                            cross.GetComponent<CrossScript>().showCross(inputPos);
                    }
                }
                else
                {
                    if ((Mathf.Abs(bob.transform.localPosition.x - inputPos.x) < 0.42f) && (Mathf.Abs(bob.transform.localPosition.y - inputPos.y) < 0.8f) && (bob.objectNearBobName != "none"))
                    {
                        bob.upKey = true;
                    }
                    else
                    {
                        if (!gamePaused)
                            cross.GetComponent<CrossScript>().showCross(inputPos);
                    }
                }


            }
        }


        if (InputReleased())
        {
            // ставим игру на паузу
            if (hit.collider != null)
            {
                // Pause opens only while time runs, the game is unpaused and not over; time itself
                // is frozen later by the setPause step.
                if (hit.collider.name == "pauseButton")
                {
                    if ((!gamePaused) && (Time.timeScale > 0) && (!GlobalGameSettings.SharedInstance.gameover))
                    {
                        gamePaused = true;
                        GlobalGameSettings.SharedInstance.gamePaused = gamePaused;
                        pauseBack.localPosition = new Vector3(0f, 0f, 0f);
                        pauseTimer = 0.3f;
                        pauseAction = "setPause";
                        GlobalGameSettings.SharedInstance.ShowBanner();
                    }
                }

                // нажатия в меню паузы
                if (hit.collider.name == "pauseRestart")
                {
                    // Restart, level map and close restore time at once so pauseTimer can run;
                    // volume comes back only when the muteAudio preference is 0.
                    GlobalGameSettings.SharedInstance.HideBanner();
                    pauseTimer = 0.1f;
                    Time.timeScale = 1;
                    if (PlayerPrefs.GetInt("muteAudio", 0) == 0) AudioListener.volume = 1;
                    gamePaused = false;
                    GlobalGameSettings.SharedInstance.gamePaused = gamePaused;
                    pauseBack.localPosition = new Vector3(0f, -20f, 0f);
                    pauseAction = "restart";
                }

                if (hit.collider.name == "pauseLevelMap")
                {
                    GlobalGameSettings.SharedInstance.HideBanner();
                    pauseTimer = 0.2f;
                    Time.timeScale = 1;
                    if (PlayerPrefs.GetInt("muteAudio", 0) == 0) AudioListener.volume = 1;
                        gamePaused = false;
                    GlobalGameSettings.SharedInstance.gamePaused = gamePaused;
                    pauseBack.localPosition = new Vector3(0f, -20f, 0f);
                    pauseAction = "levelmap";
                }

                // Unlike restart and level map, gamePaused stays true until the closePause step
                // runs.
                if (hit.collider.name == "pauseClose")
                {
                    pauseTimer = 0.2f;
                    Time.timeScale = 1;
                    if (PlayerPrefs.GetInt("muteAudio", 0) == 0) AudioListener.volume = 1;
                        pauseAction = "closePause";
                    GlobalGameSettings.SharedInstance.HideBanner();
                }
                // ********* КОНЕЦ НАЖАТИЙ В МЕНЮ ПАУЗЫ ************


                // нажатия в меню провала с перемоткой
                if (hit.collider.name == "rewindClose")
                {
                    // Giving up the rewind goes straight to LevelFailAds.
                    rewindBack.localPosition = new Vector3(0f, -20f, 0f);
                    Time.timeScale = 1;
                    bob.restoreUsedGadgets();

                    Application.LoadLevel("LevelFailAds");
                }

                if (hit.collider.name == "rewindStart")
                {
                    // Without an available ad the button does nothing, and the menu stays up with
                    // time frozen.
                    if (AdManager.rewardedAvailable)
                    {
                        // Recorded so RewardedVideoAdRewardedEvent can tell this result from other
                        // rewarded videos.
                        GlobalGameSettings.SharedInstance.lastRewardedVideo = "Rewarded_Rewind";
                        ObviVo.Unity.Evvanor.Instance.PlayRewardVideo("Rewarded_Rewind", null);
                    }
                }
            }
        }

        if (GlobalGameSettings.SharedInstance.gameover)
        {
            // Scene Level0 skips game-over handling here.
            if (Application.loadedLevelName != "Level0")
            {
                gameOverTimer -= Time.deltaTime;
                if (gameOverTimer <= 0)
                {
                    // Only the first game over in the scene can offer a rewind, and only when
                    // levelAlertDoorIsOpen is set and an ad is ready; clearing gameover stops this
                    // block until it is set again, and firstRewind sends the next one to
                    // LevelFailAds.
                    if (!firstRewind)
                    {
                        if (GlobalGameSettings.SharedInstance.levelAlertDoorIsOpen && AdManager.rewardedAvailable)
                        {
                            GlobalGameSettings.SharedInstance.gameover = false;
                            gameOverTimer = 2f;
                            firstRewind = true;
                            rewindBack.localPosition = new Vector3(0f, 0f, 0f);// включение меню перемотки /провала уровня с ретроредом / возвращение во время, либо....
                            Time.timeScale = 0;
                            AudioListener.volume = 0;
                        }
                        else
                        {
                            bob.restoreUsedGadgets();
                            Application.LoadLevel("LevelFailAds");
                        }
                    }
                    else
                    {
                        bob.restoreUsedGadgets();
                        Application.LoadLevel("LevelFailAds");
                    }
                }
            }
        }

        // S and H step Bob's skin and hat during play.
        if (Input.GetKeyDown(KeyCode.S))
        {
            changeBobSkin();
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            changeBobHat();
        }
    }

    private void RewardedVideoAdClosedEvent()
    {
    }

    /// <summary>
    /// Cycles skins 1 to 23: 23 steps to 24, which wraps to 1.
    /// </summary>
    void changeBobSkin()
    {
        currentSkinNumber++;
        if (currentSkinNumber >= 24) currentSkinNumber = 1;
        GameObject.Find("BobHero").GetComponent<BobScript>().changeSkin(currentSkinNumber);
    }

    /// <summary>
    /// Cycles hats 1 and 3 to 14, skipping 2: 1 steps to 3, and 14 steps to 15, which wraps to 1.
    /// </summary>
    void changeBobHat()
    {
        currentHatNumber++;
        if (currentHatNumber == 2) currentHatNumber = 3;
        if (currentHatNumber >= 15) currentHatNumber = 1;
        GameObject.Find("BobHero").GetComponent<BobScript>().changeHat(currentHatNumber);
    }

    void removeFakeStashes()
    {
        // заменяем рандомный слот на фэйковый
        int spotNumber = 1;
        // Integer Random.Range excludes its upper bound, so spotNumber falls in
        // 1..hiddenMoneyCount-2 and never names the last spot, which is renamed below.
        spotNumber = Random.Range(1, hiddenMoneyCount - 1);
        // On these scenes some drawn numbers are replaced by fixed others before the spot is
        // faked.
        if (Application.loadedLevelName == "Japan1")
        {
            if (spotNumber == 6) spotNumber = 1;
            if (spotNumber == 3) spotNumber = 2;
            if (spotNumber == 8) spotNumber = 4;
        }

        if (Application.loadedLevelName == "Japan3")
        {
            if (spotNumber == 3) spotNumber = 1;
            if (spotNumber == 6) spotNumber = 2;
            if (spotNumber == 10) spotNumber = 4;
        }

        if (Application.loadedLevelName == "Japan4")
        {
            if (spotNumber == 3) spotNumber = 1;
            if (spotNumber == 12) spotNumber = 2;
        }

        if (Application.loadedLevelName == "Japan7")
        {
            if (spotNumber == 6) spotNumber = 1;
            if (spotNumber == 2) spotNumber = 2;
            if (spotNumber == 8) spotNumber = 3;
            if (spotNumber == 10) spotNumber = 4;
        }

        if (Application.loadedLevelName == "Japan10")
        {
            if (spotNumber == 2) spotNumber = 1;
            if (spotNumber == 4) spotNumber = 3;
        }

        if (Application.loadedLevelName == "Japan11")
        {
            if (spotNumber == 2) spotNumber = 1;
            if (spotNumber == 7) spotNumber = 3;
            if (spotNumber == 8) spotNumber = 4;
            if (spotNumber == 16) spotNumber = 5;
        }

        if (Application.loadedLevelName == "Japan12")
        {
            if (spotNumber == 4) spotNumber = 1;
            if (spotNumber == 11) spotNumber = 2;
            if (spotNumber == 19) spotNumber = 3;
            if (spotNumber == 20) spotNumber = 5;
        }

        if (Application.loadedLevelName == "Japan13")
        {
            if ((spotNumber == 1) || (spotNumber == 9))
            {
                if (spotNumber == 1) spotNumber = 2;
                if (spotNumber == 9) spotNumber = 3;
            }
        }

        // устанавливаем чек
        GameObject.Find("hm" + spotNumber).tag = "Untagged";
        // The chosen spot loses its tag and is renamed fake, then the last spot takes its number,
        // so live spots stay numbered 1..hiddenMoneyCount: with 10 spots and spot 4, hm4 becomes
        // fake, hm10 becomes hm4 and the count drops to 9.
        GameObject.Find("hm" + spotNumber).name = "fake";
        GameObject.Find("hm" + hiddenMoneyCount).name = "hm" + spotNumber;
        hiddenMoneyCount--;
    }

    /// <summary>
    /// Gives each of hiddenWithMoney distinct spots the same share of the level loot. Each pass
    /// takes a position from moneyNumbers and removes it, so hiddenWithMoney must not exceed
    /// hiddenMoneyCount.
    /// </summary>
    void generateMoneyOnLevel()
    {
        // расчет бабок исходя из того, сколько фейков на уровне, чтобы подобрать правильный выигрыш
        money_on_level = 0;
        tempMoneyNumbers = new List<int>();

        int iter = 1;
        int moneyVarInc = hiddenWithMoney;

        int totalInStashLoot = 0;
        if (GlobalGameSettings.SharedInstance.currentLevelNumber > 0)
        {
            if (GlobalGameSettings.SharedInstance.currentGameSeason == "france")
            {
                // Per-stash share is (level loot + bonus) / hiddenWithMoney, e.g. (1000 + 250) / 5
                // = 250; level 0 reads the training loot.
                totalInStashLoot = Mathf.RoundToInt((GlobalGameSettings.SharedInstance.levelsLoot_france[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] + additionMoneyCozMap) / hiddenWithMoney);
            }
            if (GlobalGameSettings.SharedInstance.currentGameSeason == "russia")
            {
                totalInStashLoot = Mathf.RoundToInt((GlobalGameSettings.SharedInstance.levelsLoot_russia[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] + additionMoneyCozMap) / hiddenWithMoney);
            }
            if (GlobalGameSettings.SharedInstance.currentGameSeason == "japan")
            {
                totalInStashLoot = Mathf.RoundToInt((GlobalGameSettings.SharedInstance.levelsLoot_japan[GlobalGameSettings.SharedInstance.currentLevelNumber - 1] + additionMoneyCozMap) / hiddenWithMoney);
            }
        }
        else
        {
            totalInStashLoot = Mathf.RoundToInt((GlobalGameSettings.SharedInstance.trainingLevelLoot + additionMoneyCozMap) / hiddenWithMoney);
        }

        GlobalGameSettings.SharedInstance.moneyInStashes_onLevel = totalInStashLoot;

        // Candidates are the live spot numbers left after removeFakeStashes.
        for (int i = 1; i <= hiddenMoneyCount; i++)
        {
            moneyNumbers.Add(i);
        }

        int index = 0;
        int shadowedIndex = 0;
        while (moneyVarInc > 0)
        {
            index = Random.Range(0, moneyNumbers.Count);
            // On the first pick these scenes use a fixed list position instead of the random one.
            if (moneyVarInc == hiddenWithMoney)
            {
                if (Application.loadedLevelName == "France13") index = 19;
                if (Application.loadedLevelName == "Japan7") index = 6;
                if (Application.loadedLevelName == "Japan12") index = 4;
            }

            // With the ninja skin or trophy 10, picks come from the shadowed spots in list order
            // until those run out, then return to random draws.
            if (GlobalGameSettings.SharedInstance.skin15Ninja || GlobalGameSettings.SharedInstance.checkTrophyInSlots(10))
            {
                if (shadowedIndex < moneyNumbersShadowed.Count)
                {
                    index = GetRightMoneyIndex(moneyNumbersShadowed[shadowedIndex]);
                    shadowedIndex++;
                }
            }



            tempMoneyNumbers.Add(moneyNumbers[index]);

            iter++;
            moneyNumbers.RemoveAt(index);
            moneyVarInc--;
        }

        // Spots missing from the scene get nothing and are left out of money_on_level; a spot
        // without HiddenMoneyScript is still counted.
        for (int i = 0; i < tempMoneyNumbers.Count; i++)
        {
            GameObject moneyGo = GameObject.Find("hm" + tempMoneyNumbers[i]);
            if (moneyGo != null)
            {
                HiddenMoneyScript hiddenMoney = moneyGo.GetComponent<HiddenMoneyScript>();
                if (hiddenMoney != null)
                {
                    hiddenMoney.moneyAmount = totalInStashLoot;
                }
                money_on_level += totalInStashLoot;
            }
        }
    }

    /// <summary>
    /// Linear search for a spot number in moneyNumbers; it returns 0 when the number is absent, so
    /// a shadowed spot already taken falls back to the first remaining entry.
    /// </summary>
    int GetRightMoneyIndex(int stash_number)
    {
        int index = 0;
        for (int i = 0; i < moneyNumbers.Count; i++)
        {
            if (stash_number == moneyNumbers[i])
            {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// Acts only while the rewind menu has time frozen: hides the menu, restores time and, unless
    /// muted, volume, then starts Bob's rewind.
    /// </summary>
    void StartRewind()
    {
        if (Time.timeScale < 1)
        {
            GameObject.Find("rewindBack").transform.localPosition = new Vector3(0f, -20f, 0f);
            Time.timeScale = 1;
            if (PlayerPrefs.GetInt("muteAudio", 0) == 0) AudioListener.volume = 1;
            GameObject.Find("BobHero").GetComponent<BobScript>().startRewind();

			UnityEngine.Analytics.Analytics.CustomEvent("rewind_click", new Dictionary<string, object>() {
				{ "rewind_level", GlobalGameSettings.SharedInstance.currentLevelNumber }
			});
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Each music call swaps the clip on this object's AudioSource and plays it from the start.
    /// </summary>
    public void ChangeGameMusic()
    {
        gameObject.GetComponent<AudioSource>().clip = dangerMusic;
        gameObject.GetComponent<AudioSource>().Play();
    }

    public void ReturnOriginalMusic()
    {
        gameObject.GetComponent<AudioSource>().clip = originalMusic;
        gameObject.GetComponent<AudioSource>().Play();
    }
    public void SetRewindMusic()
    {
        gameObject.GetComponent<AudioSource>().clip = rewindMusic;
        gameObject.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Press, release and position all come from mouse button 0 and the mouse pointer.
    /// </summary>
    bool HasInput()
	{
		return Input.GetMouseButtonDown(0);
	}

	bool InputReleased ()
	{
		return Input.GetMouseButtonUp(0);
	}

    Vector3 GetInputPosition ()
	{
		return Input.mousePosition;
	}
}
