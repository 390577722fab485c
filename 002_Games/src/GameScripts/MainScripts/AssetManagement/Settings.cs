namespace Ignite.AssetManagement
{
    public static class Settings
    {
        // Turns the asset-management debug messages on or off.
        public static bool EnableDebug = true;

        public static void DebugLog(bool enabled, string message)
        {
            if (enabled)
            {
                UnityEngine.Debug.Log(message);
            }
        }
    }
}
