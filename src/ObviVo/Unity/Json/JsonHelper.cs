using Newtonsoft.Json;

namespace ObviVo.Unity.Json
{
    /// <summary>
    /// Reads and writes the JSON of native messages and SDK data with Newtonsoft.Json: public
    /// fields, top-level arrays into lists, Dictionary&lt;string, object&gt; values (nested ones
    /// come back as JObject, JArray, long or double).
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// Returns null (default) for a null string or a payload that does not parse or does not
        /// fit T; callers rely on that to keep their old data.
        /// </summary>
        public static T getObjectFromJson<T>(string json)
        {
            if (json == null)
            {
                return default(T);
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }

        public static string getJSONFromObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
