using System.Collections.Generic;

namespace ObviVo.Unity.Base.SDK
{
    /// <summary>
    /// One entry of the missions configuration array. MissionsConfigurationHelper turns it into a
    /// Mission.
    /// </summary>
    public class EvvanorMission
    {
        public string missionId;
        public string containerId;
        public List<string> missionPrerequisites;
        public List<string> missionUnlocks;
        public Dictionary<string, object> gamePrerequisites;
        public Dictionary<string, object> gameUnlocks;
        public List<EvvanorMissionActivationCost> activationCost;
        public List<EvvanorObjective> objectives;
        public List<EvvanorMissionRewards> rewards;
        public Dictionary<string, object> properties;
    }

    public class EvvanorMissionActivationCost
    {
        public int id;
        public string type;
        public int amount;
    }

    public class EvvanorObjective
    {
        public string type;
        public Dictionary<string, object> data;
    }

    public class EvvanorMissionRewards
    {
        public int id;
        public string type;
        public int amount;
    }

    /// <summary>
    /// One entry of the containers configuration array. MissionsConfigurationHelper turns it into
    /// a MissionContainer.
    /// </summary>
    public class EvvanorMissionContainer
    {
        public string containerId;
        public List<string> containerPrerequisites;
        public List<string> containerUnlocks;
        public List<EvvanorMissionContainerRewards> rewards;
        public Dictionary<string, object> properties;
    }

    public class EvvanorMissionContainerRewards
    {
        public int id;
        public string type;
        public int amount;
    }

    /// <summary>
    /// Container progress as sent and received; status is the name of a MissionDataHelper.Status.
    /// </summary>
    public class ContainerProgressData
    {
        public string containerId;
        public string status;
        public long lastCompleted;
    }

    /// <summary>
    /// Mission progress as sent and received; status is the name of a MissionDataHelper.Status.
    /// </summary>
    public class MissionProgressData
    {
        public string missionId;
        public string status;
        public Dictionary<string, object> progress;
        public long lastCompleted;
    }
}
