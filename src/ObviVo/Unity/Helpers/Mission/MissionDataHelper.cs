/*
 * Caches the user's container and mission progress and sends changes back through
 * Evvanor.Instance. AddDataToHelper fetches JSON strings from an implementation instance, parses
 * them, and rebuilds the two private lists, mapping each status string onto the Status enum; the
 * getters then read those lists. The update and claim methods go the other way: they copy each
 * progress object into a ContainerProgressData or MissionProgressData record, turn the status back
 * into its enum name, serialize the list to JSON and pass it on. None of them changes the cached
 * lists, so only UpdateMissionData reloads them.
 */
using System;
using System.Collections.Generic;
using ObviVo.Unity.Base.Implementations;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Helpers.Logging;
using ObviVo.Unity.Json;

namespace ObviVo.Unity.Helpers.Mission
{
    public class MissionDataHelper
    {

        /// <summary>
        /// Only AddDataToHelper fills these lists. Both stay empty after the parameterless
        /// constructor until UpdateMissionData runs.
        /// </summary>
        private List<ContainerProgress> containerProgressList = new List<ContainerProgress>();
        private List<MissionProgress> missionProgressList = new List<MissionProgress>();

        /// <summary>
        /// NULL has two jobs: as a filter argument it means no filter, and AddDataToHelper assigns
        /// it to any status string it does not recognise. The other names match the strings parsed
        /// there and are what ToString sends back, so a status survives a round trip:
        /// "PENDING_COLLECTION" comes in, Status.PENDING_COLLECTION is cached, and
        /// "PENDING_COLLECTION" goes out.
        /// </summary>
        public enum Status
        {
            NULL,
            INACTIVE,
            PENDING_ACTIVATION,
            IN_PROGRESS,
            PENDING_COLLECTION,
            COMPLETED,
        }

        #region Constructors

        /// <summary>
        /// Leaves both lists empty, so call UpdateMissionData before reading.
        /// </summary>
        public MissionDataHelper() {}

        /// <summary>
        /// Loads progress at once from the given instance rather than from Evvanor.Instance.
        /// </summary>
        public MissionDataHelper(EvvanorUnityImplementationBase Instance)
        {
            AddDataToHelper(Instance);
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// With the default NULL it returns the cached list itself, not a copy; any other status
        /// gives a new filtered list. An entry cached with an unknown status can therefore be
        /// reached only through the unfiltered call.
        /// </summary>
        public List<ContainerProgress> GetUserAllContainerProgress(Status containerStatus = Status.NULL)
        {
            if (containerStatus == Status.NULL)
            {
                return containerProgressList;
            } else
            {
                return containerProgressList.FindAll(x => x.Status == containerStatus);
            }
        }

        /// <summary>
        /// Returns the first entry with that container id, or default if none is cached.
        /// GetMissionProgress does the same for missions.
        /// </summary>
        public ContainerProgress GetContainerProgress(string containerId)
        {
            return containerProgressList.Find(x => x.ContainerId == containerId);
        }

        /// <summary>
        /// Same filtering rule as GetUserAllContainerProgress, applied to missions.
        /// </summary>
        public List<MissionProgress> GetUserAllMissionProgress(Status missionStatus = Status.NULL)
        {
            if (missionStatus == Status.NULL)
            {
                return missionProgressList;
            }
            else
            {
                return missionProgressList.FindAll(x => x.Status == missionStatus);
            }
        }

        public MissionProgress GetMissionProgress(string missionId)
        {
            return missionProgressList.Find(x => x.MissionId == missionId);
        }

        #region Update User Container and Mission Progress

        #region Update User Container and Mission
        /// <summary>
        /// Sends both lists in one call. Both must be non-null, since foreach over null throws.
        /// Each object is copied field by field, with its status as the enum name, and only the
        /// copies are serialized.
        /// </summary>
        public void UpdateContainerAndMissionProgress(List<ContainerProgress> containerProgressData, List<MissionProgress> missionProgressData, string reason, string reasonDetails = null, string location = null, string transactionId = null)
        {
            List<ContainerProgressData> containerProgressDataList = new List<ContainerProgressData>();
            foreach (ContainerProgress cp in containerProgressData)
            {
                ContainerProgressData progressData = new ContainerProgressData();
                progressData.containerId = cp.ContainerId;
                progressData.status = cp.Status.ToString();
                progressData.lastCompleted = cp.LastCompleted;
                containerProgressDataList.Add(progressData);
            }
            String containerProgressStr = JsonHelper.getJSONFromObject(containerProgressDataList);
            List<MissionProgressData> missionProgressDataList = new List<MissionProgressData>();
            foreach (MissionProgress mp in missionProgressData)
            {
                MissionProgressData progressData = new MissionProgressData();
                progressData.missionId = mp.MissionId;
                progressData.status = mp.Status.ToString();
                progressData.progress = mp.Progress;
                progressData.lastCompleted = mp.LastCompleted;
                missionProgressDataList.Add(progressData);
            }
            String missionProgressStr = JsonHelper.getJSONFromObject(missionProgressDataList);
            Evvanor.Instance.UpdateContainerAndMissionProgress(containerProgressStr, missionProgressStr, reason, reasonDetails, location, transactionId);
        }

        /// <summary>
        /// Wraps the single object in a one-element list and forwards it to the list overload, so
        /// the SDK always receives a serialized list, here with one entry.
        /// </summary>
        public void UpdateContainerProgress(ContainerProgress containerProgressData, string reason, string reasonDetails = null, string location = null, string transactionId = null)
        {
            // This local list shadows the field of the same name, so the cached progress is not
            // changed.
            List<ContainerProgress> containerProgressList = new List<ContainerProgress>();
            containerProgressList.Add(containerProgressData);
            UpdateContainerProgress(containerProgressList, reason, reasonDetails, location, transactionId);
        }

        /// <summary>
        /// Uses the same conversion as the container half of UpdateContainerAndMissionProgress,
        /// then passes the result to Evvanor.Instance.UpdateContainerProgress.
        /// </summary>
        public void UpdateContainerProgress(List<ContainerProgress> containerProgressData, string reason, string reasonDetails = null, string location = null, string transactionId = null)
        {
            List<ContainerProgressData> containerProgressDataList = new List<ContainerProgressData>();
            foreach (ContainerProgress cp in containerProgressData)
            {
                ContainerProgressData progressData = new ContainerProgressData();
                progressData.containerId = cp.ContainerId;
                // Status.NULL would be sent as the text "NULL".
                progressData.status = cp.Status.ToString();
                progressData.lastCompleted = cp.LastCompleted;
                containerProgressDataList.Add(progressData);
            }
            String containerProgressStr = JsonHelper.getJSONFromObject(containerProgressDataList);
            Evvanor.Instance.UpdateContainerProgress(containerProgressStr, reason, reasonDetails, location, transactionId);
        }

        /// <summary>
        /// Single-object form of the list overload below; the local list again shadows the field.
        /// </summary>
        public void UpdateMissionProgress(MissionProgress missionProgressData, string reason, string reasonDetails = null, string location = null, string transactionId = null)
        {
            List<MissionProgress> missionProgressList = new List<MissionProgress>();
            missionProgressList.Add(missionProgressData);
            UpdateMissionProgress(missionProgressList, reason, reasonDetails, location, transactionId);
        }

        /// <summary>
        /// Copies the id, the status name, the progress map and lastCompleted. The map goes into
        /// the record as the same reference.
        /// </summary>
        public void UpdateMissionProgress(List<MissionProgress> missionProgressData, string reason, string reasonDetails = null, string location = null, string transactionId = null)
        {
            List<MissionProgressData> missionProgressDataList = new List<MissionProgressData>();
            foreach (MissionProgress mp in missionProgressData)
            {
                MissionProgressData progressData = new MissionProgressData();
                progressData.missionId = mp.MissionId;
                progressData.status = mp.Status.ToString();
                progressData.progress = mp.Progress;
                progressData.lastCompleted = mp.LastCompleted;
                missionProgressDataList.Add(progressData);
            }
            String missionProgressStr = JsonHelper.getJSONFromObject(missionProgressDataList);
            Evvanor.Instance.UpdateMissionProgress(missionProgressStr, reason, reasonDetails, location, transactionId);
        }
        #endregion

        /// <summary>
        /// One-element wrapper around the list overload.
        /// </summary>
        public void ClaimContainersReward(ContainerProgress containerProgressData, string reason, string reasonDetails = null, string location = null, string transactionId = null)
        {
            List<ContainerProgress> containerProgressList = new List<ContainerProgress>();
            containerProgressList.Add(containerProgressData);
            ClaimContainersReward(containerProgressList, reason, reasonDetails, location, transactionId);
        }

        /// <summary>
        /// Builds the same container records as UpdateContainerProgress but hands them to
        /// ClaimContainersReward. Statuses are sent as they stand on the objects passed in, not
        /// read from the cache.
        /// </summary>
        public void ClaimContainersReward(List<ContainerProgress> containerProgressData, string reason, string reasonDetails = null, string location = null, string transactionId = null)
        {
            List<ContainerProgressData> containerProgressDataList = new List<ContainerProgressData>();
            foreach (ContainerProgress cp in containerProgressData)
            {
                ContainerProgressData progressData = new ContainerProgressData();
                progressData.containerId = cp.ContainerId;
                progressData.status = cp.Status.ToString();
                progressData.lastCompleted = cp.LastCompleted;
                containerProgressDataList.Add(progressData);
            }
            String containerProgressStr = JsonHelper.getJSONFromObject(containerProgressDataList);
            Evvanor.Instance.ClaimContainersReward(containerProgressStr, reason, reasonDetails, location, transactionId);
        }

        public void ClaimMissionsReward(MissionProgress missionProgressData, string reason, string reasonDetails = null, string location = null, string transactionId = null)
        {
            List<MissionProgress> missionProgressList = new List<MissionProgress>();
            missionProgressList.Add(missionProgressData);
            ClaimMissionsReward(missionProgressList, reason, reasonDetails, location, transactionId);
        }

        /// <summary>
        /// Mission counterpart of ClaimContainersReward, sending the same records that
        /// UpdateMissionProgress builds.
        /// </summary>
        public void ClaimMissionsReward(List<MissionProgress> missionProgressData, string reason, string reasonDetails = null, string location = null, string transactionId = null)
        {
            List<MissionProgressData> missionProgressDataList = new List<MissionProgressData>();
            foreach (MissionProgress mp in missionProgressData)
            {
                MissionProgressData progressData = new MissionProgressData();
                progressData.missionId = mp.MissionId;
                progressData.status = mp.Status.ToString();
                progressData.progress = mp.Progress;
                progressData.lastCompleted = mp.LastCompleted;
                missionProgressDataList.Add(progressData);
            }
            String missionProgressStr = JsonHelper.getJSONFromObject(missionProgressDataList);
            Evvanor.Instance.ClaimMissionsReward(missionProgressStr, reason, reasonDetails, location, transactionId);
        }

        #endregion

        #endregion

        /// <summary>
        /// Reloads both lists from Evvanor.Instance; nothing else refreshes the cache after updates
        /// or claims.
        /// </summary>
        public void UpdateMissionData()
        {
            AddDataToHelper(Evvanor.Instance);
        }

        #region Private Functions

        /// <summary>
        /// The two halves are independent. A null string or a null parse result leaves that list as
        /// it was, while a parsed list, even an empty one, replaces it completely. Duplicate ids in
        /// the data are kept as separate entries, and the Find lookups return the first of them.
        /// </summary>
        private void AddDataToHelper(EvvanorUnityImplementationBase Instance)
        {
            var containerProgressStr = Instance.GetUserAllContainerProgressFromSdk();
            if (containerProgressStr != null)
            {
                List<ContainerProgressData> containerProgressDataList = JsonHelper.getObjectFromJson<List<ContainerProgressData>>(containerProgressStr);
                if (containerProgressDataList != null)
                {
                    containerProgressList.Clear();
                    foreach (ContainerProgressData cp in containerProgressDataList)
                    {
                        // Starts as NULL so an unknown or missing status string stays NULL; a
                        // switch on a null string matches no case.
                        Status containerStatus = Status.NULL;
                        switch (cp.status)
                        {
                            case "INACTIVE":
                                containerStatus = Status.INACTIVE;
                                break;
                            case "PENDING_ACTIVATION":
                                containerStatus = Status.PENDING_ACTIVATION;
                                break;
                            case "IN_PROGRESS":
                                containerStatus = Status.IN_PROGRESS;
                                break;
                            case "PENDING_COLLECTION":
                                containerStatus = Status.PENDING_COLLECTION;
                                break;
                            case "COMPLETED":
                                containerStatus = Status.COMPLETED;
                                break;
                        }
                        // lastCompleted is copied unchanged, and the entry order follows the
                        // parsed data.
                        containerProgressList.Add(new ContainerProgress(cp.containerId, containerStatus, cp.lastCompleted));
                    }
                    EvvanorLogging.Log("User Container Progress updated");
                }
            }

            var missionProgressStr = Instance.GetUserAllMissionProgressFromSdk();
            if (missionProgressStr != null)
            {
                List<MissionProgressData> missionProgressDataList = JsonHelper.getObjectFromJson<List<MissionProgressData>>(missionProgressStr);
                if (missionProgressDataList != null)
                {
                    // The list is cleared only after a non-null parse, so a failed fetch keeps the
                    // previous missions.
                    missionProgressList.Clear();
                    foreach (MissionProgressData mp in missionProgressDataList)
                    {
                        // Same mapping as for containers: "COMPLETED" gives Status.COMPLETED, and
                        // anything else leaves NULL.
                        Status missionStatus = Status.NULL;
                        switch (mp.status)
                        {
                            case "INACTIVE":
                                missionStatus = Status.INACTIVE;
                                break;
                            case "PENDING_ACTIVATION":
                                missionStatus = Status.PENDING_ACTIVATION;
                                break;
                            case "IN_PROGRESS":
                                missionStatus = Status.IN_PROGRESS;
                                break;
                            case "PENDING_COLLECTION":
                                missionStatus = Status.PENDING_COLLECTION;
                                break;
                            case "COMPLETED":
                                missionStatus = Status.COMPLETED;
                                break;
                        }
                        // The progress map from the parsed record is stored as is in the
                        // MissionProgress.
                        missionProgressList.Add(new MissionProgress(mp.missionId, missionStatus, mp.progress, mp.lastCompleted));
                    }
                    EvvanorLogging.Log("User Mission Progress updated");
                }
            }
        }

        #endregion
    }
}
