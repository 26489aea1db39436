// Stand-in for the app's native Java platform class com.fortune.sim.game.cash.platform.UnityPlatform
// (analytics, purchases, remote config, settings page). Purchases stay unpaid unless a test sets them.
using System;

namespace com.fortune.sim.game.cash.platform
{
    public static class UnityPlatform
    {
        public static bool AdFree { get; set; }
        public static bool SuperiorBundleUnlocked { get; set; }
        public static string RemoteConfig { get; set; } = "{}";
        public static int ConfigReads { get; private set; }

        public static void reportEvent(string category, string action, string label)
        {
            Console.WriteLine("[analytics] " + category + " " + action + (label == null ? "" : " " + label));
        }

        public static void reportRealTimeEvent(string name, string value)
        {
            Console.WriteLine("[analytics] " + name + " " + value);
        }

        public static void logcat(string msg)
        {
            Console.WriteLine("[logcat] " + msg);
        }

        public static bool isAdFreeUser()
        {
            return AdFree;
        }

        public static bool isSuperiorBundleUnlocked()
        {
            return SuperiorBundleUnlocked;
        }

        public static string getConfigString(int id)
        {
            if (id != 1) return null;
            ConfigReads++;
            return RemoteConfig;
        }

        public static void openSettings()
        {
            Console.WriteLine("[native] settings page opened");
        }
    }
}
