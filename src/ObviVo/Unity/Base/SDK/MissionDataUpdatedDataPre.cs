/*
 * Holds a mission update with statuses still as strings and converts it with Build into
 * MissionDataUpdatedData. Build copies reason, then walks the container and mission lists in
 * order. It turns each status string into a MissionDataHelper.Status through one of two identical
 * switches and constructs the matching progress object. The switches compare exactly, so any
 * status they don't list stays Status.NULL.
 */
using System.Collections.Generic;
using ObviVo.Unity.Helpers.Mission;

namespace ObviVo.Unity.Base.SDK
{
    public class MissionDataUpdatedDataPre
    {
        public string reason;
        public List<ContainerProgressData> containerProgress = new List<ContainerProgressData>();
        public List<MissionProgressData> missionProgress = new List<MissionProgressData>();

        /// <summary>
        /// Each call returns a new object and leaves this object's lists unchanged.
        /// </summary>
        public MissionDataUpdatedData Build()
        {
            MissionDataUpdatedData missionDataUpdatedData = new MissionDataUpdatedData();
            missionDataUpdatedData.reason = reason;
            foreach (ContainerProgressData containerProgressData in containerProgress)
            {
                // A switch on a null string matches no case, so a missing status also ends as
                // NULL, and so does lowercase "completed".
                MissionDataHelper.Status status = MissionDataHelper.Status.NULL;
                switch (containerProgressData.status)
                {
                    case "INACTIVE":
                        status = MissionDataHelper.Status.INACTIVE;
                        break;
                    case "PENDING_ACTIVATION":
                        status = MissionDataHelper.Status.PENDING_ACTIVATION;
                        break;
                    case "IN_PROGRESS":
                        status = MissionDataHelper.Status.IN_PROGRESS;
                        break;
                    case "PENDING_COLLECTION":
                        status = MissionDataHelper.Status.PENDING_COLLECTION;
                        break;
                    case "COMPLETED":
                        status = MissionDataHelper.Status.COMPLETED;
                        break;
                }
                // Container entries carry id, status and last completion only; they have no
                // progress value.
                missionDataUpdatedData.containerProgress.Add(new ContainerProgress(containerProgressData.containerId, status, containerProgressData.lastCompleted));
            }
            foreach (MissionProgressData missionProgressData in missionProgress)
            {
                // This switch repeats the container mapping, so adding a status means editing
                // both.
                MissionDataHelper.Status status = MissionDataHelper.Status.NULL;
                switch (missionProgressData.status)
                {
                    case "INACTIVE":
                        status = MissionDataHelper.Status.INACTIVE;
                        break;
                    case "PENDING_ACTIVATION":
                        status = MissionDataHelper.Status.PENDING_ACTIVATION;
                        break;
                    case "IN_PROGRESS":
                        status = MissionDataHelper.Status.IN_PROGRESS;
                        break;
                    case "PENDING_COLLECTION":
                        status = MissionDataHelper.Status.PENDING_COLLECTION;
                        break;
                    case "COMPLETED":
                        status = MissionDataHelper.Status.COMPLETED;
                        break;
                }
                // Mission entries also carry progress, placed third in the constructor arguments.
                missionDataUpdatedData.missionProgress.Add(new MissionProgress(missionProgressData.missionId, status, missionProgressData.progress, missionProgressData.lastCompleted));
            }
            return missionDataUpdatedData;
        }
    }
}
