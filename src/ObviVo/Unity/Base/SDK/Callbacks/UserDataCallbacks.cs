using System;
using ObviVo.Unity.Base.SDK.Model;
using ObviVo.Unity.Helpers.Logging;
using ObviVo.Unity.Helpers.PlayerData;
using ObviVo.Unity.Json;

namespace ObviVo.Unity.Base.SDK.Callbacks
{
    /// <summary>
    /// Turns raw JSON strings from the backend into typed events. Each fire method logs first, then
    /// parses, refreshes cached data where needed, and raises its event only if a handler is
    /// attached.
    /// </summary>
    public class UserDataCallbacks
    {
        #region Merge: conflict
        public delegate void UserDataMergeConflict(MergeConflictData localDataMergeData, MergeConflictData remoteDataMergeData);

        /// <summary>
        /// This event is fired when any method that requires a server response returns and conflicts needs to be solved. The player will be given a choice for which data to keep.
        /// </summary>

        public event UserDataMergeConflict OnUserDataMergeConflict;

        public void fireUserDataMergeConflict(string data)
        {
            EvvanorLogging.Log("fireUserDataMergeConflict");

            // Deserialized without a null check. An empty or unparsable payload would make
            // conflict.localData fail when a handler is attached.
            MergeConflict conflict = JsonHelper.getObjectFromJson<MergeConflict>(data);

            if (OnUserDataMergeConflict != null)
            {
                OnUserDataMergeConflict(conflict.localData, conflict.remoteData);
            }
        }
        #endregion

        #region Merge: successful
        public delegate void UserDataMergeSuccessful();

        /// <summary>
        /// Event fired when the merge request in <see cref="handleUserDataMerge"/> has been successful.
        /// </summary>
        public event UserDataMergeSuccessful OnUserDataMergeSuccessful;

        public void fireUserDataMergeSuccessful()
        {
            EvvanorLogging.Log("fireUserDataMergeSuccessful");

            // The caches are refreshed before the event is raised, so handlers read the merged
            // data rather than the pre-merge copy. A null check skips a cache that was never
            // created.
            if (Evvanor.PlayerData != null)
            {
                Evvanor.PlayerData.UpdatePlayerData ();
            }

            if (Evvanor.MissionData != null)
            {
                Evvanor.MissionData.UpdateMissionData ();
            }

            if (OnUserDataMergeSuccessful != null)
            {
                OnUserDataMergeSuccessful();
            }
        }
        #endregion

        #region Merge: merge failed
        public delegate void UserDataMergeFailed (string mergeData, string mergeType);

        /// <summary>
        /// This event is fired whenever a server responds with an error when the game has attempted to send local data for a user.
        /// This event is usually fired when offline for an extended period of time results in the game performing an action that tamper with Evvanor client data.
        /// The OnUserDataMerge or HandleUserDataMerge event will not be invoked when this event is fired.
        /// mergeData is the UserData json object of the user that was last saved on the server.
        /// </summary>

        public event UserDataMergeFailed OnUserDataMergeFailed;

        public void fireUserDataMergeFailed(string data)
        {
            EvvanorLogging.Log("fireUserDataMergeFailed");

            JSONObject json = new JSONObject(data);

            // Both fields are optional. A missing key becomes null instead of throwing, so
            // handlers must accept a null mergeData or mergeType.
            String mergeSaveData = json.HasField("mergeData") ? json.GetField("mergeData").str : null;
            String mergeType = json.HasField("mergeType") ? json.GetField("mergeType").str : null;

            if (OnUserDataMergeFailed != null)
            {
                OnUserDataMergeFailed(mergeSaveData, mergeType);
            }
        }
        #endregion

        #region Merge: force merge
        public delegate void UserDataHandleMerge(string mergeType);

        /// <summary>
        /// Event fired when a server response indicates that there was a tamper. mergeType is the current state of the connected Evvanor userdata table. The method <see cref="Evvanor.UserData.handleUserDataMerge"/> must be called before any additional calls to Evvanor can be made.
        /// </summary>

        public event UserDataHandleMerge OnUserDataHandleMerge;

        /// <summary>
        /// mergeType arrives as a plain string and is forwarded unchanged, with no parsing.
        /// </summary>
        public void fireUserDataHandleMerge(string mergeType)
        {
            EvvanorLogging.Log("fireUserDataHandleMerge");

            if (OnUserDataHandleMerge != null)
            {
                OnUserDataHandleMerge(mergeType);
            }
        }
        #endregion

        #region Merge: error callbacks
        public delegate void UserDataSyncError();

        /// <summary>
        /// This event is fired if an exception has occured while trying to sync userdata with the server.
        /// </summary>
        public event UserDataSyncError OnUserDataSyncError;

        public void fireUserDataSyncError()
        {
            EvvanorLogging.Log("fireUserDataSyncError");

            if (OnUserDataSyncError != null)
            {
                OnUserDataSyncError();
            }
        }

        public delegate void UserDataLockError();

        /// <summary>
        /// This event is fired if the server has responded with an error indicating that the user data is currently locked.
        /// </summary>
        public event UserDataLockError OnUserDataLockError;

        public void fireUserDataLockError()
        {
            EvvanorLogging.Log("fireUserDataLockError");

            if (OnUserDataLockError != null)
            {
                OnUserDataLockError();
            }
        }

        public delegate void UserDataError(EvvanorErrorMessage errorMessage);

        /// <summary>
        /// This event is fired whenever an error occurs that is not handled by other callbacks. This event callback provides the parsed error message.
        /// </summary>
        public event UserDataError OnUserDataError;

        public void fireUserDataError(string sErrorMessage)
        {
            EvvanorLogging.Log("fireUserDataError with data: " + sErrorMessage);

            // The raw string is logged above before parsing, so the original text is kept even if
            // parsing yields an incomplete EvvanorErrorMessage.
            EvvanorErrorMessage errorMessage = JsonHelper.getObjectFromJson<EvvanorErrorMessage> (sErrorMessage);

            if (OnUserDataError != null)
            {
                OnUserDataError(errorMessage);
            }
        }

        #endregion
        #region Merge: user data is available
        public delegate void UserDataAvailable();

        /// <summary>
        /// Event fired after the SDK is finished with fetching and caching PlayerData and MissionData.
        /// </summary>
        public event UserDataAvailable OnUserDataAvailable;

        public void fireUserDataAvailable()
        {
            EvvanorLogging.Log("fireUserDataAvailable");

            // Unlike the merge-successful and update paths, there is no null check here. If
            // Evvanor.PlayerData or Evvanor.MissionData is not set yet, this throws before
            // OnUserDataAvailable is raised.
            Evvanor.PlayerData.UpdatePlayerData ();
            Evvanor.MissionData.UpdateMissionData ();

            if (OnUserDataAvailable != null)
            {
                OnUserDataAvailable();
            }
        }
        #endregion

        #region Merge: player data has been updated
        public delegate void PlayerDataUpdated(string reason, PlayerDataUpdatedData updatedData);

        /// <summary>
        /// Event fired whenever the PlayerData for the connected user has been updated. The savedPlayerData within PlayerData has already been updated for easy access.
        /// </summary>
        public event PlayerDataUpdated OnPlayerDataUpdated;

        public void firePlayerDataUpdated(string data)
        {
            EvvanorLogging.Log("Player Data has been updated with data: " +data);

            PlayerDataUpdatedDataPre updatedDataPre = JsonHelper.getObjectFromJson<PlayerDataUpdatedDataPre>(data);
            // The payload arrives in an intermediate shape and is converted by Build. The reason
            // passed as the first argument is read from that built object, so it always matches
            // updatedData.reason.
            PlayerDataUpdatedData updatedData = updatedDataPre.Build();

            // The cached PlayerData is refreshed before subscribers run. This is what lets the
            // event summary promise that savedPlayerData is already current.
            if (Evvanor.PlayerData != null)
            {
                Evvanor.PlayerData.PlayerDataUpdatedHandler ();
            }

            if (OnPlayerDataUpdated != null)
            {
                OnPlayerDataUpdated (updatedData.reason, updatedData);
            }
        }
        #endregion

        #region Merge: player got a uniquePlayerItem from a gachaBox
        public delegate void PlayerDataNewUniqueItem(PlayerDataNewUniqueItemInfo uniquePlayerItemInfo);

        /// <summary>
        /// Event fired whenever the player has received a new UniquePlayerItem from a gachabox. Either by calling PlayGachabox or TakeItemFromGachabox.
        /// </summary>
        public event PlayerDataNewUniqueItem OnPlayerDataNewUniqueItem;

        public void firePlayerDataNewUniqueItem(string uniquePlayerItemJSON)
        {
            EvvanorLogging.Log("New UniquePlayerItem with data: " + uniquePlayerItemJSON);

            JSONObject json = new JSONObject (uniquePlayerItemJSON);

            //Build a temporary class from JSON
            UniquePlayerItemData tempData = JsonHelper.getObjectFromJson<UniquePlayerItemData>(json.GetField("uniqueItem").Print());

            //Use tempClass to build a UniquePlayerItem
            UniquePlayerItem uniquePlayerItem = new UniquePlayerItem(tempData.id, tempData.name, tempData.type, tempData.amount, tempData.delta, tempData.imageUrl, tempData.reportingName, tempData.displayName, tempData.displayDescription, tempData.isGacha, tempData.content, tempData.properties, tempData.limit, tempData.isUnique, tempData.uniqueId, tempData.status, tempData.uniqueProperties );

            //Build a PlayerDataNewUniqueItemInfo object to return.
            PlayerDataNewUniqueItemInfo uniquePlayerItemInfo = new PlayerDataNewUniqueItemInfo();
            // The UniquePlayerItem is built field by field from the temporary data class. A field
            // added to UniquePlayerItemData has no effect unless it is also passed to this
            // constructor.
            uniquePlayerItemInfo.uniquePlayerItem = uniquePlayerItem;
            // The ids are read as 64-bit integers and cast to int. A value above int.MaxValue
            // would wrap around rather than fail. GetField returns null for a missing key, so
            // bundleId, gachaId, tierId and reason must all be present.
            uniquePlayerItemInfo.bundleId = (int)json.GetField("bundleId").i;
            uniquePlayerItemInfo.gachaId = (int)json.GetField("gachaId").i;
            uniquePlayerItemInfo.tierId = (int)json.GetField("tierId").i;
            // reason is read as a string field. It is null when the JSON holds a non-string value
            // there.
            uniquePlayerItemInfo.reason = json.GetField("reason").str;

            if (OnPlayerDataNewUniqueItem != null)
            {
                OnPlayerDataNewUniqueItem(uniquePlayerItemInfo);
            }
        }
        #endregion

        #region Merge: player received nothing from gacha
        public delegate void PlayerDataEmptyGacha();

        /// <summary>
        /// Event fired whenever the player recieved nothing from a gachabox. (Should ideally never happen)
        /// </summary>
        public event PlayerDataEmptyGacha OnPlayerDataEmptyGacha;

        /// <summary>
        /// This carries no payload. It only signals that the gacha returned nothing.
        /// </summary>
        public void firePlayerDataEmptyGacha()
        {
            EvvanorLogging.Log("Received nothing from gacha box!");

            if (OnPlayerDataEmptyGacha != null)
            {
                OnPlayerDataEmptyGacha();
            }
        }
        #endregion
        #region Game state
        public delegate void GameStateUpdated(string access);

        /// <summary>
        /// Event fired whenever the users game state has been updated
        /// </summary>
        public event GameStateUpdated OnGameStateUpdated;

        /// <summary>
        /// access is passed through unparsed; only its value is logged.
        /// </summary>
        public void fireGameStateUpdated(string access)
        {
            EvvanorLogging.Log("Game State Data updated, access = " + access);

            if (OnGameStateUpdated != null)
            {
                OnGameStateUpdated(access);
            }
        }
        #endregion

        #region Game state: other users
        public delegate void OtherUsersGameStateDataLoaded(OtherUsersGameStateData data);

        /// <summary>
        /// Event fired whenever the other users game state has been fetched
        /// </summary>
        public event OtherUsersGameStateDataLoaded OnOtherUsersGameStateDataLoaded;

        public void fireOtherUsersGameStateLoaded(string message)
        {
            EvvanorLogging.Log("Other users game state data loaded, message = " + message);

            // The payload is deserialized straight into OtherUsersGameStateData and handed over
            // without touching any cache.
            OtherUsersGameStateData data = JsonHelper.getObjectFromJson<OtherUsersGameStateData>(message);

            if (OnOtherUsersGameStateDataLoaded != null)
            {
                OnOtherUsersGameStateDataLoaded(data);
            }
        }
        #endregion

        #region Merge: mission data has been updated
        public delegate void MissionDataUpdated(string reason, MissionDataUpdatedData updatedData);

        /// <summary>
        /// Event fired whenever the MissionData for the connected user has been updated. The savedMissionData within MissionData has already been updated for easy access.
        /// </summary>
        public event MissionDataUpdated OnMissionDataUpdated;

        public void fireMissionDataUpdated(string data)
        {
            EvvanorLogging.Log("Mission Data has been updated with data: " +data);

            MissionDataUpdatedDataPre updatedDataPre = JsonHelper.getObjectFromJson<MissionDataUpdatedDataPre>(data);
            // As with player data, the intermediate object is built first. The mission cache is
            // then refreshed before the event, so savedMissionData is current inside handlers.
            MissionDataUpdatedData updatedData = updatedDataPre.Build();

            if (Evvanor.MissionData != null)
            {
                Evvanor.MissionData.UpdateMissionData ();
            }

            if (OnMissionDataUpdated != null)
            {
                OnMissionDataUpdated (updatedData.reason, updatedData);
            }
        }
        #endregion
    }
}
