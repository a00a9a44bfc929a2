namespace ObviVo.Unity.Base.SDK
{
    /// <summary>
    /// Ad types named in native ad messages. Unknown is what AdvertisementCallbacks gives for a
    /// name it does not recognise.
    /// </summary>
    public enum EnumAdType
    {
        Unknown,
        RewardVideo,
        Interstitial,
        MoreApps,
        Banner
    }
}
