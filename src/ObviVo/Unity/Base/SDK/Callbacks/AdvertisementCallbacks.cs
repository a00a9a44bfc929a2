/*
 * Turns raw notifications into typed C# events for ad rewards, ad availability, the parental gate,
 * and ad start and finish. Each fire method logs first and raises its event only when at least one
 * handler is attached, so a call with no subscribers still leaves a log line. String arguments are
 * converted before raising: availability type strings become EnumAdType values, and the
 * ad-finished response is parsed from JSON into EvvanorAdFinishedResponse.
 */
using ObviVo.Unity.Json;
using ObviVo.Unity.Helpers.Logging;

namespace ObviVo.Unity.Base.SDK.Callbacks
{
    public class AdvertisementCallbacks
    {
        public delegate void RewardEvent(PushNotificationRewardResponse rewardResponse);
        public event RewardEvent OnReward;

        /// <summary>
        /// The reward response arrives already typed and is passed on as is, with no logging or
        /// parsing.
        /// </summary>
        public void fireOnRewardEvent(PushNotificationRewardResponse rewardResponse)
        {
            if (OnReward != null)
            {
                OnReward(rewardResponse);
            }
        }

        public delegate void AdAvailableEvent(EnumAdType adType);
        public event AdAvailableEvent OnAdAvailable;

        public void fireAdAvailable(string type)
        {
            EvvanorLogging.Log("Ad " + type + " ready!");
            var adType = EnumAdType.Unknown;
            // Matching trims and lowercases the input, so " Banner " and "BANNER" both give
            // Banner. type must be non-null, because ToLower is called on it before any check.
            // Strings outside the four names leave Unknown, which is logged and still sent to
            // subscribers.
            if (type.ToLower().Trim().Equals("rewardvideo")) { adType = EnumAdType.RewardVideo; }
            else if (type.ToLower().Trim().Equals("interstitial")) { adType = EnumAdType.Interstitial; }
            else if (type.ToLower().Trim().Equals("moreapps")) { adType = EnumAdType.MoreApps; }
            else if (type.ToLower().Trim().Equals("banner")) { adType = EnumAdType.Banner; }
            if (adType == EnumAdType.Unknown) { EvvanorLogging.Log("AdAvailable event fired but type is unknown. Type: " + type); }
            if (OnAdAvailable != null)
            { 
                OnAdAvailable(adType);
            }
        }

        public delegate void AdNotAvailableEvent(EnumAdType adType);
        public event AdNotAvailableEvent OnAdNotAvailable;

        public void fireAdNotAvailable(string type)
        {
            EvvanorLogging.Log("Ad " + type + " is not available");
            var adType = EnumAdType.Unknown;
            // Uses the same mapping as fireAdAvailable, so a new ad type has to be added to both
            // chains.
            if (type.ToLower().Trim().Equals("rewardvideo")) { adType = EnumAdType.RewardVideo; }
            else if (type.ToLower().Trim().Equals("interstitial")) { adType = EnumAdType.Interstitial; }
            else if (type.ToLower().Trim().Equals("moreapps")) { adType = EnumAdType.MoreApps; }
            else if (type.ToLower().Trim().Equals("banner")) { adType = EnumAdType.Banner; }
            if (adType == EnumAdType.Unknown) { EvvanorLogging.Log("AdNotAvailable event fired but type is unknown. Type: " + type); }
            if (OnAdNotAvailable != null) { OnAdNotAvailable(adType); }
        }

        public delegate void OpenParentalGateEvent();
        public event OpenParentalGateEvent OnOpenParentalGate;

        public void fireOpenParentalGate()
        {
            EvvanorLogging.Log("OpenParentalGate");
            if(OnOpenParentalGate != null) { OnOpenParentalGate(); }
        }

        public delegate void AdStartedEvent();
        public event AdStartedEvent OnAdStarted;

        public void fireAdStart()
        {
            EvvanorLogging.Log("Ad started");
            if (OnAdStarted != null) { OnAdStarted(); }
        }

        public delegate void AdFinishedEvent(EvvanorAdFinishedResponse response);
        public event AdFinishedEvent OnAdFinished;

        public void fireAdFinished(string response)
        {
            EvvanorLogging.Log("Ad finished! Response = " + response);
            // Subscribers get the parsed object rather than the raw string, which only appears in
            // the log above.
            EvvanorAdFinishedResponse evvanorAdFinishedResponse = JsonHelper.getObjectFromJson<EvvanorAdFinishedResponse>(response);
            if (OnAdFinished != null) { OnAdFinished(evvanorAdFinishedResponse); }
        }
    }
}
