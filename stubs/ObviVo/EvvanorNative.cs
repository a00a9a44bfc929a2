// Stands in for the device side of the ObviVo SDK: the native plugin that EvvanorUnityImplementationBase
// calls, the ad network and the backend behind it. It answers through the SDK's real callback classes
// with the strings the native side would send, keeps the backend data a test gives it, and sells nothing.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObviVo.Unity.Helpers.DailyBonus;
using UnityEngine;

namespace ObviVo.Unity.Base.Implementations
{
    /// <summary>
    /// Native side of the SDK. Messages to the game are delivered on the next frame (after Update,
    /// through EngineHost.Ticked), or at once when DeliverImmediately is set. Start-up: the age gate
    /// passes and asks for the privacy policy check, the privacy status arrives "accepted", and the
    /// SDK's init then reports user data, game data and config available. EngineHost.Resetting
    /// clears all of it, host settings included, and resets the static state of Evvanor so the next
    /// use of Evvanor.Instance builds a new SDK.
    /// </summary>
    public static class EvvanorNative
    {
        #region Host side

        /// <summary>Deliver messages at once instead of on the next frame.</summary>
        public static bool DeliverImmediately;
        /// <summary>Rewarded video and banner requests fail (answered with "ad not available").</summary>
        public static bool AdLoadFails;
        /// <summary>The reason a played rewarded video finishes with: "close" (watched) or "dismiss".</summary>
        public static string FinishReason = "close";

        /// <summary>Placements of every rewarded video request, in order (null for the default one).</summary>
        public static readonly List<string> RewardVideoRequests = new List<string>();
        /// <summary>Placements of the rewarded videos that played.</summary>
        public static readonly List<string> RewardVideosPlayed = new List<string>();
        public static readonly List<TrackedEvent> TrackedEvents = new List<TrackedEvent>();

        public static bool Started { get; private set; }
        public static bool Initialized { get; private set; }
        public static bool PrivacyPolicyAccepted { get; private set; }
        public static bool BannerLoaded { get; private set; }
        public static bool BannerVisible { get; private set; }
        public static int PendingMessages { get { return pending.Count; } }

        /// <summary>Delivers the messages waiting now; messages they cause wait for the next delivery.</summary>
        public static void Flush()
        {
            List<Action> due = new List<Action>(pending);
            pending.Clear();
            foreach (Action message in due)
            {
                message();
            }
        }

        // Backend data, as the JSON arrays the SDK reads. Once the SDK has started, new data is
        // announced with the callback that makes the SDK re-read it.

        public static void SetMissionsConfiguration(string containersJson, string missionsJson)
        {
            containersConfiguration = containersJson;
            missionsConfiguration = missionsJson;
            AnnounceGameData();
        }

        public static void SetPackages(string packagesJson)
        {
            packages = packagesJson;
            AnnounceGameData();
        }

        /// <summary>Arrays of {containerId, status, lastCompleted} and {missionId, status, progress, lastCompleted}.</summary>
        public static void SetProgress(string containerProgressJson, string missionProgressJson)
        {
            containerProgress = containerProgressJson;
            missionProgress = missionProgressJson;
            AnnounceUserData();
        }

        /// <summary>Arrays of PlayerCurrencyData (with currentBalance) and PlayerItemData (with amount).</summary>
        public static void SetPlayerData(string currenciesJson, string itemsJson)
        {
            currencies = currenciesJson;
            items = itemsJson;
            AnnounceUserData();
        }

        public static void SetConfig(string configJson)
        {
            config = configJson;
            if (Initialized) { Send(() => Evvanor.Instance.ConfigCallbacks.fireConfigUpdated()); }
        }

        public class TrackedEvent
        {
            public string Name;
            public Dictionary<string, string> Parameters;
        }

        #endregion

        private static List<Action> pending = new List<Action>();
        private static HashSet<string> requestedPlacements = new HashSet<string>();
        private static bool rewardVideoLoaded;
        private static Dictionary<string, string> cachedImages = new Dictionary<string, string>();
        private static string containersConfiguration, missionsConfiguration, containerProgress, missionProgress;
        private static string packages, currencies, items, config;

        [ModuleInitializer]
        internal static void Attach()
        {
            EngineHost.Resetting += Clear;
            EngineHost.Ticked += Flush;
        }

        private static void Clear()
        {
            pending.Clear();
            DeliverImmediately = false;
            AdLoadFails = false;
            FinishReason = "close";
            RewardVideoRequests.Clear();
            RewardVideosPlayed.Clear();
            TrackedEvents.Clear();
            Started = Initialized = PrivacyPolicyAccepted = BannerLoaded = BannerVisible = false;
            requestedPlacements.Clear();
            rewardVideoLoaded = false;
            cachedImages.Clear();
            containersConfiguration = missionsConfiguration = containerProgress = missionProgress = null;
            packages = currencies = items = config = null;
            // The SDK's statics: the instance, its object (already destroyed by the reset) and caches.
            foreach (FieldInfo field in typeof(Evvanor).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            DailyBonusHelper.DailyBonus = null;
        }

        private static void Send(Action message)
        {
            if (DeliverImmediately) { message(); }
            else { pending.Add(message); }
        }

        private static void AnnounceGameData()
        {
            if (Initialized) { Send(() => Evvanor.Instance.GameDataCallbacks.fireEvvanorGameDataAvailable()); }
        }

        private static void AnnounceUserData()
        {
            if (Initialized) { Send(() => Evvanor.Instance.UserDataCallbacks.fireUserDataAvailable()); }
        }

        #region Start-up

        public static void Start()
        {
            Started = true;
            // The player passes the age gate; the privacy policy is still to be checked.
            string status = JsonConvert.SerializeObject(new { passed = true, age = "18", checkPrivacyPolicy = true });
            Send(() => Evvanor.Instance.AgeGateCallbacks.fireAgeGateStatus(status));
        }

        public static void CheckPrivacyPolicy(bool unityPrefab)
        {
            Send(() => Evvanor.Instance.PrivacyPolicyCallbacks.firePrivacyPolicyStatus("accepted"));
        }

        public static void Init(bool childDirected, bool privacyPolicyAccepted, string externalUserId)
        {
            Initialized = true;
            PrivacyPolicyAccepted = privacyPolicyAccepted;
            Send(() => Evvanor.Instance.UserDataCallbacks.fireUserDataAvailable());
            Send(() => Evvanor.Instance.GameDataCallbacks.fireEvvanorGameDataAvailable());
            Send(() => Evvanor.Instance.ConfigCallbacks.fireConfigUpdated());
        }

        #endregion

        #region Ads

        /// <summary>
        /// Loads one rewarded video for all placements; the placement is remembered so it may play.
        /// </summary>
        public static void RequestRewardVideo(string placement, string customParameters)
        {
            RewardVideoRequests.Add(placement);
            requestedPlacements.Add(placement ?? "");
            rewardVideoLoaded = !AdLoadFails;
            if (rewardVideoLoaded) { Send(() => Evvanor.Instance.AdvertisementCallbacks.fireAdAvailable("rewardVideo")); }
            else { Send(() => Evvanor.Instance.AdvertisementCallbacks.fireAdNotAvailable("rewardVideo")); }
        }

        /// <summary>
        /// Plays only a placement that was requested while a video is loaded; the video is used up.
        /// Otherwise nothing happens and no message is sent.
        /// </summary>
        public static void PlayRewardVideo(string placement, string customParameters)
        {
            if (!rewardVideoLoaded || !requestedPlacements.Contains(placement ?? ""))
            {
                return;
            }
            rewardVideoLoaded = false;
            RewardVideosPlayed.Add(placement);
            string response = JsonConvert.SerializeObject(new { type = "rewardVideo", reason = FinishReason });
            Send(() => Evvanor.Instance.AdvertisementCallbacks.fireAdStart());
            Send(() => Evvanor.Instance.AdvertisementCallbacks.fireAdFinished(response));
        }

        public static void RequestBannerAd(string position, string size)
        {
            BannerLoaded = !AdLoadFails;
            if (BannerLoaded) { Send(() => Evvanor.Instance.AdvertisementCallbacks.fireAdAvailable("banner")); }
            else { Send(() => Evvanor.Instance.AdvertisementCallbacks.fireAdNotAvailable("banner")); }
        }

        public static void ShowBannerAd()
        {
            BannerVisible = BannerLoaded;
        }

        public static void HideBannerAd()
        {
            BannerVisible = false;
        }

        public static bool IsAdAvailable(string adType)
        {
            if (adType == "rewardVideo") { return rewardVideoLoaded; }
            if (adType == "banner") { return BannerLoaded; }
            return false;
        }

        #endregion

        #region Config, daily bonus, images, tracking

        public static string GetConfigAll()
        {
            return config;
        }

        /// <summary>No daily bonus is offered, so there is no configuration and no assets.</summary>
        public static string GetDailyBonusConfig()
        {
            return null;
        }

        public static void RequestDailyBonusAssets()
        {
            Send(() => Evvanor.Instance.AssetBundlesCallbacks.fireAssetBundlesNotAvailable());
        }

        public static string GetImagePath(string url)
        {
            string path;
            return url != null && cachedImages.TryGetValue(url, out path) ? path : null;
        }

        /// <summary>The download finishes with the next delivery of messages.</summary>
        public static void RequestImage(string url, int id, string type)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            string path = "EvvanorCache/" + type + "_" + id + "_" + url.Substring(url.LastIndexOf('/') + 1);
            Send(() => cachedImages[url] = path);
        }

        public static void Track(string eventName, string parameters)
        {
            TrackedEvents.Add(new TrackedEvent() { Name = eventName, Parameters = JsonConvert.DeserializeObject<Dictionary<string, string>>(parameters) });
        }

        #endregion

        #region Backend

        public static string GetContainersConfiguration() { return containersConfiguration; }
        public static string GetMissionsConfiguration() { return missionsConfiguration; }
        public static string GetUserAllContainerProgress() { return containerProgress; }
        public static string GetUserAllMissionProgress() { return missionProgress; }
        public static string GetAllPackages() { return packages; }
        public static string GetWallet() { return currencies == null ? null : "{\"currencies\":" + currencies + "}"; }
        public static string GetInventory() { return items == null ? null : "{\"items\":" + items + "}"; }

        /// <summary>
        /// Stores the entries as sent (replacing those with the same id) and reports them back.
        /// Either array may be null.
        /// </summary>
        public static void UpdateContainerAndMissionProgress(string containers, string missions, string reason, string reasonDetails, string location, string transactionId)
        {
            JArray changedContainers = Rows(containers);
            JArray changedMissions = Rows(missions);
            containerProgress = Upsert(containerProgress, changedContainers, "containerId");
            missionProgress = Upsert(missionProgress, changedMissions, "missionId");
            SendMissionDataUpdated(reason, changedContainers, changedMissions);
        }

        public static void ClaimContainersReward(string containers, string reason, string reasonDetails, string location, string transactionId)
        {
            Claim(containers, "containerId", reason, true);
        }

        public static void ClaimMissionsReward(string missions, string reason, string reasonDetails, string location, string transactionId)
        {
            Claim(missions, "missionId", reason, false);
        }

        /// <summary>
        /// Only entries the backend holds as PENDING_COLLECTION are claimed: they become COMPLETED
        /// and their configured rewards ("currency" or "item" by id) are granted, a currency up to
        /// its limit (the rest is overflow). Other entries are refused with a user data error.
        /// </summary>
        private static void Claim(string claimed, string idKey, string reason, bool containers)
        {
            JArray progress = Rows(containers ? containerProgress : missionProgress);
            JArray configuration = Rows(containers ? containersConfiguration : missionsConfiguration);
            JArray changed = new JArray();
            JArray ids = new JArray();
            JArray changedCurrencies = new JArray();
            JArray changedItems = new JArray();
            foreach (JToken entry in Rows(claimed))
            {
                string id = (string)entry[idKey];
                JObject stored = Find(progress, idKey, id);
                if (stored == null || (string)stored["status"] != "PENDING_COLLECTION")
                {
                    string error = JsonConvert.SerializeObject(new { code = "NOT_CLAIMABLE", message = id + " is not pending collection" });
                    Send(() => Evvanor.Instance.UserDataCallbacks.fireUserDataError(error));
                    continue;
                }
                stored["status"] = "COMPLETED";
                stored["lastCompleted"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                changed.Add(stored.DeepClone());
                ids.Add(id);
                JObject configured = Find(configuration, idKey, id);
                if (configured != null)
                {
                    Grant(configured["rewards"] as JArray, changedCurrencies, changedItems);
                }
            }
            if (ids.Count == 0)
            {
                return;
            }
            if (containers) { containerProgress = progress.ToString(Formatting.None); }
            else { missionProgress = progress.ToString(Formatting.None); }
            SendMissionDataUpdated(reason, containers ? changed : new JArray(), containers ? new JArray() : changed);
            JObject update = new JObject();
            update["reason"] = reason;
            update["currencies"] = changedCurrencies;
            update["items"] = changedItems;
            update[containers ? "claimedContainers" : "claimedMissions"] = ids;
            string playerUpdate = update.ToString(Formatting.None);
            Send(() => Evvanor.Instance.UserDataCallbacks.firePlayerDataUpdated(playerUpdate));
        }

        private static void Grant(JArray rewards, JArray changedCurrencies, JArray changedItems)
        {
            if (rewards == null)
            {
                return;
            }
            JArray wallet = Rows(currencies);
            JArray inventory = Rows(items);
            foreach (JToken reward in rewards)
            {
                string id = (string)reward["id"];
                int amount = (int)reward["amount"];
                if ((string)reward["type"] == "currency")
                {
                    JObject currency = Find(wallet, "id", id);
                    if (currency == null)
                    {
                        continue;
                    }
                    int before = (int?)currency["currentBalance"] ?? 0;
                    int limit = (int?)currency["limit"] ?? 0;
                    int balance = before + amount;
                    int overflow = limit > 0 && balance > limit ? balance - limit : 0;
                    currency["currentBalance"] = balance - overflow;
                    JObject change = (JObject)currency.DeepClone();
                    change["delta"] = balance - overflow - before;
                    change["overflow"] = overflow;
                    changedCurrencies.Add(change);
                }
                else if ((string)reward["type"] == "item")
                {
                    JObject item = Find(inventory, "id", id);
                    if (item == null)
                    {
                        item = new JObject();
                        item["id"] = reward["id"];
                        item["amount"] = 0;
                        inventory.Add(item);
                    }
                    item["amount"] = ((int?)item["amount"] ?? 0) + amount;
                    JObject change = (JObject)item.DeepClone();
                    change["delta"] = amount;
                    changedItems.Add(change);
                }
            }
            currencies = wallet.ToString(Formatting.None);
            items = inventory.ToString(Formatting.None);
        }

        private static void SendMissionDataUpdated(string reason, JArray containers, JArray missions)
        {
            JObject update = new JObject();
            update["reason"] = reason;
            update["containerProgress"] = containers;
            update["missionProgress"] = missions;
            string message = update.ToString(Formatting.None);
            Send(() => Evvanor.Instance.UserDataCallbacks.fireMissionDataUpdated(message));
        }

        /// <summary>The entries of a JSON array; none for null or text that is not an array.</summary>
        private static JArray Rows(string json)
        {
            if (json == null)
            {
                return new JArray();
            }
            try
            {
                return JArray.Parse(json);
            }
            catch (JsonReaderException)
            {
                return new JArray();
            }
        }

        private static JObject Find(JArray rows, string key, string id)
        {
            foreach (JToken row in rows)
            {
                if (row is JObject && (string)row[key] == id)
                {
                    return (JObject)row;
                }
            }
            return null;
        }

        private static string Upsert(string stored, JArray entries, string key)
        {
            if (entries.Count == 0)
            {
                return stored;
            }
            JArray rows = Rows(stored);
            foreach (JToken entry in entries)
            {
                JObject old = Find(rows, key, (string)entry[key]);
                if (old != null)
                {
                    rows.Remove(old);
                }
                rows.Add(entry.DeepClone());
            }
            return rows.ToString(Formatting.None);
        }

        #endregion
    }
}
