/*
 * Converts JSON strings into arguments for deep-link and reward-token events. Deep links are read
 * with JSONObject, which takes the url field as a string and hands over the payload field still as
 * a JSONObject. The three reward-token paths all parse into RewardResponse but pass different
 * subsets. A received token gives token, reward list and type, a claim gives reward list and type,
 * and a failed claim gives type and error.
 */
using ObviVo.Unity.Json;
using ObviVo.Unity.Helpers.Logging;

namespace ObviVo.Unity.Base.SDK.Callbacks
{
    public class DeepLinkCallbacks
    {
        public delegate void DeepLinkReceived(string url, JSONObject payload);
        public event DeepLinkReceived OnDeepLinkReceived;

        public void fireDeepLinkReceived(string deepLink)
        {
            EvvanorLogging.Log("DeepLinkReceived: " + deepLink);
            JSONObject deepLinkResponse = new JSONObject(deepLink);
            // Expects url as a top-level string field of the deep-link JSON.
            var url = deepLinkResponse.GetField("url").str;
            // The payload stays a JSONObject, so handlers read its fields themselves.
            var payload = deepLinkResponse.GetField("payload");
            if (OnDeepLinkReceived != null)
            {
                OnDeepLinkReceived(url, payload);
            }
        }

        public delegate void RewardTokenReceived(string token, System.Collections.Generic.List<RewardObject> reward, string rewardType);
        public event RewardTokenReceived OnRewardTokenReceived;

        public void fireRewardTokenReceived(string response)
        {
            
            EvvanorLogging.Log("Received reward = " + response);
            RewardResponse rewardResponse = JsonHelper.getObjectFromJson<RewardResponse>(response);
            if(OnRewardTokenReceived != null) {OnRewardTokenReceived(rewardResponse.token, rewardResponse.reward, rewardResponse.rewardType);}
        }

        public delegate void RewardTokenClaimed(System.Collections.Generic.List<RewardObject> reward, string rewardType);
        public event RewardTokenClaimed OnRewardTokenClaimed;

        public void fireRewardTokenClaimed(string response)
        {
            
            EvvanorLogging.Log("Claimed reward = " + response);
            RewardResponse rewardResponse = JsonHelper.getObjectFromJson<RewardResponse>(response);
            if(OnRewardTokenClaimed != null) {OnRewardTokenClaimed(rewardResponse.reward, rewardResponse.rewardType); }
        }


        public delegate void RewardTokenClaimFailed(string rewardType, EvvanorErrorMessage error);
        public event RewardTokenClaimFailed OnRewardTokenClaimFailed;

        public void fireRewardTokenClaimFailed(string response)
        {
            
            EvvanorLogging.Log("Claim failed for = " + response);
            RewardResponse rewardResponse = JsonHelper.getObjectFromJson<RewardResponse>(response);
            // Only rewardType and error reach handlers here; token and reward in the response are
            // ignored.
            if (OnRewardTokenClaimFailed != null) { OnRewardTokenClaimFailed(rewardResponse.rewardType, rewardResponse.error); }
        }
    }
}
