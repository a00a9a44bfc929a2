/*
 * Exercises the SDK through Evvanor.Instance and the EvvanorNative layer. Tests feed JSON for
 * mission configuration, player data, progress, packages and remote config into EvvanorNative and
 * start the SDK. They then check the helpers built from that data, the balances and errors that
 * claims produce, and how each callback class turns a native message into its event. Data may be
 * set before or after StartSdk, and handlers are attached before firing the messages they record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObviVo.Unity;
using ObviVo.Unity.Base.Implementations;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Base.SDK.Model;
using ObviVo.Unity.Helpers.GameData;
using ObviVo.Unity.Helpers.Mission;
using ObviVo.Unity.Helpers.PlayerData;
using UnityEngine;
using Xunit;

// The ObviVo SDK against its device stand-in (EvvanorNative); EngineHost.Reset gives each test a new SDK.
public class SdkTests : GameTest
{
    /// <summary>
    /// One container, c1, with no prerequisites; it unlocks c2 and grants 50 of currency 1.
    /// </summary>
    const string Containers = "[{\"containerId\":\"c1\",\"containerPrerequisites\":[],\"containerUnlocks\":[\"c2\"],\"rewards\":[{\"id\":1,\"type\":\"currency\",\"amount\":50}],\"properties\":{}}]";
    /// <summary>
    /// m1 and m2 sit in c1, m3 in c2. m1 unlocks m2, and both m2 and m3 list m1 as a prerequisite,
    /// which the query test relies on.
    /// </summary>
    static readonly string Missions = "[" + Mission("m1", "c1", "[]", "[\"m2\"]") + "," + Mission("m2", "c1", "[\"m1\"]", "[]") + "," + Mission("m3", "c2", "[\"m1\"]", "[]") + "]";
    /// <summary>
    /// Currency 1 at balance 100 with a limit of 120, so a reward of 50 overflows by 30.
    /// </summary>
    const string Coins = "[{\"id\":1,\"name\":\"coins\",\"type\":\"soft\",\"limit\":120,\"currentBalance\":100}]";

    /// <summary>
    /// Builds one mission object from the given id and raw JSON arrays. Every mission has a collect
    /// objective with count 3 and a reward of 10 of currency 1.
    /// </summary>
    static string Mission(string id, string container, string prerequisites, string unlocks)
    {
        return "{\"missionId\":\"" + id + "\",\"containerId\":\"" + container + "\",\"missionPrerequisites\":" + prerequisites + ",\"missionUnlocks\":" + unlocks +
            ",\"gamePrerequisites\":{},\"gameUnlocks\":{},\"activationCost\":[],\"objectives\":[{\"type\":\"collect\",\"data\":{\"count\":3}}],\"rewards\":[{\"id\":1,\"type\":\"currency\",\"amount\":10}],\"properties\":{}}";
    }

    // The SDK's object starts on the first frame; with immediate delivery the age gate, the privacy status and init follow at once.
    static void StartSdk()
    {
        EvvanorNative.DeliverImmediately = true;
        Assert.NotNull(Evvanor.Instance);
        EngineHost.Step();
        Assert.NotNull(Evvanor.GameData);
    }

    /// <summary>
    /// Mission ids in the order the helper returned them, for sequence asserts.
    /// </summary>
    static List<string> Ids(IEnumerable<Mission> missions) { return missions.Select(m => m.MissionId).ToList(); }

    [Fact]
    public void MissionConfigurationIsLoadedAndQueried()
    {
        StartSdk();
        // Configuration delivered after start is still picked up by MissionsConfiguration.
        EvvanorNative.SetMissionsConfiguration(Containers, Missions);

        MissionsConfigurationHelper config = Evvanor.GameData.MissionsConfiguration;
        Assert.Equal(new[] { "c2" }, config.GetMissionContainer("c1").ContainerUnlocks);
        Assert.Equal(new[] { "m1", "m2" }, Ids(config.GetMissionsConfiguration("c1")));
        // WithPrerequisites(m1) returns the missions whose prerequisites include m1, namely m2 and
        // m3. WithUnlocks(m2) returns the missions that unlock m2, only m1.
        Assert.Equal(new[] { "m2", "m3" }, Ids(config.GetMissionsConfigurationWithPrerequisites(new List<string> { "m1" })));
        Assert.Equal(new[] { "m1" }, Ids(config.GetMissionsConfigurationWithUnlocks(new List<string> { "m2" })));
        // JSON integers come back as long, hence 3L rather than 3.
        Assert.Equal(3L, config.GetMissionConfiguration("m1").Objectives[0].Data["count"]);
    }

    [Fact]
    public void MissionProgressIsLoadedUpdatedAndClaimed()
    {
        // Set before start so init loads it: m1 is in progress at count 1 and m2 is inactive.
        EvvanorNative.SetMissionsConfiguration(Containers, Missions);
        EvvanorNative.SetPlayerData(Coins, "[]");
        EvvanorNative.SetProgress("[{\"containerId\":\"c1\",\"status\":\"IN_PROGRESS\"}]",
            "[{\"missionId\":\"m1\",\"status\":\"IN_PROGRESS\",\"progress\":{\"count\":1}},{\"missionId\":\"m2\",\"status\":\"INACTIVE\",\"progress\":{}}]");
        StartSdk();
        MissionDataHelper data = Evvanor.MissionData;
        Assert.Equal("m2", data.GetUserAllMissionProgress(MissionDataHelper.Status.INACTIVE).Single().MissionId);
        PlayerDataUpdatedData granted = null;
        Evvanor.Instance.UserDataCallbacks.OnPlayerDataUpdated += (reason, update) => granted = update;

        MissionProgress m1 = data.GetMissionProgress("m1");
        // The returned progress is changed in place and sent back with UpdateMissionProgress; a
        // fresh lookup then shows the new status and count.
        m1.Status = MissionDataHelper.Status.PENDING_COLLECTION;
        m1.Progress["count"] = 3;
        data.UpdateMissionProgress(m1, "collected");
        Assert.Equal(MissionDataHelper.Status.PENDING_COLLECTION, data.GetMissionProgress("m1").Status);
        Assert.Equal(3L, data.GetMissionProgress("m1").Progress["count"]);

        // Claiming the pending mission completes it and stamps LastCompleted. It also raises
        // OnPlayerDataUpdated naming m1 with a delta of 10, taking the wallet from 100 to 110.
        data.ClaimMissionsReward(data.GetMissionProgress("m1"), "claim");
        Assert.Equal(MissionDataHelper.Status.COMPLETED, data.GetMissionProgress("m1").Status);
        Assert.True(data.GetMissionProgress("m1").LastCompleted > 0);
        Assert.Equal(new[] { "m1" }, granted.claimedMissions);
        Assert.Equal(10, granted.currencies.Single().Delta);
        Assert.Equal(110, Evvanor.PlayerData.Wallet.currencies.Single().currentBalance);
    }

    [Fact]
    public void OnlyPendingContainersAreClaimedAndARewardPastTheLimitOverflows()
    {
        EvvanorNative.SetMissionsConfiguration(Containers, Missions);
        EvvanorNative.SetPlayerData(Coins, "[]");
        EvvanorNative.SetProgress("[{\"containerId\":\"c1\",\"status\":\"IN_PROGRESS\"}]", "[]");
        StartSdk();
        MissionDataHelper data = Evvanor.MissionData;
        int errors = 0;
        PlayerDataUpdatedData granted = null;
        Evvanor.Instance.UserDataCallbacks.OnUserDataError += error => errors++;
        Evvanor.Instance.UserDataCallbacks.OnPlayerDataUpdated += (reason, update) => granted = update;

        // A container still IN_PROGRESS cannot be claimed: the claim gives one OnUserDataError, no
        // update and an unchanged status.
        data.ClaimContainersReward(data.GetContainerProgress("c1"), "claim");
        Assert.Equal(1, errors);
        Assert.Null(granted);
        Assert.Equal(MissionDataHelper.Status.IN_PROGRESS, data.GetContainerProgress("c1").Status);

        // The new status is sent with UpdateContainerProgress before claiming. The 50 reward
        // against balance 100 and limit 120 then caps the balance at 120, with delta 20 and
        // overflow 30.
        data.GetContainerProgress("c1").Status = MissionDataHelper.Status.PENDING_COLLECTION;
        data.UpdateContainerProgress(data.GetContainerProgress("c1"), "done");
        data.ClaimContainersReward(data.GetContainerProgress("c1"), "claim");
        Assert.Equal(MissionDataHelper.Status.COMPLETED, data.GetContainerProgress("c1").Status);
        PlayerCurrency coins = granted.currencies.Single();
        Assert.Equal(new[] { "c1" }, granted.claimedContainers);
        Assert.Equal(120, coins.CurrentBalance);
        Assert.Equal(20, coins.Delta);
        Assert.Equal(30, coins.Overflow);
    }

    [Fact]
    public void PackagesAreLookedUpById()
    {
        // Item values stay strings, such as 500, and the second package has no items.
        EvvanorNative.SetPackages("[{\"id\":1,\"packageId\":\"coins_small\",\"displayName\":\"Coins\",\"items\":[{\"id\":\"1\",\"type\":\"currency\",\"value\":\"500\"}]},{\"id\":2,\"packageId\":\"no_ads\",\"items\":[]}]");
        StartSdk();

        Assert.Equal(1, Evvanor.GameData.Packages.GetPackageByPackageId("coins_small").Id);
        Assert.Equal("500", Evvanor.GameData.Packages.GetPackageById(1).Items.Single().Value);
        Assert.Equal("no_ads", Evvanor.GameData.Packages.GetPackageById(2).PackageId);
        // PackageId lookup is case-sensitive, so the upper-case id finds nothing.
        Assert.Null(Evvanor.GameData.Packages.GetPackageByPackageId("COINS_SMALL"));
    }

    [Fact]
    public void ABundleImageIsDownloadedOnFirstAskAndThenHasAPath()
    {
        // Bundle 7 named starter. Its image path is null on the first ask; one frame later it is a
        // cache path built from the id and name.
        Bundle bundle = new Bundle(7, "starter", null, null, "https://cdn.example/bundles/starter.png", "Starter", "", null);

        Assert.Null(bundle.GetImagePath());
        EngineHost.Step();
        Assert.Equal("EvvanorCache/bundle_7_starter.png", bundle.GetImagePath());
    }

    [Fact]
    public void APlayerDataUpdateIsParsedIntoItemsCurrenciesAndPerks()
    {
        PlayerDataUpdatedData data = null;
        string said = null;
        Evvanor.Instance.UserDataCallbacks.OnPlayerDataUpdated += (reason, update) => { said = reason; data = update; };

        // Fields absent from the message, such as claimedMissions, parse as empty lists rather
        // than null.
        Evvanor.Instance.UserDataCallbacks.firePlayerDataUpdated("{\"reason\":\"bundle\",\"bundleId\":4," +
            "\"items\":[{\"id\":9,\"name\":\"key\",\"amount\":2,\"delta\":1,\"isGacha\":true,\"content\":[{\"id\":3,\"weight\":5}],\"properties\":{}}]," +
            "\"uniqueItems\":[{\"id\":11,\"uniqueId\":\"u-1\",\"status\":\"NEW\",\"uniqueProperties\":{\"color\":\"red\"}}]," +
            "\"currencies\":[{\"id\":1,\"name\":\"coins\",\"currentBalance\":250,\"delta\":50}]," +
            "\"perkItems\":[{\"name\":\"discount\",\"priceReductions\":[{}],\"additions\":[],\"gachaWeights\":[]}]}");

        Assert.Equal("bundle", said);
        Assert.Equal(4, data.bundleId);
        PlayerItem key = data.items.Single();
        Assert.Equal(2, key.Amount);
        Assert.Equal(5, key.Content.Single().weight);
        Assert.Equal("red", data.uniqueItems.Single().UniqueProperties["color"]);
        Assert.Equal(250, data.currencies.Single().CurrentBalance);
        // Clone keeps the perk's single price reduction.
        Assert.Single(data.perkItems.Single().Clone().priceReductions);
        Assert.Empty(data.claimedMissions);
    }

    /// <summary>
    /// Target type for GetConfig; its public coins field is filled from the JSON key of the same
    /// name.
    /// </summary>
    public class RemoteConfig { public int coins; }

    [Fact]
    public void EachCallbackClassParsesItsNativeMessageAndRaisesItsEvent()
    {
        EvvanorUnityImplementationBase sdk = Evvanor.Instance;
        List<string> heard = new List<string>();
        sdk.AdvertisementCallbacks.OnAdAvailable += type => heard.Add("available " + type);
        sdk.AdvertisementCallbacks.OnAdNotAvailable += type => heard.Add("not available " + type);
        sdk.AdvertisementCallbacks.OnAdFinished += r => heard.Add("finished " + r.type + " " + r.reason);
        sdk.AgeGateCallbacks.OnAgeGateStatus += (passed, age, check) => heard.Add("age gate " + passed + " " + age + " " + check);
        sdk.PrivacyPolicyCallbacks.OnPrivacyPolicyStatus += accepted => heard.Add("privacy " + accepted);
        sdk.ConfigCallbacks.OnConfigError += error => heard.Add("config error " + (error != null));
        sdk.DailyBonusCallbacks.OnDailyBonusAvailable += () => heard.Add("daily bonus");
        sdk.DeepLinkCallbacks.OnDeepLinkReceived += (url, payload) => heard.Add("link " + url + " " + payload.GetField("level").i);
        sdk.DeepLinkCallbacks.OnRewardTokenReceived += (token, reward, type) => heard.Add("token " + token + " " + reward.Single().amount + " " + type);
        sdk.GameDataCallbacks.OnEvvanorGameDataError += error => heard.Add("game data error " + (error != null));
        sdk.UserDataCallbacks.OnUserDataMergeFailed += (mergeData, mergeType) => heard.Add("merge failed " + (mergeData ?? "null") + " " + mergeType);
        sdk.UserDataCallbacks.OnPlayerDataNewUniqueItem += info => heard.Add("unique " + info.uniquePlayerItem.UniqueId + " " + info.tierId + " " + info.reason);
        sdk.UserDataCallbacks.OnMissionDataUpdated += (reason, update) => heard.Add("missions " + reason + " " + update.missionProgress.Single().Status + " " + update.containerProgress.Single().Status);

        // Ad type strings are trimmed and matched to known types, and an unmatched one such as
        // popup is reported as Unknown.
        sdk.AdvertisementCallbacks.fireAdAvailable(" RewardVideo ");
        sdk.AdvertisementCallbacks.fireAdNotAvailable("popup");
        sdk.AdvertisementCallbacks.fireAdFinished("{\"type\":\"interstitial\",\"reason\":\"dismiss\"}");
        // The age sent as the string 9 reaches the handler as 9, and no native messages remain
        // pending afterwards.
        sdk.AgeGateCallbacks.fireAgeGateStatus("{\"passed\":false,\"age\":\"9\",\"checkPrivacyPolicy\":true}");
        Assert.Equal(0, EvvanorNative.PendingMessages);
        // Declined privacy still lets init run, but leaves PrivacyPolicyAccepted false.
        sdk.PrivacyPolicyCallbacks.firePrivacyPolicyStatus("declined");
        Assert.True(EvvanorNative.Initialized);
        Assert.False(EvvanorNative.PrivacyPolicyAccepted);
        EvvanorNative.SetConfig("{\"coins\":5}");
        Assert.Equal(5, sdk.ConfigCallbacks.GetConfig<RemoteConfig>().coins);
        sdk.ConfigCallbacks.fireConfigError("{\"code\":500}");
        // The daily bonus message also adds a DailyBonusHelper to the SDK's object.
        sdk.DailyBonusCallbacks.fireDailyBonusAvailable("assetBundle");
        Assert.NotNull(Evvanor.MonoInstance.gameObject.GetComponent<ObviVo.Unity.Helpers.DailyBonus.DailyBonusHelper>());
        sdk.DeepLinkCallbacks.fireDeepLinkReceived("{\"url\":\"game://level\",\"payload\":{\"level\":3}}");
        sdk.DeepLinkCallbacks.fireRewardTokenReceived("{\"token\":\"t1\",\"reward\":[{\"id\":1,\"type\":\"currency\",\"amount\":20}],\"rewardType\":\"push\"}");
        sdk.GameDataCallbacks.fireEvvanorGameDataError("{}");
        // A merge failure with no mergeData gives the handler null for it.
        sdk.UserDataCallbacks.fireUserDataMergeFailed("{\"mergeType\":\"remote\"}");
        sdk.UserDataCallbacks.firePlayerDataNewUniqueItem("{\"uniqueItem\":{\"id\":11,\"uniqueId\":\"u-2\"},\"bundleId\":1,\"gachaId\":2,\"tierId\":3,\"reason\":\"gacha\"}");
        // Status names are matched case-sensitively: the mission's PENDING_COLLECTION parses,
        // while the container's lowercase completed becomes NULL.
        sdk.UserDataCallbacks.fireMissionDataUpdated("{\"reason\":\"sync\",\"containerProgress\":[{\"containerId\":\"c1\",\"status\":\"completed\"}],\"missionProgress\":[{\"missionId\":\"m1\",\"status\":\"PENDING_COLLECTION\"}]}");

        Assert.Equal(new[]
        {
            "available RewardVideo", "not available Unknown", "finished interstitial dismiss", "age gate False 9 True",
            "privacy False", "config error True", "daily bonus", "link game://level 3", "token t1 20 push",
            "game data error True", "merge failed null remote", "unique u-2 3 gacha", "missions sync PENDING_COLLECTION NULL",
        }, heard);
    }

    [Fact]
    public void BadPayloadsKeepOldDataOrReachHandlersAsNull()
    {
        // A truncated progress payload is dropped, and the IN_PROGRESS status loaded at start
        // stays.
        EvvanorNative.SetProgress("[{\"containerId\":\"c1\",\"status\":\"IN_PROGRESS\"}]", "[]");
        StartSdk();
        EvvanorNative.SetProgress("[{\"containerId\":", "[]");
        Assert.Equal(MissionDataHelper.Status.IN_PROGRESS, Evvanor.MissionData.GetContainerProgress("c1").Status);

        EvvanorUnityImplementationBase sdk = Evvanor.Instance;
        // Starts non-null so the assert proves the handler ran and received null for unparsable
        // JSON.
        EvvanorAdFinishedResponse finished = new EvvanorAdFinishedResponse();
        sdk.AdvertisementCallbacks.OnAdFinished += r => finished = r;
        sdk.AdvertisementCallbacks.fireAdFinished("not json");
        Assert.Null(finished);

        // Also set beforehand, so the null shows the handler ran with no merge type.
        string mergeType = "unset";
        sdk.UserDataCallbacks.OnUserDataMergeFailed += (data, type) => mergeType = type;
        sdk.UserDataCallbacks.fireUserDataMergeFailed("oops");
        Assert.Null(mergeType);

        sdk.UserDataCallbacks.OnUserDataMergeConflict += (local, remote) => { };
        // An empty merge conflict message throws NullReferenceException while a handler is
        // attached.
        Assert.Throws<NullReferenceException>(() => sdk.UserDataCallbacks.fireUserDataMergeConflict(""));
    }

    [Fact]
    public void ARewardedVideoIsRequestedAfterPrivacyPlayedAndFinishedThroughAdManager()
    {
        // Starting false, the flag turns true within a second once AdManager's single
        // null-placement request succeeds, and the banner shows.
        AdManager.rewardedAvailable = false;
        Make("AdManager").AddComponent<AdManager>();
        Assert.True(EngineHost.RunUntil(() => AdManager.rewardedAvailable, 1));
        Assert.Equal(new string[] { null }, EvvanorNative.RewardVideoRequests);
        Assert.True(EvvanorNative.BannerVisible);

        EvvanorAdFinishedResponse finished = null;
        Evvanor.Instance.AdvertisementCallbacks.OnAdFinished += r => finished = r;
        // Playing a named video that loads does not finish it within one frame.
        Evvanor.Instance.PlayRewardVideo("Rewarded_ShowCodeHint", null);
        EngineHost.Step();
        Assert.Null(finished);

        // With loads failing, playing with a null placement finishes within a frame as rewardVideo
        // with reason close. A second request follows, and one frame later rewardedAvailable is
        // false.
        EvvanorNative.AdLoadFails = true;
        Evvanor.Instance.PlayRewardVideo(null, null);
        EngineHost.Step();
        Assert.Equal("rewardVideo", finished.type);
        Assert.Equal("close", finished.reason);
        Assert.Equal(2, EvvanorNative.RewardVideoRequests.Count);
        EngineHost.Step();
        Assert.False(AdManager.rewardedAvailable);
    }
}
