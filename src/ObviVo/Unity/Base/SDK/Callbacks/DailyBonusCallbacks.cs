/*
 * Relays daily bonus lifecycle signals to subscribers: open, available, not available, closed,
 * error and reward. Only the availability path changes shared state. It attaches a helper
 * component to the Evvanor MonoBehaviour, loads the bonus config into the static
 * DailyBonusHelper.DailyBonus and, for asset bundle bonuses, starts the asset download before
 * raising its event. Errors are parsed from JSON into EvvanorErrorMessage, while rewards pass
 * through as the raw string.
 */
using ObviVo.Unity.Json;
using ObviVo.Unity.Helpers.DailyBonus;
using ObviVo.Unity.Helpers.Logging;
using UnityEngine;

namespace ObviVo.Unity.Base.SDK.Callbacks
{
    public class DailyBonusCallbacks
    {
        public delegate void DailyBonusOpen();
        public event DailyBonusOpen OnDailyBonusOpen;

        public void fireDailyBonusOpen()
        {
            EvvanorLogging.Log("Web open");
            if (OnDailyBonusOpen != null) { OnDailyBonusOpen(); }
        }

        public delegate void DailyBonusAvailable();
        public event DailyBonusAvailable OnDailyBonusAvailable;

        public void fireDailyBonusAvailable(string type)
        {
            EvvanorLogging.Log("Daily bonus available: " + type);
            // Each call adds another DailyBonusHelper component to the same game object, and only
            // the newest one is kept in Evvanor.Instance.DailyBonusHelper.
            Evvanor.Instance.DailyBonusHelper = Evvanor.MonoInstance.gameObject.AddComponent<DailyBonusHelper>();
            // The config goes into a static field, set before the download coroutine starts.
            DailyBonusHelper.DailyBonus = Evvanor.Instance.GetDailyBonusConfig();
            // The check is exact and case-sensitive, so a null or any other type raises the event
            // without starting a download.
            if(type != null && type.Equals("assetBundle")) 
            {
                // StartCoroutine returns at the coroutine's first yield, so the event below does
                // not wait for the download to complete.
                Evvanor.MonoInstance.StartCoroutine(Evvanor.Instance.DailyBonusHelper.DownloadDailyBonusAssets());
            }
            if (OnDailyBonusAvailable != null) { OnDailyBonusAvailable(); }
        }

        public delegate void DailyBonusNotAvailable();
        public event DailyBonusNotAvailable OnDailyBonusNotAvailable;

        public void fireDailyBonusNotAvailable()
        {
            EvvanorLogging.Log("Daily bonus not available");
            if (OnDailyBonusNotAvailable != null) { OnDailyBonusNotAvailable(); }
        }

        public delegate void DailyBonusClosed();
        public event DailyBonusClosed OnDailyBonusClosed;

        public void fireDailyBonusClosed()
        {
            EvvanorLogging.Log("Web closed");
            if (OnDailyBonusClosed != null) { OnDailyBonusClosed(); }
        }

        public delegate void DailyBonusError(EvvanorErrorMessage errorMessage);
        public event DailyBonusError OnDailyBonusError;

        public void fireDailyBonusError(string error)
        {
            EvvanorLogging.Log("Web Error with reason = " + error);
            var errorObj = JsonHelper.getObjectFromJson<EvvanorErrorMessage>(error);
            if (OnDailyBonusError != null) { OnDailyBonusError(errorObj); }
        }

        public delegate void DailyBonusReward(string rewardList);
        public event DailyBonusReward OnDailyBonusReward;

        /// <summary>
        /// The reward string is not parsed; handlers get it exactly as received.
        /// </summary>
        public void fireDailyBonusReward(string receivedReward)
        {
            EvvanorLogging.Log("Received reward = " + receivedReward);
            if (OnDailyBonusReward != null) { OnDailyBonusReward(receivedReward); }
        }
    }
}
