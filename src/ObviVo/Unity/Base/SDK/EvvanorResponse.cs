namespace ObviVo.Unity.Base.SDK
{
    /// <summary>
    /// Base of the reward responses in RewardData.cs.
    /// </summary>
    public class EvvanorResponse
    {
    }

    /// <summary>
    /// Error payload of the native error messages. No field of it is read yet, so it only tells
    /// subscribers that an error happened.
    /// </summary>
    public class EvvanorErrorMessage
    {
    }

    /// <summary>
    /// Parsed from {"type": ..., "reason": ...}. type is "rewardVideo" or "interstitial", reason
    /// is "close" (watched to the end) or "dismiss".
    /// </summary>
    public class EvvanorAdFinishedResponse
    {
        public string type;
        public string reason;
    }

    public class AgeGateResponse
    {
        public bool passed;
        public string age;
        public bool checkPrivacyPolicy;
    }
}
