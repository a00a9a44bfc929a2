/*
 * Holds a mission update with statuses as MissionDataHelper.Status values, as produced by
 * MissionDataUpdatedDataPre.Build.
 */
using System.Collections.Generic;
using ObviVo.Unity.Helpers.Mission;

namespace ObviVo.Unity.Base.SDK
{
    public class MissionDataUpdatedData
    {
        public  string reason;
        public  List<ContainerProgress> containerProgress = new List<ContainerProgress>();
        public  List<MissionProgress> missionProgress = new List<MissionProgress>();
    }
}
