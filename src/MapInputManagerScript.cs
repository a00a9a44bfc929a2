/*
 * Drives the season map screen: each frame it turns the pointer position into a world point, and
 * on the frame the left button goes down it acts on whichever 2D collider lies under that point,
 * picked by the collider's name. Taps open and close the reward and clear-progress plates, start
 * level, tutorial and secret-room scenes, or return to the global map. Scene state, level progress
 * and money live in GlobalGameSettings.SharedInstance, which this class reads and writes. The
 * reward flow runs in order: a moneyPlus tap stores the offered sum, the confirm tap plays the
 * rewarded video, and the ad-finished callback credits that stored sum.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity;
using ObviVo.Unity.Base.Implementations.Tracking;

public class MapInputManagerScript : MonoBehaviour {

    /// <summary>
    /// Layers the pointer raycast may hit; -1 sets every bit, so all layers are tested unless the
    /// inspector narrows it.
    /// </summary>
    public LayerMask mask = -1;
    private RaycastHit2D hit;
    private Vector3 inputPos;
    private Camera guiCamera;
    private Vector3 mousePos;
    private MoneyCounterScript MoneyCounter;
    public AudioClip button_click;
    private Text LoadingText;
    private Image LoadingBackground;
    private Transform clearProgressConfirm;
    /// <summary>
    /// Sum offered when moneyPlus is tapped, held until the ad-finished callback adds it to
    /// totalMoney and sets it back to 0.
    /// </summary>
    private int rewarded_money = 0;
    private Text RewardedMoneyText;
    private Transform MoneyRewardPlate;
    /// <summary>
    /// Set false before each video is played and true when one pays out.
    /// </summary>
    private bool rewardMoney_get = false;

    void Start() {
        GlobalGameSettings.SharedInstance.change_prices();
        GlobalGameSettings.SharedInstance.refresh_gadget_prices();
        GlobalGameSettings.SharedInstance.currentGameScene = "map";
        // Reset on every map load and once the reload has started, so the reload Update starts
        // below is requested once.
        GlobalGameSettings.SharedInstance.clearIsComplete = false;

        // Each lookup needs its named object in the scene: GameObject.Find returns null for a
        // missing name, and GetComponent on that null throws.
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        MoneyCounter = GameObject.Find("MapMoneyCounter").GetComponent<MoneyCounterScript>();
        LoadingText = GameObject.Find("LoadingText").GetComponent<Text>();
        LoadingBackground = GameObject.Find("LoadingBackground").GetComponent<Image>();
        MoneyRewardPlate = GameObject.Find("MoneyRewardPlate").GetComponent<Transform>();
        RewardedMoneyText = GameObject.Find("RewardedMoneyText").GetComponent<Text>();
        clearProgressConfirm = GameObject.Find("confirmProgressDialog").GetComponent<Transform>();

        // The handler is attached here, before the video is requested, and detached in OnDestroy.
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdFinished += RewardedVideoAdRewardedEvent;
        ObviVo.Unity.Evvanor.Instance.RequestRewardVideo("Rewarded_Video_Coins_Map", null);

        // With no progress on the first level, the secret room entry is moved to y -20, the same
        // offset used to put the plates out of view.
        if (GlobalGameSettings.SharedInstance.levels[0]==0) GameObject.Find("levelsSecretRoom").transform.localPosition=new Vector3(0f, -20f, 0f);

        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable += OnAdAvailable;
        ObviVo.Unity.Evvanor.Instance.HideBannerAd();

        GlobalGameSettings.SharedInstance.ShowLevelsValues();

    }

    /// <summary>
    /// Hides any banner the ad service reports as ready, so one that loads after Start's
    /// HideBannerAd call is hidden too; other ad types are ignored.
    /// </summary>
    void OnAdAvailable(ObviVo.Unity.Base.SDK.EnumAdType adType)
    {
       
        if (adType == ObviVo.Unity.Base.SDK.EnumAdType.Banner)
        {
             ObviVo.Unity.Evvanor.Instance.HideBannerAd();       
        }
    }

    /// <summary>
    /// Detaches both handlers so the ad callbacks are not left pointing at this object after the
    /// scene unloads.
    /// </summary>
    private void OnDestroy()
    {
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdFinished -= RewardedVideoAdRewardedEvent;
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable -= OnAdAvailable;
    }

    void Update() {

		// Nothing in this class sets the flag to true; when it is found set, the banner is hidden
		// and the current map scene is loaded again.
		if(GlobalGameSettings.SharedInstance.clearIsComplete==true) {
            GlobalGameSettings.SharedInstance.clearIsComplete = false;
            GlobalGameSettings.SharedInstance.HideBanner();
            Application.LoadLevelAsync(Application.loadedLevelName);
        }

        mousePos = GetInputPosition();
        // Screen to world, with z dropped to 0 so the point lies in the 2D plane; the zero
        // direction makes the cast a test at the pointer's position rather than along a line.
        inputPos = guiCamera.ScreenToWorldPoint(mousePos);
        inputPos.z = 0;
        hit = Physics2D.Raycast(inputPos, new Vector2(0f, 0f), 1.5f, mask);
            
        // The raycast runs every frame, but actions fire only on the frame the left button is
        // pressed. The checks are separate ifs, yet all compare the one hit name and no name can
        // match two of them, so a tap triggers at most one branch.
        if (HasInput() && hit.collider != null) {
            Debug.Log(hit.collider.name);
            // Shows the reward plate at the origin and fixes the offered sum now, so the later
            // credit uses the amount that was displayed.
            if (hit.collider.name == "moneyPlus") {
                MoneyRewardPlate.position = new Vector3(0f, 0f, 0f);
                rewarded_money = GlobalGameSettings.SharedInstance.get_reward_ads_sum();
                RewardedMoneyText.text =rewarded_money.ToString();
            }

            if(hit.collider.name=="rewardMoneyCloseButton") {
                CloseRewardMoney();
            }

            // CloseRewardMoney clears only the text, so rewarded_money survives until the ad
            // callback credits it.
            if(hit.collider.name=="rewardMoneyConfirmButton") {
                CloseRewardMoney();
                rewardMoney_get = false;
                ObviVo.Unity.Evvanor.Instance.PlayRewardVideo("Rewarded_Video_Coins_Map", null);
            }

            // Clears the current season's progress, shows the loading text over a black background
            // and reloads this scene; the camera goes to x 14, the same spot every level-start
            // branch uses.
            if (hit.collider.name == "progressConfirmButton") {
                clearProgressConfirm.position = new Vector3(0f, -20f, 0f);
                GlobalGameSettings.SharedInstance.clearProgress(GlobalGameSettings.SharedInstance.currentGameSeason);
                guiCamera.transform.position = new Vector3(14f, 0f, -10f);
                GlobalGameSettings.SharedInstance.currentLevelNumber = 0;
                LoadingText.text = "Please wait...";
                LoadingBackground.color = Color.black;
                Application.LoadLevelAsync(Application.loadedLevelName);
            }

            if (hit.collider.name == "progressCloseButton") {
                clearProgressConfirm.position = new Vector3(0f, -20f, 0f);
            }

            if (hit.collider.name == "backToMainmenu") {
                GlobalGameSettings.SharedInstance.currentGameScene = "load";
                EvvanorTracking.TransitionToMenu().Track();
                // Unlike the other transitions, this one uses the blocking LoadLevel.
                Application.LoadLevel("GlobalMap");
            }

            if (hit.collider.name == "clearTheProgressFrance") {
                clearProgressConfirm.position = new Vector3(0f, 0f, 0f);
            }

            if(hit.collider.name=="levelsSecretRoom") {
                GlobalGameSettings.SharedInstance.DestroyBanner();
                GlobalGameSettings.SharedInstance.currentGameScene = "load";
                GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
                // Only france, russia and japan have a room scene; any other season loads nothing,
                // even though the banner has already been destroyed.
                if(GlobalGameSettings.SharedInstance.currentGameSeason=="france")Application.LoadLevelAsync("BobsRoom");
                if(GlobalGameSettings.SharedInstance.currentGameSeason=="russia")Application.LoadLevelAsync("BobsRoomRussia");
                if(GlobalGameSettings.SharedInstance.currentGameSeason=="japan")Application.LoadLevelAsync("BobsRoomJapan");
            }

            if(hit.collider.name=="level0") {
                GlobalGameSettings.SharedInstance.DestroyBanner();
                GlobalGameSettings.SharedInstance.currentGameScene = "load";
                // The tutorial start is reported to analytics only while levels[3] is 0.
                if(GlobalGameSettings.SharedInstance.levels[3]==0) GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "tutorial");
                GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
                guiCamera.transform.position = new Vector3(14f, 0f, -10f);
                GlobalGameSettings.SharedInstance.currentLevelNumber = 0;
                LoadingText.text = "Loading...";
                LoadingBackground.color = Color.black;
                Application.LoadLevelAsync("Level0");
                EvvanorTracking.LevelStart("Tutorial").Track();
            }

            if(hit.collider.name.Contains("levelBuildNumber")) {
                int colliderName = 0;
                // Splitting on 'r' keeps what follows the single r in the name: levelBuildNumber7
                // gives "7", so colliderName is 7. If parsing fails, the value stays 0.
                int.TryParse(hit.collider.name.Split('r')[1], out colliderName);
                if(!Application.isEditor) {
                    // Progression events go to analytics only outside the editor; in the editor
                    // the level number is printed instead.
                    GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, GlobalGameSettings.SharedInstance.currentGameSeason, "level"+colliderName);
                } else {
                    print("LEVEL STARTED: "+colliderName);
                }
                GlobalGameSettings.SharedInstance.DestroyBanner();
                GlobalGameSettings.SharedInstance.currentGameScene = "load";
                GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
                guiCamera.transform.position = new Vector3(14f, 0f, -10f);
                GlobalGameSettings.SharedInstance.currentLevelNumber = colliderName;
                LoadingText.text = "Loading...";
                LoadingBackground.color = Color.black;
                // France1 is used when the season is none of the three; russia with build 4 gives
                // Russia4.
                string levelToStart="France1";
                if(GlobalGameSettings.SharedInstance.currentGameSeason=="france")levelToStart="France"+colliderName;
                else if(GlobalGameSettings.SharedInstance.currentGameSeason=="russia")levelToStart="Russia"+colliderName;
                else if(GlobalGameSettings.SharedInstance.currentGameSeason=="japan")levelToStart="Japan"+colliderName;
                Application.LoadLevelAsync(levelToStart);
                EvvanorTracking.LevelStart(levelToStart).Track();
            }
        }
    }

    /// <summary>
    /// Hides the plate by moving it to y -20 and clears its text; rewarded_money is left as it is.
    /// </summary>
    private void CloseRewardMoney() {
        MoneyRewardPlate.position = new Vector3(0f, -20f, 0f);
        RewardedMoneyText.text="";
    }

    /// <summary>
    /// True only on the frame the left button goes down, so holding it does not repeat an action.
    /// </summary>
    bool HasInput() {
        return Input.GetMouseButtonDown(0);
    }

    bool InputReleased() {
        return Input.GetMouseButtonUp(0);
    }

    Vector3 GetInputPosition() {
        return Input.mousePosition;
    }

    /// <summary>
    /// For builds 1 to 13, levels[i-1] above 0 removes that build's two fences and shows its number
    /// at the local origin, and 0 or less moves it to y -20. Each levelBuildNumber object must
    /// exist, since the Find result is used directly.
    /// </summary>
    private void refreshLevelBuilds() {
        for(int i=1;i<=13;i++) {
            if(GlobalGameSettings.SharedInstance.levels[i-1]>0) {
                Destroy(GameObject.Find("level"+i+"FenceFront"));
                Destroy(GameObject.Find("level"+i+"FenceBack"));
                GameObject.Find("levelBuildNumber"+i).transform.localPosition=new Vector3(0f, 0f, 0f);
            } else {
                GameObject.Find("levelBuildNumber"+i).transform.localPosition = new Vector3(0f, -20f, 0f);
            }
        }
    }

    /// <summary>
    /// Only a rewarded video that closed credits money: the stored sum is logged, added to
    /// totalMoney, zeroed so a repeated event adds nothing, drawn and saved. Any other finish just
    /// redraws the current total.
    /// </summary>
    void RewardedVideoAdRewardedEvent(ObviVo.Unity.Base.SDK.EvvanorAdFinishedResponse response) {
        if(response.type=="rewardVideo" && response.reason=="close") {
            GameAnalytics.NewDesignEvent("RewardedAd:GetMoneyOnMap");
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Money", rewarded_money, "Rewarded", "video");

            rewardMoney_get = true;
            GlobalGameSettings.SharedInstance.totalMoney += rewarded_money;
            rewarded_money = 0;
            MoneyCounter.showScore(GlobalGameSettings.SharedInstance.totalMoney);
            GlobalGameSettings.SharedInstance.saveBobsRoomProgress();
        } else {
            MoneyCounter.showScore(GlobalGameSettings.SharedInstance.totalMoney);
        }
    }
}
