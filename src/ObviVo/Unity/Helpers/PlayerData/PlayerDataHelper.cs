using ObviVo.Unity.Base.Implementations;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Helpers.Logging;
using ObviVo.Unity.Json;

namespace ObviVo.Unity.Helpers.PlayerData
{
    /// <summary>
    /// Local cache of the player's wallet and inventory (Evvanor.PlayerData), filled from the SDK
    /// on construction and refreshed by UserDataCallbacks.
    /// </summary>
    public class PlayerDataHelper
    {
        public WalletData Wallet = new WalletData();
        public InventoryData Inventory = new InventoryData();

        public PlayerDataHelper(EvvanorUnityImplementationBase Instance)
        {
            AddDataToHelper(Instance);
        }

        public void UpdatePlayerData()
        {
            AddDataToHelper(Evvanor.Instance);
        }

        /// <summary>
        /// Handler for a player data update; it re-reads the whole cache.
        /// </summary>
        public void PlayerDataUpdatedHandler()
        {
            UpdatePlayerData();
        }

        /// <summary>
        /// As in MissionDataHelper, a null string or a payload that does not parse keeps the data
        /// already cached.
        /// </summary>
        private void AddDataToHelper(EvvanorUnityImplementationBase Instance)
        {
            WalletData wallet = JsonHelper.getObjectFromJson<WalletData>(Instance.GetWalletFromSdk());
            if (wallet != null)
            {
                Wallet = wallet;
                EvvanorLogging.Log("Wallet updated");
            }
            InventoryData inventory = JsonHelper.getObjectFromJson<InventoryData>(Instance.GetInventoryFromSdk());
            if (inventory != null)
            {
                Inventory = inventory;
                EvvanorLogging.Log("Inventory updated");
            }
        }
    }
}
