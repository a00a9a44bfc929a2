/*
 * Runs the Russia and Japan season-unlock popups: each scales in over a dark fade, cycles polaroid
 * pictures while open, and offers a rewarded video that unlocks the season. Awake subscribes to
 * the ad SDK's finished and availability events, which OnDestroy removes, and preloads one reward
 * placement per season. ShowRewardedVideo records the requested season and callback, and
 * RewardedVideoAdEvent later grants the unlock from them; in the editor the unlock is granted at
 * once without an ad.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ObviVo.Unity;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Base.SDK.Callbacks;
using ObviVo.Unity.Base.Implementations;
using System;

public class UpsellManager : MonoBehaviour
{
    [Header("Russia Upsell")]
    public RectTransform russiaUpsell;
    public UnityEngine.UI.Image russiaPolaroidPicL;
    public UnityEngine.UI.Image russiaPolaroidPicR;
    public List<Sprite> russiaPictures;
    public UnityEngine.UI.Image russiaWhiteOverlayPolaroidL;
    public UnityEngine.UI.Image russiaWhiteOverlayPolaroidR;
    public UnityEngine.UI.Text russiaInfoText;
    public UnityEngine.UI.Button russiaRewardedVideo;
    /// <summary>
    /// Set while its popup is open; Update cycles pictures only while either flag is set.
    /// </summary>
    bool russiaActive = false;

    [Header("Japan Upsell")]
    public RectTransform japanUpsell;
    public List<Sprite> japanPictures;
    public UnityEngine.UI.Image japanPolaroidPicL;
    public UnityEngine.UI.Image japanPolaroidPicR;
    public UnityEngine.UI.Image japanWhiteOverlayPolaroidL;
    public UnityEngine.UI.Image japanWhiteOverlayPolaroidR;
    public UnityEngine.UI.Text japanInfoText;
    public UnityEngine.UI.Button japanRewardedVideo;
    bool japanActive = false;

    [Header("Other")]
    public UnityEngine.UI.Image blackFade;

    float timer;
    public float pictureInterval;

    /// <summary>
    /// Season and callback are kept between ShowRewardedVideo and the ad-finished event, and both
    /// are cleared at the start of each new request.
    /// </summary>
    string seasonVideoWatchRequested;
    Action rewardedCallback;


    private void Awake()
    {
        timer = pictureInterval;

        //Connect to the event listener
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdFinished += RewardedVideoAdEvent;
        //Request a rewardvideo
        Evvanor.Instance.RequestRewardVideo("Unlock_Season_russia");
        Evvanor.Instance.RequestRewardVideo("Unlock_Season_japan");

        //Ad Available callback
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable += OnAdAvailable;
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdNotAvailable += OnAdNotAvailable;
    }

    void OnDestroy()
    {
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdFinished -= RewardedVideoAdEvent;
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable -= OnAdAvailable;
        ObviVo.Unity.Evvanor.Instance.AdvertisementCallbacks.OnAdNotAvailable -= OnAdNotAvailable;
    }

    // Start is called before the first frame update
    void Start()
    {
        // A banner already loaded is shown now; otherwise one is requested at the bottom, and
        // OnAdAvailable shows it once it arrives.
        if (!Evvanor.Instance.IsAdAvailable(EnumAdType.Banner))
        {
            //Request a banner Ad
            Evvanor.Instance.RequestBannerAd(EvvanorUnityImplementationBase.BannerPosition.BOTTOM, EvvanorUnityImplementationBase.BannerAdSize.SMART_BANNER);
        }
        else
        {
            //Show the banner
            Evvanor.Instance.ShowBannerAd();
        }
    }

    /// <summary>
    /// Ad for given type is not available - Ads SDK notifies us
    /// </summary>
    /// <param name="adType">Ad type</param>
    void OnAdNotAvailable(EnumAdType adType)
    {
        // Rewarded-video availability is not tracked per season, so both buttons are switched
        // together.
        if(adType == EnumAdType.RewardVideo)
        {
            russiaRewardedVideo.interactable = false;

            japanRewardedVideo.interactable = false;

        } else if(adType == EnumAdType.Banner)
        {
            Evvanor.Instance.HideBannerAd();
        }
    }

    /// <summary>
    /// Ad for given type is available - Ads SDK notifies us
    /// </summary>
    /// <param name="adType">Ad type</param>
    void OnAdAvailable(EnumAdType adType)
    {
        if (adType == EnumAdType.RewardVideo)
        {
            russiaRewardedVideo.interactable = true;
            japanRewardedVideo.interactable = true;
        }
        else if (adType == EnumAdType.Banner)
        {
            Evvanor.Instance.ShowBannerAd();
        }
    }

    private void Update()
    {
        if (russiaActive == true || japanActive == true)
        {
            timer -= Time.deltaTime*1;

            if(timer <= 0f)
            {
                SwitchPictures();

                timer = pictureInterval;

                
            }
        }
    }

    private void SwitchPictures()
    {
        // t picks the side: above 0.5 the left polaroid changes, otherwise the right.
        float t = UnityEngine.Random.Range(0f,1f);
        List<Sprite> pics = new List<Sprite>();
        UnityEngine.UI.Image left = null;
        UnityEngine.UI.Image right = null;

        UnityEngine.UI.Image left1 = null;
        UnityEngine.UI.Image right1 = null;
        // Russia is checked first, so its pictures win if both flags are set; this runs only from
        // Update, where at least one flag is set.
        if (russiaActive == true)
        {
            pics.AddRange(russiaPictures);

            left = russiaPolaroidPicL;
            right = russiaPolaroidPicR;

            left1 = russiaWhiteOverlayPolaroidL;
            right1 = russiaWhiteOverlayPolaroidR;
        }
        else if(japanActive == true)
        {
            pics.AddRange(japanPictures);

            left = japanPolaroidPicL;
            right = japanPolaroidPicR;

            left1 = japanWhiteOverlayPolaroidL;
            right1 = japanWhiteOverlayPolaroidR;
        }

        // With no repeated sprites in the list, removing both pictures on display makes the new
        // one differ from each; with five pictures, three remain to choose from.
        pics.Remove(left.sprite);
        pics.Remove(right.sprite);

        if (t > 0.5f)
        {
            left1.sprite = pics[UnityEngine.Random.Range(0, pics.Count)];
            // If the left overlay is still fading, only its sprite is replaced, and the running
            // tween copies that newer sprite when it completes.
            if (DOTween.IsTweening(left1) == false)
            {
                // The overlay fades in over 0.6 seconds; on completion its sprite moves to the
                // base image and the overlay is made transparent and emptied for the next swap.
                left1.DOFade(1f, 0.6f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    left.sprite = left1.sprite;
                    left1.color = new Color(1, 1, 1, 0);
                    left1.sprite = null;
                });
            }
        }
        else
        {
            right1.sprite = pics[UnityEngine.Random.Range(0, pics.Count)];

            // The right side instead kills any running fade and starts a new one from the
            // overlay's current alpha.
            DOTween.Kill(right1);
            right1.DOFade(1f, 0.6f).SetEase(Ease.Linear).OnComplete(() =>
            {
                right.sprite = right1.sprite;
                right1.color = new Color(1, 1, 1, 0);
                right1.sprite = null;
            });
        }
    }

    internal void ShowRussiaUpsell()
    {
        russiaActive = true;
        timer = pictureInterval;
        // The value returned for the "bob4_levels" key is inserted between white colour tags in
        // the info text.
        russiaInfoText.text = "COMPLETE <color=white>" + GlobalGameSettings.SharedInstance.GetLevelStatus("bob4_levels") + "</color> MORE LEVELS IN FRANCE";
        ShowFade();
        // Scales in to 0.75 with an overshooting ease; the hide methods scale back to 0 with the
        // matching ease.
        russiaUpsell.DOScale(0.75f, 0.5f).SetEase(Ease.OutBack);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("OpenPopup:RussiaUpsell");
    }

    public void HideRussiaUpsell()
    {
        russiaActive = false;
        HideFade();
        russiaUpsell.DOScale(0, 0.5f).SetEase(Ease.InBack);
    }

    internal void ShowJapanUpsell()
    {
        japanActive = true;
        timer = pictureInterval;
        // The Japan text is only rewritten when game_seasons[1] is 1; otherwise the popup keeps
        // its previous text.
        if(GlobalGameSettings.SharedInstance.game_seasons[1] == 1)
        {
            japanInfoText.text = "COMPLETE <color=white>" + GlobalGameSettings.SharedInstance.GetLevelStatus("bob4_ru_levels") + "</color> MORE LEVELS IN RUSSIA";
        }

        ShowFade();
        japanUpsell.DOScale(0.75f, 0.5f).SetEase(Ease.OutBack);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("OpenPopup:JapanUpsell");
    }

    public void HideJapanUpsell()
    {
        japanActive = false;
        HideFade();
        japanUpsell.DOScale(0, 0.5f).SetEase(Ease.InBack);
    }

    private void ShowFade()
    {
        blackFade.gameObject.SetActive(true);
        // The overlay is activated before fading to 30% opacity, and HideFade deactivates it only
        // after its fade to 0 completes.
        blackFade.DOFade(0.3f, 0.2f);
    }

    private void HideFade()
    {
        blackFade.DOFade(0, 0.2f).OnComplete(() =>
        {
            blackFade.gameObject.SetActive(false);
        });
    }

    internal void ShowRewardedVideo(string season, Action callBack)
    {
        rewardedCallback = null;
        seasonVideoWatchRequested = "";



        //Disable buttons so Evvanor and reward do not collide with double requests
        russiaRewardedVideo.interactable = false;
        // Both stay disabled until a later rewarded-video OnAdAvailable event re-enables them.
        japanRewardedVideo.interactable = false;

        // In the editor no ad plays: the season is unlocked, saved and logged immediately, and the
        // callback runs even for a season name other than the two handled.
        if (!Application.isEditor)
        {
            //Play ad
            Evvanor.Instance.PlayRewardVideo("Unlock_Season_" + season);

            // Recorded after the play call for RewardedVideoAdEvent; placement names match those
            // requested in Awake, so "russia" plays "Unlock_Season_russia".
            rewardedCallback = callBack;
            seasonVideoWatchRequested = season;
        }
        else
        {
            if(season == "russia")
            {
                // Index 1 of game_seasons marks Russia unlocked and index 2 Japan, here and in
                // RewardedVideoAdEvent.
                GlobalGameSettings.SharedInstance.game_seasons[1] = 1;
                HideRussiaUpsell();
                GlobalGameSettings.SharedInstance.SaveChapterProgress();

                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedAd:RussiaUnlock");
            }
            else if(season == "japan")
            {
                GlobalGameSettings.SharedInstance.game_seasons[2] = 1;
                HideJapanUpsell();
                GlobalGameSettings.SharedInstance.SaveChapterProgress();

                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedAd:JapanUnlock");
            }
            callBack.Invoke();

        }

    }

    //  Handles events that come from the ObviVo
    private void RewardedVideoAdEvent(EvvanorAdFinishedResponse response)
    {
        //The rewarded video has been closed by the user - time to give him the reward
        if (response.type == "rewardVideo" && response.reason == "close")
        {
            //Give reward here

            if (seasonVideoWatchRequested == "russia")
            {
                // Mirrors the editor path: set the season flag, hide its popup, save progress,
                // then log the design event.
                GlobalGameSettings.SharedInstance.game_seasons[1] = 1;
                HideRussiaUpsell();
                GlobalGameSettings.SharedInstance.SaveChapterProgress();

                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedAd:RussiaUnlock");
            }
            else if (seasonVideoWatchRequested == "japan")
            {
                GlobalGameSettings.SharedInstance.game_seasons[2] = 1;
                HideJapanUpsell();
                GlobalGameSettings.SharedInstance.SaveChapterProgress();

                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RewardedAd:JapanUnlock");
            }

            // The callback is null when no request is pending, hence the null-conditional call.
            rewardedCallback?.Invoke();
        }
    }
}
