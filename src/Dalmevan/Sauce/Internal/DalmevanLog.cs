using UnityEngine;

namespace Dalmevan.Sauce.Internal
{
    /// <summary>
    /// The SDK's log, off until switched on; the switch is kept in PlayerPrefs, so it lasts to the
    /// next start.
    /// </summary>
    public static class DalmevanLog
    {
        private const string LogsEnabledKey = "DalmevanLogsEnabled";

        public static void Log(string tag, string message)
        {
            if (IsLogsEnabled())
                Debug.Log($"[{tag}] {message}");
        }

        public static bool IsLogsEnabled()
        {
            return PlayerPrefs.GetInt(LogsEnabledKey, 0) == 1;
        }

        public static void EnableLogs()
        {
            PlayerPrefs.SetInt(LogsEnabledKey, 1);
            PlayerPrefs.Save();
        }

        public static void DisableLogs()
        {
            PlayerPrefs.SetInt(LogsEnabledKey, 0);
            PlayerPrefs.Save();
        }
    }
}
