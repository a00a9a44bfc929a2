/*
 * Reports game data availability and errors. On availability, Evvanor.GameData gets first handling
 * when it is set, and only then are subscribers told. Error reasons are parsed from JSON into
 * EvvanorErrorMessage.
 */
using ObviVo.Unity.Json;
using ObviVo.Unity.Helpers.Logging;
using UnityEngine;

namespace ObviVo.Unity.Base.SDK.Callbacks
{
    public class GameDataCallbacks
    {
        public delegate void EvvanorGameDataAvailable();
        public event EvvanorGameDataAvailable OnEvvanorGameDataAvailable;

        public void fireEvvanorGameDataAvailable()
        {
            // Because this runs first, EvvanorGameDataHandler has already returned when
            // OnEvvanorGameDataAvailable handlers run. A null GameData just skips it.
            if (Evvanor.GameData != null)
            {
                Evvanor.GameData.EvvanorGameDataHandler();
            }
            EvvanorLogging.Log("Daltavik Game Data is available");
            if(OnEvvanorGameDataAvailable != null) 
            { 
                OnEvvanorGameDataAvailable(); 
            }
        }

        public delegate void EvvanorGameDataError(EvvanorErrorMessage errorMessage);
        public event EvvanorGameDataError OnEvvanorGameDataError;

        public void fireEvvanorGameDataError(string reason)
        {
            EvvanorLogging.Log("Evvanor Game Data error with reason = " + reason);
            var errorObj = JsonHelper.getObjectFromJson<EvvanorErrorMessage>(reason);
            if (OnEvvanorGameDataError != null) { OnEvvanorGameDataError(errorObj); }
        }
    }
}
