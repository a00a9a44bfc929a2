using ObviVo.Unity.Base.Implementations;
using ObviVo.Unity.Helpers.GameData;
using ObviVo.Unity.Helpers.Mission;
using ObviVo.Unity.Helpers.PlayerData;
using UnityEngine;

namespace ObviVo.Unity
{
    /// <summary>
    /// Entry point of the SDK. The first use of Instance creates the SDK and its object
    /// ("Evvanor", kept across scene loads); that object's Start starts the native SDK, which then
    /// answers through the callback objects of Instance.
    /// </summary>
    public class Evvanor
    {
        private static EvvanorUnityImplementationBase instance;
        private static EvvanorMonoBehaviour monoInstance;

        /// <summary>
        /// Chooses the Unity-side privacy policy check over the native one after the age gate.
        /// </summary>
        public static bool UsePrivacyPolicyUnityPrefab;

        /// <summary>
        /// The player data, mission progress and game data caches. They stay null until the SDK
        /// has started (EvvanorInit), then the callbacks keep them current.
        /// </summary>
        public static PlayerDataHelper PlayerData;
        public static MissionDataHelper MissionData;
        public static GameDataHelper GameData;

        public static EvvanorUnityImplementationBase Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EvvanorUnityImplementationBase();
                    GameObject sdkObject = new GameObject("Evvanor");
                    Object.DontDestroyOnLoad(sdkObject);
                    monoInstance = sdkObject.AddComponent<EvvanorMonoBehaviour>();
                }
                return instance;
            }
        }

        /// <summary>
        /// The SDK's MonoBehaviour, for coroutines and components of the SDK.
        /// </summary>
        public static MonoBehaviour MonoInstance
        {
            get
            {
                if (instance == null)
                {
                    EvvanorUnityImplementationBase sdk = Instance;
                }
                return monoInstance;
            }
        }
    }

    /// <summary>
    /// Lives on the SDK's object and starts the native SDK once the scene is running, so scripts
    /// that subscribe to the callbacks in their Awake or Start hear the start-up messages.
    /// </summary>
    public class EvvanorMonoBehaviour : MonoBehaviour
    {
        void Start()
        {
            Evvanor.Instance.StartSdk();
        }
    }
}
