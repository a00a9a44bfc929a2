using System.Collections;
using ObviVo.Unity.Helpers.Logging;
using UnityEngine;

namespace ObviVo.Unity.Helpers.DailyBonus
{
    /// <summary>
    /// Daily bonus configuration as the SDK returns it. No field of it is read yet.
    /// </summary>
    public class DailyBonusConfig
    {
    }

    /// <summary>
    /// Added to the SDK's object by DailyBonusCallbacks when a daily bonus is available. The
    /// configuration is shared by all instances.
    /// </summary>
    public class DailyBonusHelper : MonoBehaviour
    {
        public static DailyBonusConfig DailyBonus;

        private bool assetsDone;

        /// <summary>
        /// Asks the SDK for the daily bonus asset bundles and runs until the SDK reports them
        /// available or not available.
        /// </summary>
        public IEnumerator DownloadDailyBonusAssets()
        {
            assetsDone = false;
            Evvanor.Instance.AssetBundlesCallbacks.OnAssetBundlesAvailable += OnAssetsDone;
            Evvanor.Instance.AssetBundlesCallbacks.OnAssetBundlesNotAvailable += OnAssetsDone;
            Evvanor.Instance.RequestDailyBonusAssets();
            while (!assetsDone)
            {
                yield return null;
            }
            Evvanor.Instance.AssetBundlesCallbacks.OnAssetBundlesAvailable -= OnAssetsDone;
            Evvanor.Instance.AssetBundlesCallbacks.OnAssetBundlesNotAvailable -= OnAssetsDone;
            EvvanorLogging.Log("Daily bonus assets done");
        }

        private void OnAssetsDone()
        {
            assetsDone = true;
        }
    }
}
