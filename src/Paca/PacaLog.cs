// The maker's tagged log.
using UnityEngine;

namespace Paca.Lib
{
    public static class PacaLog
    {
        /// <summary>
        /// Prints "[tag] value" through Debug.Log, for example "[answer] ok"; a null value adds
        /// nothing after the tag.
        /// </summary>
        public static void Log(string tag, int level, object value)
        {
            Debug.Log("[" + tag + "] " + value);
        }

        public static void LogError(string tag, int level, string value)
        {
            Debug.LogError("[" + tag + "] " + value);
        }
    }
}
