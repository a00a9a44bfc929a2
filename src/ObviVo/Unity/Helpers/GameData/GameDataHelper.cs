using System.Collections.Generic;
using ObviVo.Unity.Base.Implementations;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Helpers.IAPPackages;
using ObviVo.Unity.Helpers.Mission;
using ObviVo.Unity.Json;

namespace ObviVo.Unity.Helpers.GameData
{
    /// <summary>
    /// Holds the game data caches (Evvanor.GameData): the missions configuration and the packages.
    /// GameDataCallbacks refreshes both when new game data is available.
    /// </summary>
    public class GameDataHelper
    {
        public MissionsConfigurationHelper MissionsConfiguration;
        public PackagesHelper Packages;

        public GameDataHelper(EvvanorUnityImplementationBase Instance)
        {
            MissionsConfiguration = new MissionsConfigurationHelper(Instance);
            Packages = new PackagesHelper(JsonHelper.getObjectFromJson<List<PackageData>>(Instance.GetAllPackages()));
        }

        public void EvvanorGameDataHandler()
        {
            MissionsConfiguration.MissionsConfigurationUpdatedHandler();
            Packages.RefreshData();
        }
    }
}
