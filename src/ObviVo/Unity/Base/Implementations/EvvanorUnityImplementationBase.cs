using System.Collections.Generic;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Base.SDK.Callbacks;
using ObviVo.Unity.Helpers.DailyBonus;
using ObviVo.Unity.Helpers.GameData;
using ObviVo.Unity.Helpers.Logging;
using ObviVo.Unity.Helpers.Mission;
using ObviVo.Unity.Helpers.PlayerData;
using ObviVo.Unity.Json;

namespace ObviVo.Unity.Base.Implementations
{
    /// <summary>
    /// The SDK as the game sees it (Evvanor.Instance). Calls are handed to the native SDK
    /// (EvvanorNative) as strings; its answers come back later through the callback objects
    /// below, which are created once so handlers added with += can be removed with -=.
    /// </summary>
    public class EvvanorUnityImplementationBase
    {
        public enum BannerPosition
        {
            BOTTOM
        }

        public enum BannerAdSize
        {
            SMART_BANNER
        }

        private AdvertisementCallbacks advertisementCallbacks = new AdvertisementCallbacks();
        private AgeGateCallbacks ageGateCallbacks = new AgeGateCallbacks();
        private AssetBundlesCallbacks assetBundlesCallbacks = new AssetBundlesCallbacks();
        private ConfigCallbacks configCallbacks = new ConfigCallbacks();
        private DailyBonusCallbacks dailyBonusCallbacks = new DailyBonusCallbacks();
        private DeepLinkCallbacks deepLinkCallbacks = new DeepLinkCallbacks();
        private GameDataCallbacks gameDataCallbacks = new GameDataCallbacks();
        private PrivacyPolicyCallbacks privacyPolicyCallbacks = new PrivacyPolicyCallbacks();
        private UserDataCallbacks userDataCallbacks = new UserDataCallbacks();

        public AdvertisementCallbacks AdvertisementCallbacks { get { return advertisementCallbacks; } }
        public AgeGateCallbacks AgeGateCallbacks { get { return ageGateCallbacks; } }
        public AssetBundlesCallbacks AssetBundlesCallbacks { get { return assetBundlesCallbacks; } }
        public ConfigCallbacks ConfigCallbacks { get { return configCallbacks; } }
        public DailyBonusCallbacks DailyBonusCallbacks { get { return dailyBonusCallbacks; } }
        public DeepLinkCallbacks DeepLinkCallbacks { get { return deepLinkCallbacks; } }
        public GameDataCallbacks GameDataCallbacks { get { return gameDataCallbacks; } }
        public PrivacyPolicyCallbacks PrivacyPolicyCallbacks { get { return privacyPolicyCallbacks; } }
        public UserDataCallbacks UserDataCallbacks { get { return userDataCallbacks; } }

        /// <summary>
        /// Set by DailyBonusCallbacks to the newest daily bonus component.
        /// </summary>
        public DailyBonusHelper DailyBonusHelper;

        #region Start

        /// <summary>
        /// Starts the native SDK; it answers with the age gate status (AgeGateCallbacks).
        /// </summary>
        public void StartSdk()
        {
            EvvanorLogging.Log("Starting");
            EvvanorNative.Start();
        }

        /// <summary>
        /// The privacy policy is shown natively; its status comes back through
        /// PrivacyPolicyCallbacks.
        /// </summary>
        public void CheckPrivacyPolicy()
        {
            EvvanorNative.CheckPrivacyPolicy(false);
        }

        /// <summary>
        /// As CheckPrivacyPolicy, but the native side is told the policy is shown by a Unity
        /// prefab.
        /// </summary>
        public void CheckPrivacyPolicyUnity()
        {
            EvvanorNative.CheckPrivacyPolicy(true);
        }

        /// <summary>
        /// The caches are created before the native start, so the user data and game data
        /// callbacks that follow it find them. A second call keeps the existing caches.
        /// </summary>
        public void EvvanorInit(bool childDirected, bool privacyPolicyAccepted, string externalUserId)
        {
            if (Evvanor.PlayerData == null) { Evvanor.PlayerData = new PlayerDataHelper(this); }
            if (Evvanor.MissionData == null) { Evvanor.MissionData = new MissionDataHelper(this); }
            if (Evvanor.GameData == null) { Evvanor.GameData = new GameDataHelper(this); }
            EvvanorNative.Init(childDirected, privacyPolicyAccepted, externalUserId);
        }

        #endregion

        #region Ads

        public void RequestRewardVideo(string placement, Dictionary<string, string> customParameters = null)
        {
            EvvanorNative.RequestRewardVideo(placement, JsonHelper.getJSONFromObject(customParameters));
        }

        /// <summary>
        /// The end of the video comes back through AdvertisementCallbacks.OnAdFinished.
        /// </summary>
        public void PlayRewardVideo(string placement, Dictionary<string, string> customParameters = null)
        {
            EvvanorNative.PlayRewardVideo(placement, JsonHelper.getJSONFromObject(customParameters));
        }

        public void RequestBannerAd(BannerPosition position, BannerAdSize size)
        {
            EvvanorNative.RequestBannerAd(position.ToString(), size.ToString());
        }

        public void ShowBannerAd()
        {
            EvvanorNative.ShowBannerAd();
        }

        public void HideBannerAd()
        {
            EvvanorNative.HideBannerAd();
        }

        public bool IsAdAvailable(EnumAdType adType)
        {
            return EvvanorNative.IsAdAvailable(AdTypeName(adType));
        }

        /// <summary>
        /// The name the native messages use: RewardVideo gives "rewardVideo", Banner "banner".
        /// </summary>
        private static string AdTypeName(EnumAdType adType)
        {
            string name = adType.ToString();
            return name.Substring(0, 1).ToLower() + name.Substring(1);
        }

        #endregion

        #region Config and daily bonus

        public string GetConfigAll()
        {
            return EvvanorNative.GetConfigAll();
        }

        public DailyBonusConfig GetDailyBonusConfig()
        {
            return JsonHelper.getObjectFromJson<DailyBonusConfig>(EvvanorNative.GetDailyBonusConfig());
        }

        /// <summary>
        /// The native side answers through AssetBundlesCallbacks.
        /// </summary>
        public void RequestDailyBonusAssets()
        {
            EvvanorNative.RequestDailyBonusAssets();
        }

        #endregion

        #region Missions

        public string GetContainersConfigurationFromSdk()
        {
            return EvvanorNative.GetContainersConfiguration();
        }

        public string GetMissionsConfigurationFromSdk()
        {
            return EvvanorNative.GetMissionsConfiguration();
        }

        public string GetUserAllContainerProgressFromSdk()
        {
            return EvvanorNative.GetUserAllContainerProgress();
        }

        public string GetUserAllMissionProgressFromSdk()
        {
            return EvvanorNative.GetUserAllMissionProgress();
        }

        // Progress changes and claims are sent as JSON arrays of ContainerProgressData and
        // MissionProgressData. The result comes back through UserDataCallbacks
        // (fireMissionDataUpdated, and firePlayerDataUpdated for the rewards of a claim).

        public void UpdateContainerAndMissionProgress(string containerProgress, string missionProgress, string reason, string reasonDetails, string location, string transactionId)
        {
            EvvanorNative.UpdateContainerAndMissionProgress(containerProgress, missionProgress, reason, reasonDetails, location, transactionId);
        }

        public void UpdateContainerProgress(string containerProgress, string reason, string reasonDetails, string location, string transactionId)
        {
            EvvanorNative.UpdateContainerAndMissionProgress(containerProgress, null, reason, reasonDetails, location, transactionId);
        }

        public void UpdateMissionProgress(string missionProgress, string reason, string reasonDetails, string location, string transactionId)
        {
            EvvanorNative.UpdateContainerAndMissionProgress(null, missionProgress, reason, reasonDetails, location, transactionId);
        }

        public void ClaimContainersReward(string containerProgress, string reason, string reasonDetails, string location, string transactionId)
        {
            EvvanorNative.ClaimContainersReward(containerProgress, reason, reasonDetails, location, transactionId);
        }

        public void ClaimMissionsReward(string missionProgress, string reason, string reasonDetails, string location, string transactionId)
        {
            EvvanorNative.ClaimMissionsReward(missionProgress, reason, reasonDetails, location, transactionId);
        }

        #endregion

        #region Player data, packages and images

        public string GetWalletFromSdk()
        {
            return EvvanorNative.GetWallet();
        }

        public string GetInventoryFromSdk()
        {
            return EvvanorNative.GetInventory();
        }

        public string GetAllPackages()
        {
            return EvvanorNative.GetAllPackages();
        }

        /// <summary>
        /// The path of the cached image file, or null while it is not downloaded.
        /// </summary>
        public string GetImagePath(string url)
        {
            return EvvanorNative.GetImagePath(url);
        }

        public void RequestImage(string url, int id, string type)
        {
            EvvanorNative.RequestImage(url, id, type);
        }

        #endregion

        #region Tracking

        public void TrackEvent(string eventName, Dictionary<string, object> parameters)
        {
            EvvanorNative.Track(eventName, JsonHelper.getJSONFromObject(parameters));
        }

        #endregion
    }
}
