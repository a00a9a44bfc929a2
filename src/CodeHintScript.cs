/*
 * Offers a rewarded ad that reveals the door code as a note. The ad window is shown only after Bob
 * has seen the note and while no hint is active. An ad that finishes while "Rewarded_CodeHint" is
 * the tag in the shared settings spawns a note carrying the code from CodePanelScript and marks
 * the hint active on Bob.
 */
using UnityEngine;
using UnityEngine.UI;
using ObviVo.Unity;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Base.SDK.Callbacks;
using GameAnalyticsSDK;

public class CodeHintScript : MonoBehaviour
{

    public GameObject noteHintPrefab;
    public GameObject adWindow;
    private Vector2 notePos = new Vector2(-6, 3);
    private BobScript bob;
    private GameObject noteHint;

    // Use this for initialization
    void Awake()
    {
        bob = FindObjectOfType<BobScript>();
        // When a rewarded ad is ready and no hint is active, the window waits until the note has
        // been seen; the early return also skips the two subscriptions below.
        if (AdManager.rewardedAvailable && !bob.noteHintActive)
        {
            if (!bob.noteSeen || bob.noteHintActive)
            {
                return;
            }
            adWindow.SetActive(true);
        }
        else
        {
            adWindow.SetActive(false);
        }
        Evvanor.Instance.AdvertisementCallbacks.OnAdFinished += RewardedVideoAdEvent;
        Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable += OnAdAvailable;
    }

    void OnDestroy()
    {
        Evvanor.Instance.AdvertisementCallbacks.OnAdFinished -= RewardedVideoAdEvent;
        Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable -= OnAdAvailable;
    }

    //BUTTON===================================BUTTON==========================BUTTON=========================BUTTON=============BUTTON
    public void OnButtonClick()
    {
        ShowRewardedVideo();
    }

    private void OnAdAvailable(EnumAdType adType)
    {
        if (adType.Equals(EnumAdType.RewardVideo))
        {
            if (!bob.noteHintActive && bob.noteSeen)
            {
                adWindow.SetActive(true);
            }
        }
    }

    private void ShowRewardedVideo()
    {
        // In the editor the hint is granted without playing an ad.
        if (Application.isEditor)
        {
            ActivateHint();
            GameAnalytics.NewDesignEvent("RewardedAd:CodeHint");
            return;
        }
        // The finish callback is shared by every placement, so the tag is stored here and checked
        // in RewardedVideoAdEvent.
        GlobalGameSettings.SharedInstance.lastRewardedVideo = "Rewarded_CodeHint";
        Evvanor.Instance.PlayRewardVideo("Rewarded_CodeHint", null);
    }

    private void RewardedVideoAdEvent(EvvanorAdFinishedResponse response)
    {
        if (GlobalGameSettings.SharedInstance.lastRewardedVideo == "Rewarded_CodeHint")
        {
            // Only a reward video that was closed normally grants the hint; a dismiss hides the
            // window, and any other reason leaves it as it is.
            if (response.type == "rewardVideo" && response.reason == "close")
            {
                ActivateHint();
                GameAnalytics.NewDesignEvent("RewardedAd:CodeHint");
            }
            else if (response.reason == "dismiss")
            {
                adWindow.SetActive(false);
            }
        }
    }

    private void ActivateHint()
    {
        adWindow.SetActive(false);
        noteHint = Instantiate(noteHintPrefab, notePos, Quaternion.identity);
        // Putting the note at the scene root keeps it at notePos in world space.
        noteHint.transform.SetParent(null);
        noteHint.name = "NoteHint";
        noteHint.GetComponentInChildren<TextMesh>().text = "" + GetComponent<CodePanelScript>().door_code;

        // Setting this flag keeps Awake and OnAdAvailable from showing the window again.
        bob.noteHintActive = true;
    }
    //BUTTON==============================================================================================BUTTON

    //Reaction
    internal void NoteSeen (bool noteSeen) {
        // Only false hides the window; true leaves it unchanged.
        if (!noteSeen) {
            adWindow.SetActive(false);
        }
    }
}
