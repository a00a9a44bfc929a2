/*
 * Caches the mission container and mission configuration and answers lookups over it.
 * AddDataToHelper pulls two JSON strings from an implementation instance, parses them into
 * EvvanorMissionContainer and EvvanorMission records, and rebuilds the MissionContainer and
 * Mission lists from them; the getters only read those lists. The Instance constructor loads at
 * once and the parameterless one starts empty. UpdateMissionConfigurationData and
 * MissionsConfigurationUpdatedHandler reload from Evvanor.Instance.
 */
using System;
using System.Collections.Generic;
using ObviVo.Unity.Base.Implementations;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Helpers.Logging;
using ObviVo.Unity.Json;

namespace ObviVo.Unity.Helpers.Mission
{
    public class MissionsConfigurationHelper
    {
        /// <summary>
        /// Only AddDataToHelper replaces the contents of both lists. The unfiltered getters hand
        /// them out directly, so callers share them.
        /// </summary>
        private List<MissionContainer> MissionContainers = new List<MissionContainer>();
        private List<Mission> Missions = new List<Mission>();

        #region Constructors

        public MissionsConfigurationHelper() {}

        public MissionsConfigurationHelper(EvvanorUnityImplementationBase Instance)
        {
            AddDataToHelper(Instance);
        }

        #endregion
        #region Get mission and container functions

        public List<MissionContainer> GetContainersConfiguration()
        {
            return MissionContainers;
        }

        /// <summary>
        /// Returns the first container with a matching id, or default if none.
        /// GetMissionConfiguration works the same way for missions.
        /// </summary>
        public MissionContainer GetMissionContainer(string containerId)
        {
            return MissionContainers.Find(x => x.ContainerId == containerId);
        }

        // could be a list of all missions, or a list of missions related to a specific container
        public List<Mission> GetMissionsConfiguration(string containerId = null)
        {
            // A null id returns the cached list itself. Any other id returns a new list, which is
            // empty when no mission has that container id.
            if (containerId == null)
            {
                return Missions;
            }
            else
            {
                return Missions.FindAll(x => x.ContainerId == containerId);
            }
        }

        // pass a list of mission ids and find all missions with that in their prerequisites list
        public List<Mission> GetMissionsConfigurationWithPrerequisites(List<string> missionPrerequisites)
        {
            // Null or empty input gives a new empty list without scanning.
            if (missionPrerequisites == null || missionPrerequisites.Count == 0)
            {
                return new List<Mission>();
            }
            else
            {
                List<Mission> returnMissions = new List<Mission>();
                // A mission is added once per matching id, so duplicates are possible: a mission
                // with prerequisites {"m1","m2"} searched with ["m1","m2"] appears twice. Results
                // follow the order of Missions, then of the input list.
                foreach (Mission mission in Missions)
                {
                    foreach (string missionItem in missionPrerequisites)
                    {
                        if (mission.MissionPrerequisites.Contains(missionItem))
                        {
                            returnMissions.Add(mission);
                        }
                    }
                }
                return returnMissions;
            }
        }

        // pass a list of mission ids and find all missions with that in their unlocks list
        public List<Mission> GetMissionsConfigurationWithUnlocks(List<string> missionUnlocks)
        {
            // Same shape as the prerequisites search, but over MissionUnlocks, again adding one
            // entry per matching id.
            if (missionUnlocks == null || missionUnlocks.Count == 0)
            {
                return new List<Mission>();
            }
            else
            {
                List<Mission> returnMissions = new List<Mission>();
                foreach (Mission mission in Missions)
                {
                    foreach (string missionItem in missionUnlocks)
                    {
                        if (mission.MissionUnlocks.Contains(missionItem))
                        {
                            returnMissions.Add(mission);
                        }
                    }
                }
                return returnMissions;
            }
        }

        public Mission GetMissionConfiguration(string missionId)
        {
            return Missions.Find(x => x.MissionId == missionId);
        }

        #endregion

        /// <summary>
        /// Forwards to UpdateMissionConfigurationData, so both reload from Evvanor.Instance, not
        /// from an instance given earlier.
        /// </summary>
        public void MissionsConfigurationUpdatedHandler()
        {
            UpdateMissionConfigurationData();
        }

        public void UpdateMissionConfigurationData()
        {
            AddDataToHelper(Evvanor.Instance);
        }

        #region Private Functions
         
        /// <summary>
        /// The two halves are independent. A null string skips a half silently, a null parse result
        /// logs and keeps the old list, and only a parsed list, even an empty one, clears and
        /// rebuilds it.
        /// </summary>
        private void AddDataToHelper(EvvanorUnityImplementationBase Instance)
        {
            // create the MissionContainers from the containers configuration
            var containersStr = Instance.GetContainersConfigurationFromSdk();
            if (containersStr != null)
            {
                List<EvvanorMissionContainer> containers = JsonHelper.getObjectFromJson<List<EvvanorMissionContainer>>(containersStr);
                if (containers != null)
                {
                    MissionContainers.Clear();
                    foreach (EvvanorMissionContainer missionContainer in containers)
                    {
                        // Each record's fields go straight into the MissionContainer constructor
                        // in order, with no checking here.
                        MissionContainers.Add(new MissionContainer(missionContainer.containerId, missionContainer.containerPrerequisites, missionContainer.containerUnlocks, missionContainer.rewards, missionContainer.properties));
                    }
                    EvvanorLogging.Log("Mission Container Configuration updated");
                }
                else
                {
                    EvvanorLogging.Log("Mission Container Configuration not created, Instance.GetEvvanorGameDataFromsdk() did not return any data.");
                }
            }

            // create the Missions from the missions configuration
            var missionsStr = Instance.GetMissionsConfigurationFromSdk();
            if (missionsStr != null)
            {
                List<EvvanorMission> missionsList = JsonHelper.getObjectFromJson<List<EvvanorMission>>(missionsStr);
                if (missionsList != null)
                {
                    // Cleared only after a non-null parse, so the old missions stay if the new
                    // data is missing.
                    Missions.Clear();
                    foreach (EvvanorMission evvanorMission in missionsList)
                    {
                        Missions.Add(new Mission(evvanorMission.missionId, evvanorMission.containerId, evvanorMission.missionPrerequisites, evvanorMission.missionUnlocks, evvanorMission.gamePrerequisites, evvanorMission.gameUnlocks, evvanorMission.activationCost, evvanorMission.objectives, evvanorMission.rewards, evvanorMission.properties));
                    }
                    EvvanorLogging.Log("Mission Configuration updated");
                }
                else
                {
                    EvvanorLogging.Log("Mission Configuration not created, Instance.GetEvvanorGameDataFromsdk() did not return any data.");
                }
            }
        }

        #endregion
    }
}
