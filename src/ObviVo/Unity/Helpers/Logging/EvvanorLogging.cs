using System;
using UnityEngine;

namespace ObviVo.Unity.Helpers.Logging
{
    public class EvvanorLogging
    {
        public static void Log(String message)
        {
#if EVVANOR_DEBUG
            Debug.Log("[Evvanor] " + message);
#endif
        }

        public static void Warn(String message)
        {
#if EVVANOR_DEBUG
            Debug.LogWarning("[Evvanor] " + message);
#endif
        }

        public static void Error(String message)
        {
#if EVVANOR_DEBUG
            Debug.LogError("[Evvanor] " + message);
#endif
        }

        public static void Assert(Boolean condition, String message)
        {
#if EVVANOR_DEBUG
            Debug.Assert(condition, "[Evvanor] " + message);
#endif
        }
    }
}
