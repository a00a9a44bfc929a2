using UnityEngine;
using ObviVo.Unity;
using ObviVo.Unity.Base.Implementations;
using ObviVo.Unity.Base.SDK.Callbacks;
using ObviVo.Unity.Base.SDK;

/// <summary>
/// Tracks which full-screen ads the SDK reports ready; the flags are static, so every scene reads
/// the same values and they outlive this object.
/// </summary>
public class AdManager : MonoBehaviour {

	public static bool interstitialAvailable;
	public static bool rewardedAvailable;

	// Use this for initialization
	void Start () 
	{
    // SDK callback example
    	Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable += OnAdAvailable;
    	// Every handler added here is removed in OnDestroy, so the SDK never calls back into a
    	// destroyed object; keep the two lists in step.
    	Evvanor.Instance.AdvertisementCallbacks.OnAdNotAvailable += OnAdNotAvailable;
    	Evvanor.Instance.AdvertisementCallbacks.OnAdFinished += OnAdFinished;
    	Evvanor.Instance.PrivacyPolicyCallbacks.OnPrivacyPolicyStatus += OnPrivacyPolicyStatus;
    }

    void OnDestroy()
    {
    	Evvanor.Instance.AdvertisementCallbacks.OnAdAvailable -= OnAdAvailable;
    	Evvanor.Instance.AdvertisementCallbacks.OnAdNotAvailable -= OnAdNotAvailable;
    	Evvanor.Instance.AdvertisementCallbacks.OnAdFinished -= OnAdFinished;
    	Evvanor.Instance.PrivacyPolicyCallbacks.OnPrivacyPolicyStatus -= OnPrivacyPolicyStatus;
    }

    /// <summary>
    /// Ads are requested only once the privacy status arrives, and whether it was accepted or
    /// declined is not checked here.
    /// </summary>
    private void OnPrivacyPolicyStatus(bool accepted)
    {
    	Evvanor.Instance.RequestRewardVideo(null,null);
    	Evvanor.Instance.RequestBannerAd(EvvanorUnityImplementationBase.BannerPosition.BOTTOM, EvvanorUnityImplementationBase.BannerAdSize.SMART_BANNER);
    }

    /// <summary>
    /// A reward video is used up once shown, so another is requested straight away to keep one
    /// ready.
    /// </summary>
    void OnAdFinished (EvvanorAdFinishedResponse response)
    {
        // if the ad is a reward video and was finished, we can request a new one here.
        if (response.type == "rewardVideo")
            Evvanor.Instance.RequestRewardVideo(null, null);

        // if we are not using fullscreen banner, we don't need to request a new ad after they have been showed

    }

    /// <summary>
    /// Banner is not handled here, so an unavailable banner changes no flag.
    /// </summary>
    void OnAdNotAvailable (EnumAdType adType)
    {
        switch (adType)
        {
            case EnumAdType.RewardVideo:
            		rewardedAvailable = false;
            break;

            case EnumAdType.Interstitial:
            		interstitialAvailable = false;
            break;
        }
    }

    /// <summary>
    /// A banner is shown as soon as it loads rather than being stored as a flag like the other
    /// types.
    /// </summary>
    void OnAdAvailable (EnumAdType adType)
    {
        switch (adType)
        {
            case EnumAdType.RewardVideo:
            		rewardedAvailable = true;
            break;

            case EnumAdType.Interstitial:
            		interstitialAvailable = true;
            break;

            case EnumAdType.Banner:
                Evvanor.Instance.ShowBannerAd();
            break;
        }
    }
}
