namespace ObviVo.Unity.Helpers.Mission
{
    /// <summary>
    /// Status is the only settable member, so callers can change it before sending an update or a
    /// claim.
    /// </summary>
    [System.Serializable]
    public class ContainerProgress
    {
        private string containerId;
        private MissionDataHelper.Status status;
        private long lastCompleted;

        public string ContainerId { get { return containerId; } }
        public MissionDataHelper.Status Status { get { return status; } set { status = value; } }
        public long LastCompleted { get { return lastCompleted; } }

        public ContainerProgress(string containerId, MissionDataHelper.Status status, long lastCompleted)
        {
            this.containerId = containerId;
            this.status = status;
            this.lastCompleted = lastCompleted;
        }
    }
}
