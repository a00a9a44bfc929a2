/*
 * Defines JSON models for reward tokens and for advertisement and push-notification reward events.
 * RewardResponse serves the received, claimed and claim-failed callbacks, and each callback reads
 * only some of its fields.
 */
using System.Collections.Generic;

namespace ObviVo.Unity.Base.SDK
{
    public class RewardResponse
    {
        public string token;
        public List<RewardObject> reward;
        public string rewardType;
        public EvvanorErrorMessage error;
    }

    public class RewardObject
    {
        public int id;
        public string externalId;
        public string type;
        public int amount;
    }

    public class AdvertisementRewardResponse : EvvanorResponse
    {
        public AdvertisementRewardEventData data;
    }

    public class AdvertisementRewardEventData
    {
        public AdvertisementRewardData eventData;
    }

    public class AdvertisementRewardData
    {
        public string currencyName;
        public string currencyId;
        public int reward;
    }

    public class PushNotificationRewardResponse : EvvanorResponse
    {
        public PushRewardEventData data;
    }

    public class PushRewardEventData
    {
        public NotificationRewardData eventData;
    }

    public class NotificationRewardData
    {
        public string currencyName;
        /// <summary>
        /// currencyId is an int here but a string in AdvertisementRewardData, so the two payloads
        /// use separate models.
        /// </summary>
        public int currencyId;
        public int reward;
    }
}
