// Stand-in for the app's native Java ad bridge com.fortune.sim.game.cash.adbridge.UnityAdBridge (the ad network side).
// Every load succeeds at once; showing a loaded ad rewards and closes it.
using System;
using System.Collections.Generic;
using com.unity3d.player;

namespace com.fortune.sim.game.cash.adbridge
{
    public static class UnityAdBridge
    {
        private const string TARGET = "AndroidAdBridge";
        private static readonly HashSet<int> loaded = new HashSet<int>();

        public static void loadAd(int viewId)
        {
            loaded.Add(viewId);
            UnityPlayer.UnitySendMessage(TARGET, "OnAdLoaded", viewId.ToString());
        }

        public static void showAd(int viewId)
        {
            if (!loaded.Remove(viewId))
            {
                UnityPlayer.UnitySendMessage(TARGET, "OnAdFailure", viewId.ToString());
                return;
            }
            UnityPlayer.UnitySendMessage(TARGET, "OnAdRewarded", viewId.ToString());
            UnityPlayer.UnitySendMessage(TARGET, "OnAdClosed", viewId.ToString());
        }

        public static bool isAdLoaded(int viewId)
        {
            return loaded.Contains(viewId);
        }

        public static bool isAdLoadedWhenShow(int viewId)
        {
            return loaded.Contains(viewId);
        }

        public static bool isLoadAdOnVideoClose(int viewId)
        {
            return true;
        }

        public static void logMsg(string msg)
        {
            Console.WriteLine("[ad] " + msg);
        }

        public static string getTransferFlowAds()
        {
            return "";
        }
    }
}
