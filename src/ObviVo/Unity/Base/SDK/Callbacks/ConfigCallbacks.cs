using ObviVo.Unity.Json;
using ObviVo.Unity.Helpers.Logging;

namespace ObviVo.Unity.Base.SDK.Callbacks
{
    public class ConfigCallbacks
    {
        /// <summary>
        /// A helper method to parse the answer as a model object for easier usage
        /// </summary>
        /// <typeparam name="T">The model type to parse to, this should be a class with variables that match up with the config json</typeparam>
        /// <returns>The class filled with the config data</returns>
        public T GetConfig<T>() where T : new()
        {
            // Parses the full config string on every call. Nothing is cached, so repeated calls
            // repeat the parse.
            return JsonHelper.getObjectFromJson<T>(Evvanor.Instance.GetConfigAll());
        }

        public delegate void ConfigUpdatedEvent();

        public event ConfigUpdatedEvent OnConfigUpdated;

        public void fireConfigUpdated()
        {
            EvvanorLogging.Log("Config updated!");
            if (OnConfigUpdated != null) { OnConfigUpdated(); }
        }

        public delegate void ConfigError(EvvanorErrorMessage errorMessage);
        public event ConfigError OnConfigError;

        /// <summary>
        /// The raw error is logged before parsing, so it stays in the log whatever the parse
        /// returns.
        /// </summary>
        public void fireConfigError(string error)
        {
            EvvanorLogging.Log("Config Error with message: " + error);
            var errorObj = JsonHelper.getObjectFromJson<EvvanorErrorMessage>(error);
            if (OnConfigError != null) { OnConfigError(errorObj); }
        }

        /// <summary>
        /// This is separate from OnConfigUpdated; subscribers to one event are not told about the
        /// other.
        /// </summary>
        public delegate void FirebaseRemoteConfigUpdated();

        public event FirebaseRemoteConfigUpdated OnFirebaseRemoteConfigUpdated;

        public void fireFirebaseRemoteConfigUpdated()
        {
            EvvanorLogging.Log("Firebase remote config updated!");
            if (OnFirebaseRemoteConfigUpdated != null) { OnFirebaseRemoteConfigUpdated(); }
        }
    }
}
