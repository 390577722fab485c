/*
 * Sends messages to the Unity console, either plainly or as warnings stamped with local time to
 * the millisecond.
 */
using System;

namespace Ignite.AssetManagement
{
    public static class AppLogs
    {
        public static void Debug(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void WarningWithTimestamp(string message)
        {
            UnityEngine.Debug.LogWarning("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "] " + message);
        }
    }
}
