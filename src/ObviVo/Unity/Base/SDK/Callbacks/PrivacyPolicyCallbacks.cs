using ObviVo.Unity.Helpers.Logging;

namespace ObviVo.Unity.Base.SDK.Callbacks
{
    public class PrivacyPolicyCallbacks
    {
        public delegate void PrivacyPolicyStatus(bool accepted);
        public event PrivacyPolicyStatus OnPrivacyPolicyStatus;

        /// <summary>
        /// The status arrives as "accepted" or "declined" (case and surrounding spaces are
        /// ignored; anything else counts as declined). As in AgeGateCallbacks, the SDK finishes
        /// its start with EvvanorInit before subscribers hear the status.
        /// </summary>
        public void firePrivacyPolicyStatus(string status)
        {
            EvvanorLogging.Log("firePrivacyPolicyStatus= " + status);
            bool accepted = status != null && status.ToLower().Trim().Equals("accepted");
            Evvanor.Instance.EvvanorInit(false, accepted, null);
            if (OnPrivacyPolicyStatus != null) { OnPrivacyPolicyStatus(accepted); }
        }
    }
}
