/*
 * Carries one mission's progress as read from or sent to the SDK: its id, status, a progress map
 * and the lastCompleted value. Only Status has a setter, so callers can change it before passing
 * the object to the MissionDataHelper update or claim methods.
 */
using System.Collections.Generic;

namespace ObviVo.Unity.Helpers.Mission
{
    [System.Serializable]
    public class MissionProgress
    { 
        private string missionId;
        private MissionDataHelper.Status status;
        private Dictionary<string, object> progress;
        private long lastCompleted;

        public string MissionId { get { return missionId; } }
        public MissionDataHelper.Status Status { get { return status; } set { status = value; } }

        public Dictionary<string, object> Progress { get { return progress; } }
        public long LastCompleted { get { return lastCompleted; } }

        public MissionProgress(string missionId, MissionDataHelper.Status status, Dictionary<string, object> progress, long lastCompleted)
        {
            this.missionId = missionId;
            this.status = status;
            this.progress = progress;
            this.lastCompleted = lastCompleted;
        }
    }
}
