/*
 * Offers a rewarded video that breaks the padlock on this object. Awake hides the ad window on
 * "Level0" and stops there; on other levels it shows the window only when a rewarded ad is ready
 * and subscribes to the ad-finished and ad-available callbacks, which OnDestroy removes. A button
 * click plays the "Rewarded_BreakLock" video, or breaks the lock at once in the editor. The
 * finished callback grants the skip after a closed rewarded video.
 */
using UnityEngine;
using ObviVo.Unity;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Base.SDK.Callbacks;
using GameAnalyticsSDK;

public class PadlockSkipScript : MonoBehaviour {

	PadlockScript padlock;
	public GameObject adWindow;	
	bool adWatched;

    void Awake()
    {
		if (Application.loadedLevelName == "Level0")
		{
			adWindow.SetActive(false);
			return;
		}			
		padlock = GetComponent<PadlockScript>();
		if (AdManager.rewardedAvailable)
		    adWindow.SetActive(true);
		else
		    adWindow.SetActive(false);
		// These subscriptions are balanced by the removals in OnDestroy.
		Evvanor.Instance.AdvertisementCallbacks.OnAdFinished += RewardedVideoAdEvent;
		Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable += OnAdAvailable;		
    }

	void OnDestroy()
	{	
		Evvanor.Instance.AdvertisementCallbacks.OnAdFinished -= RewardedVideoAdEvent;
		Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable -= OnAdAvailable;		
	}
	void OnAdAvailable(EnumAdType adType)
	{
		// adWatched keeps the window hidden once an ad has broken the lock, even when another
		// rewarded video becomes available later.
		if (adType == EnumAdType.RewardVideo && !adWatched)
		  adWindow.SetActive(true);		
	}

    public void OnButtonClick() {
		ShowRewardedVideo();
	}
	    void ShowRewardedVideo()
    {
			// The editor path skips playback and grants the reward directly, logging the same
			// design event as a real view.
			if (Application.isEditor)
			{
				padlock.SkipLock();
				adWindow.SetActive(false);
				GameAnalytics.NewDesignEvent("RewardedAd:BreakLock");
				return;
			}
			// Storing the placement name in shared settings lets RewardedVideoAdEvent recognise
			// its own video, since the finished callback carries no placement.
			GlobalGameSettings.SharedInstance.lastRewardedVideo = "Rewarded_BreakLock";
            Evvanor.Instance.PlayRewardVideo("Rewarded_BreakLock");
    }
    void RewardedVideoAdEvent(EvvanorAdFinishedResponse response)
    {
        // Finished events for any other rewarded placement are ignored here.
        if(GlobalGameSettings.SharedInstance.lastRewardedVideo == "Rewarded_BreakLock")
        {
			// Only a "rewardVideo" response ending in "close" breaks the lock; a "dismiss" hides
			// the window with no reward and clears adWatched so OnAdAvailable can show the window
			// again.
			if (response.type == "rewardVideo" && response.reason == "close")
			{
				padlock.SkipLock();
				adWindow.SetActive(false);
				adWatched = true;
				GameAnalytics.NewDesignEvent("RewardedAd:BreakLock");
			}
			else if (response.reason == "dismiss")
			{
				adWatched = false;
				adWindow.SetActive(false);
			}
        }
    }
}
