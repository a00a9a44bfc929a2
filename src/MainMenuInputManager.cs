/*
 * Drives the main menu scene. Start sets the frame rate, initializes analytics and the shared
 * GlobalGameSettings, starts a coroutine that fetches a server time string, caches scene objects
 * and signs in to Google Play Games. Each Update turns the mouse position into a world point,
 * raycasts there against mask, and uses the hit collider to enlarge the play button and to react
 * to taps. A tap on the play button loads GlobalMap. A tap on the skip button, or any tap once the
 * comic is fully shown, picks Level0, LevelMap or GlobalMap from season and level progress in
 * GlobalGameSettings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using UnityEngine.Analytics;

public class MainMenuInputManager : MonoBehaviour
{
	/// <summary>
	/// -1 sets every bit, so by default the raycast in Update tests all layers.
	/// </summary>
	public LayerMask mask = -1;

    public GUISkin fb_GUISkin;

    RaycastHit2D hit;

    Vector3 inputPos;

    Camera guiCamera;

    Vector3 mousePos;

    bool showComix = false;

    bool startShowComix = false;

    SpriteRenderer franceComix;

    UnityEngine.UI.Text LoadingText;

    UnityEngine.UI.Image LoadingBackground;

    /// <summary>
    /// Added to each color channel per frame while the comic fades in; from black, about 100 frames
    /// reach full brightness, roughly 1.7 s at the 60 fps set in Start.
    /// </summary>
    float colorSpeed = 0.01f;

    Transform menuPlayButton;

    string url = "http://timestamp-service.example/utility/timestamp.php";

    WWW www;

    Vector2 controlsScrollViewVector = Vector2.zero;
    Vector2 scrollViewVector = Vector2.zero;
    /// <summary>
    /// Upper bound on logText's length; DebugLog drops whole oldest lines until the text fits.
    /// </summary>
    private const int kMaxLogSize = 16382;
    string logText = "";

    void Start()
	{
        Application.targetFrameRate = 60;
        GameAnalyticsSDK.GameAnalytics.Initialize();
        GlobalGameSettings.SharedInstance.currentGameScene = "menu";
        Analytics.CustomEvent("all_assets_load");
        if (!GlobalGameSettings.SharedInstance.isGameStarted) {
            GlobalGameSettings.SharedInstance.isGameStarted = true;
        }

        // WaitForRequest finishes the request asynchronously, so currentTime is not yet set when
        // Start returns.
        www = new WWW(url);
        StartCoroutine(WaitForRequest(www));

        // Each lookup throws a NullReferenceException if the named object is missing, which aborts
        // the rest of Start.
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        franceComix = GameObject.Find("franceComix").GetComponent<SpriteRenderer>();
        LoadingBackground = GameObject.Find("LoadingBackground").GetComponent<UnityEngine.UI.Image>();
        LoadingText       = GameObject.Find("LoadingText").GetComponent<UnityEngine.UI.Text>();

        // Runs before CheckSeasonsOpens, and both run before game_seasons[1] is logged here and
        // read in Update to route taps.
        GlobalGameSettings.SharedInstance.initVariables("france");


        GlobalGameSettings.SharedInstance.CheckSeasonsOpens();

        Debug.Log(
            "russia " + GlobalGameSettings.SharedInstance.game_seasons[1]
        );
 
        menuPlayButton = GameObject.Find("menuPlayButton").transform;




        // Displays 1024 pixels tall or more are flagged as high resolution; 1023 is not.
        if (UnityEngine.Screen.currentResolution.height >= 1024) {
            GlobalGameSettings.SharedInstance.hiResScreen = true;
        }


        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        // Sign in to Google Play Games
        Social.localUser.Authenticate((bool success) => {
            // The result is only logged; the menu does not wait for sign-in.
            onProcessAuthentication(success);
        });
    }

    void Update()
	{

        mousePos = GetInputPosition();
        // Z is zeroed below so the point sits on the 2D plane whatever depth ScreenToWorldPoint
        // returns.
        inputPos = guiCamera.ScreenToWorldPoint(mousePos);
        inputPos.z = 0;

        // With a zero direction the cast only finds a collider lying under the pointer.
        hit = Physics2D.Raycast(inputPos, new Vector2(0,0), 1.5f, mask);

        if (startShowComix) {
            
            // A three-value Color has alpha 1, so only brightness changes.
            franceComix.color = new Color(franceComix.color.r + colorSpeed, franceComix.color.g +  colorSpeed, franceComix.color.b + colorSpeed);

            // All three channels grow by the same step, so red alone is checked, and the snap to
            // exact white removes any overshoot past 1.
            if (franceComix.color.r >= 1) {
                startShowComix = false;
                franceComix.color = new Color(1,1,1);
                showComix = true;
            }
        }

        if (hit.collider != null) {

            if (hit.collider.name == "menuPlayButton") {
                // The new scale is this object's scale plus 0.1, not the button's own; if the ray
                // hits some other collider the scale is left as is, and it resets to 1 only when
                // nothing is hit.
                menuPlayButton.transform.localScale = new Vector3(this.gameObject.transform.localScale.x + 0.1f, this.gameObject.transform.localScale.y + 0.1f, 1);
            }

        } else {
            menuPlayButton.transform.localScale = new Vector3(1, 1, 1);
        }


        // A tap after the comic is fully shown picks the next scene. With season 1 not open it
        // goes to Level0 if level 0 has no progress, otherwise to LevelMap. With season 1 open it
        // goes to GlobalMap. Once a load has started the skip button is gone and taps do nothing.
        if (HasInput() && showComix && GameObject.Find("skipButton") != null) {

            if (GlobalGameSettings.SharedInstance.game_seasons[1] == 0) {
                if (GlobalGameSettings.SharedInstance.levels[0] == 0) {
                    GlobalGameSettings.SharedInstance.currentLevelNumber = 0;
                    LoadingText.text = "Loading...";
                    LoadingBackground.color = Color.black;
                    franceComix.color = new Color(0f,0f,0f);
                    Destroy(GameObject.Find("skipButton").gameObject);
                    Application.LoadLevelAsync("Level0");
                } else {
                    GlobalGameSettings.SharedInstance.currentLevelNumber = 0;
                    LoadingText.text = "Loading...";
                    LoadingBackground.color = Color.black;
                    franceComix.color = new Color(0f,0f,0f);
                    Destroy(GameObject.Find("skipButton").gameObject);
                    Application.LoadLevelAsync("LevelMap");
                }
                
            } else {

                LoadingText.text = "Loading...";
                LoadingBackground.color = Color.black;
                franceComix.color = new Color(0f,0f,0f);
                Destroy(GameObject.Find("skipButton").gameObject);
                Application.LoadLevelAsync("GlobalMap");
            }

        }

        // HasInput is true only on the frame the left button goes down, so holding it does not
        // repeat a load.
        if (HasInput() && hit.collider != null) {

            if (hit.collider.name == "menuPlayButton") {
                Application.LoadLevelAsync("GlobalMap");
            }

            if (hit.collider.name == "NoAdsButton") {
                
            }

            if (hit.collider.name == "skipButton") {
                SkipComics();
            }
        }   
        

    }

    /// <summary>
    /// Acts only while season 1 is not open; otherwise the tap does nothing. hit.collider is the
    /// skip button here, since Update calls this only when that collider was hit.
    /// </summary>
    void SkipComics() {


        if (GlobalGameSettings.SharedInstance.game_seasons[1] == 0) {
            if (GlobalGameSettings.SharedInstance.levels[0] == 0) {
                startShowComix = false;
                franceComix.color = new Color(1,1,1);
                showComix = true;
                GlobalGameSettings.SharedInstance.currentLevelNumber = 0;
                LoadingBackground.color = Color.black;
                LoadingText.text = "Loading...";
                franceComix.color = new Color(0,0,0);
                Application.LoadLevelAsync("Level0");
                Destroy(hit.collider.gameObject);
            } else {
                startShowComix = false;
                franceComix.color = new Color(1,1,1);
                showComix = true;
                LoadingBackground.color = Color.black;
                LoadingText.text = "Loading...";
                franceComix.color = new Color(0,0,0);
                Application.LoadLevelAsync("LevelMap");
                Destroy(hit.collider.gameObject);
            }
        }


    }

    void InitializeFirebase() {
        DebugLog("Enabling data collection.");
        DebugLog("Logging a login event.");
    }


    public void DebugLog(string s)
    {
        print(s);
        logText += s + "\n";

        // Each pass cuts up to and including the first newline; every added entry ends in one, so
        // whole oldest lines go first.
        while (logText.Length > kMaxLogSize)
        {
            int index = logText.IndexOf("\n");
            logText = logText.Substring(index + 1);
        }

        scrollViewVector.y = int.MaxValue;
    }

    void onProcessAuthentication(bool success) { 
        Debug.Log("onProcessAuthentication: " + success);
    }

    void OnGUI()
    {
    }

    IEnumerator WaitForRequest(WWW www) {
        
        // Yielding the WWW suspends the coroutine until the download finishes or fails.
        yield return www;

        // check for errors
        if (www.error == null) {
            GlobalGameSettings.SharedInstance.currentTime = www.text;
            Debug.Log(
                "currentTime " + GlobalGameSettings.SharedInstance.currentTime
            );

            Debug.Log(
                "timestamp " + GlobalGameSettings.SharedInstance.timestamp
            );

            // The stored timestamp is replaced by the fetched time and saved only while it still
            // reads "0".
            if (GlobalGameSettings.SharedInstance.timestamp == "0") {

                GlobalGameSettings.SharedInstance.timestamp = GlobalGameSettings.SharedInstance.currentTime;
                GlobalGameSettings.SharedInstance.saveTimestamp();
            }

            
        } else {
            // On failure currentTime becomes "0" and the stored timestamp is left untouched.
            GlobalGameSettings.SharedInstance.currentTime = "0";
        }    
    }

    bool HasInput() {
        return Input.GetMouseButtonDown(0);
    }

    bool InputReleased() {
        return Input.GetMouseButtonUp(0);
    }

    Vector3 GetInputPosition()
    {
        return Input.mousePosition;
    }
}
