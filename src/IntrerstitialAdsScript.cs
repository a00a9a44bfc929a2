/*
 * Handles the scenes named LevelFailAds and LevelCompleteAds. On Start it silences audio, shows a
 * banner and stamps adsTimestamp. Outside the editor, and only when adsFree is 0, it tracks a
 * level failure or completion event. Every path then calls nextScreen, which restores volume and
 * loads the matching result scene.
 */
using UnityEngine;
using ObviVo.Unity;
using ObviVo.Unity.Base.Implementations.Tracking;
using ObviVo.Unity.Base.SDK;

public class IntrerstitialAdsScript : MonoBehaviour
{
	bool showAd = false;
	
	// Use this for initialization
	void Awake ()
    {
    ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdFinished += InterstitialDone;
    }

    void OnDestroy()
    {
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdFinished -= InterstitialDone;
    }

	void InterstitialDone (EvvanorAdFinishedResponse response)
	{
		// Other ad types finishing, such as rewarded videos, must not trigger a scene change here.
		if (response.type == "interstitial") {
				nextScreen ();
			
		}
	}
	
	void Start ()
	{
		AudioListener.volume = 0;

    showAd = true;
    GlobalGameSettings.SharedInstance.ShowBanner();
    GlobalGameSettings.SharedInstance.adsTimestamp = Time.time;

        if (!Application.isEditor && GlobalGameSettings.SharedInstance.adsFree == 0) {
               
				// The tracking key is season and level joined by an underscore, for example season
				// 2, level 5 gives "2_5".
				if (Application.loadedLevelName.Contains("Fail"))
                    EvvanorTracking.LevelFailed(GlobalGameSettings.SharedInstance.currentGameSeason + "_" + GlobalGameSettings.SharedInstance.currentLevelNumber).Track();
				else
				    EvvanorTracking.LevelComplete(GlobalGameSettings.SharedInstance.currentGameSeason + "_" + GlobalGameSettings.SharedInstance.currentLevelNumber).Track();
			
                nextScreen();
            return;
        } else {
            nextScreen();
        }
	}

    // Update is called once per frame
    void Update()
    {

    }

    void InterstitialAdClosedEvent()
    {
    }


    void nextScreen ()
	{
		
		// Volume comes back only if the saved mute flag is 0, so a muted player stays silent after
		// the ad.
		if (PlayerPrefs.GetInt ("muteAudio", 0) == 0)
			AudioListener.volume = 1;


        // Any other scene name loads nothing.
        if (Application.loadedLevelName == "LevelFailAds")
            Application.LoadLevelAsync("LevelFail");

        if (Application.loadedLevelName == "LevelCompleteAds")
            Application.LoadLevelAsync("LevelComplete");
    }
}
