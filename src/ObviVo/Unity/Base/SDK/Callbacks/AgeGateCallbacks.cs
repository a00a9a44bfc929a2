/*
 * Parses an age-gate result from JSON and, when the gate is passed, continues startup before
 * telling subscribers. Startup goes on either with a privacy policy check, through the Unity
 * prefab or the native path, or with direct initialization when no check is required.
 */
using ObviVo.Unity.Json;
using ObviVo.Unity.Helpers.Logging;

namespace ObviVo.Unity.Base.SDK.Callbacks
{
    public class AgeGateCallbacks
    {
        public delegate void AgeGateStatus(bool passed, string age, bool checkPrivacyPolicy);
        public event AgeGateStatus OnAgeGateStatus;

        /// <summary>
        /// On a pass, the privacy policy check or EvvanorInit starts before subscribers hear the
        /// result. On a fail only the event fires.
        /// </summary>
        public void fireAgeGateStatus(string status)
        {
            EvvanorLogging.Log("fireAgeGateStatus= " + status);
            AgeGateResponse ageGateResponse = JsonHelper.getObjectFromJson<AgeGateResponse>(status);
            if (ageGateResponse.passed)
            {
                if(ageGateResponse.checkPrivacyPolicy)
                {
                    // The static UsePrivacyPolicyUnityPrefab flag picks between the two privacy
                    // policy paths.
                    if (Evvanor.UsePrivacyPolicyUnityPrefab)
                    {
                        Evvanor.Instance.CheckPrivacyPolicyUnity();
                    }
                    else
                    {
                        Evvanor.Instance.CheckPrivacyPolicy();
                    }
                }
                else
                {
                    // With no privacy check pending, initialization starts here directly.
                    Evvanor.Instance.EvvanorInit(false, true, null);
                }
            }
            if (OnAgeGateStatus != null) { OnAgeGateStatus(ageGateResponse.passed, ageGateResponse.age, ageGateResponse.checkPrivacyPolicy); }
        }
    }
}
