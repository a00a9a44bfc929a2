/*
 * Provides two parameterless notifications about asset bundle availability, each raised only when
 * a handler is attached.
 */
using ObviVo.Unity.Helpers.Logging;
using UnityEngine;

namespace ObviVo.Unity.Base.SDK.Callbacks
{
    public class AssetBundlesCallbacks
    {
        public delegate void AssetBundlesAvailable();
        public event AssetBundlesAvailable OnAssetBundlesAvailable;

        public void fireAssetBundlesAvailable()
        {
            EvvanorLogging.Log("fireAssetBundlesAvailable");
            if (OnAssetBundlesAvailable != null) { OnAssetBundlesAvailable(); }
        }

        public delegate void AssetBundlesNotAvailable();
        public event AssetBundlesNotAvailable OnAssetBundlesNotAvailable;

        /// <summary>
        /// Logs even when no handler is attached, so the log records every call whether or not
        /// anyone listens.
        /// </summary>
        public void fireAssetBundlesNotAvailable()
        {
            EvvanorLogging.Log("fireAssetBundlesNotAvailable");
            if (OnAssetBundlesNotAvailable != null) { OnAssetBundlesNotAvailable(); }
        }
    }
}
