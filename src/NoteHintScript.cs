/*
 * Lets the player watch a rewarded video to reveal the code from this object's NoteScript or
 * ComputerScript. The ad window appears only while a rewarded ad is available and no hint is
 * active. In the editor the hint appears at once. Otherwise it appears when the video closes.
 */
using UnityEngine;
using GameAnalyticsSDK;
using ObviVo.Unity;
using ObviVo.Unity.Base.SDK;


public class NoteHintScript : MonoBehaviour {

	public GameObject noteHintPrefab;
	public GameObject adWindow;
	private BobScript bob;
	GameObject noteHint;
	Vector2 notePos = new Vector2(-6.0f, 3.0f);
	private bool clickedButton = false;

	// Use this for initialization
	void Awake ()
    {
		bob = FindObjectOfType<BobScript> ();
        // noteHintActive lives on the shared BobScript, so a hint granted anywhere hides this
        // window on later loads.
        if (AdManager.rewardedAvailable && !bob.noteHintActive)
            adWindow.SetActive(true);
        else
            adWindow.SetActive(false);
			
    ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdFinished += RewardedVideoAdEvent;
    ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable += OnAdAvailable;
    }

    void OnDestroy()
    {
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdFinished -= RewardedVideoAdEvent;
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable -= OnAdAvailable;
    }

    public void OnButtonClick()
    {
        ShowRewardedVideo();
    }

    private void OnAdAvailable(EnumAdType adType)
    {
        if (adType == EnumAdType.RewardVideo && !bob.noteHintActive)
        {
            adWindow.SetActive(true);
        }
    }
	
	private void ShowRewardedVideo ()
	{
    if (Application.isEditor)
    {
        ActivateHint();
        GameAnalytics.NewDesignEvent("RewardedAd:ShowNoteHint");
        return;
    }

    GlobalGameSettings.SharedInstance.lastRewardedVideo = "Rewarded_ShowNoteHint";
    Evvanor.Instance.PlayRewardVideo("Rewarded_ShowNoteHint", null);
}

    private void RewardedVideoAdEvent(EvvanorAdFinishedResponse response)
    {
        // The finish callback is shared, so lastRewardedVideo is checked to ignore videos started
        // elsewhere.
        if (GlobalGameSettings.SharedInstance.lastRewardedVideo == "Rewarded_ShowNoteHint")
        {
            // Only a closed rewarded video grants the hint. A dismiss hides the offer instead.
            if (response.type == "rewardVideo" && response.reason == "close"){
				ActivateHint();
				
				GameAnalytics.NewDesignEvent("RewardedAd:ShowNoteHint");
			}
				else if(response.reason == "dismiss")
			{
				adWindow.SetActive(false);
			}
				
        }

    }
	void ActivateHint() {
		NoteScript notescript = this.GetComponent<NoteScript>();
		ComputerScript computerscript = this.GetComponent<ComputerScript>();
		// A NoteScript takes precedence. ComputerScript is used only when no NoteScript is
		// attached.
		string codeText = notescript == null ? computerscript.codeText : notescript.code;
		
		bob.autoRemoveScreens ();
		bob.noteHintActive = true;
		noteHint = Instantiate (noteHintPrefab, notePos, Quaternion.identity);
		// Unparented so the hint lives at scene root, independent of this object.
		noteHint.transform.SetParent (null);
		noteHint.name = "NoteHint";
		noteHint.GetComponentInChildren<TextMesh>().text = codeText;
	
	}

}
