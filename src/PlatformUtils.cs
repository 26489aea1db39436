using UnityEngine;
using Utils;

/// <summary>
/// Calls the app's native platform class: analytics, purchases, remote config and the settings page.
/// Off Android the class stays null, calls do nothing and queries return false or null.
/// </summary>
public static class PlatformUtils
{
    public const string LEVEL_FAILURE_TIMES_KEY = "level_failure_times_";
    private const string LAST_ACTIVE_DAY_TIME_KEY = "last_active_day_time";

    private static readonly AndroidJavaClass platformClass;

    static PlatformUtils()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            platformClass = new AndroidJavaClass("com.fortune.sim.game.cash.platform.UnityPlatform");
        }
    }

    public static void ReportEvent(string category, string action, string label = null)
    {
        if (platformClass != null)
        {
            platformClass.CallStatic("reportEvent", category, action, label);
        }
    }

    public static void ReportRealTimeEvent(string name, string value)
    {
        if (platformClass != null)
        {
            platformClass.CallStatic("reportRealTimeEvent", name, value);
        }
    }

    public static void Logcat(string msg)
    {
        if (platformClass != null)
        {
            platformClass.CallStatic("logcat", msg);
        }
    }

    public static bool IsAdFreeUser()
    {
        return platformClass != null && platformClass.CallStatic<bool>("isAdFreeUser");
    }

    public static bool IsSuperiorBundleUnlocked()
    {
        return platformClass != null && platformClass.CallStatic<bool>("isSuperiorBundleUnlocked");
    }

    /// <summary>
    /// Id 1 is the remote config JSON.
    /// </summary>
    public static string getConfigString(int id)
    {
        if (platformClass != null)
        {
            return platformClass.CallStatic<string>("getConfigString", id);
        }
        return null;
    }

    public static void OpenNativeSettings()
    {
        if (platformClass != null)
        {
            platformClass.CallStatic("openSettings");
        }
    }

    public static void RecordCurLevelFailureTimes()
    {
        string key = LEVEL_FAILURE_TIMES_KEY + GameRecord.CurrentLevel;
        CPlayerPrefs.SetInt(key, CPlayerPrefs.GetInt(key) + 1);
        CPlayerPrefs.Save();
    }

    public static void ResetCurLevelRetryTimes()
    {
        CPlayerPrefs.SetInt(LEVEL_FAILURE_TIMES_KEY + GameRecord.CurrentLevel, 0);
        CPlayerPrefs.Save();
    }

    /// <summary>
    /// True on the first call of a later local day than the recorded one (or with none recorded),
    /// which then records now.
    /// </summary>
    public static bool IsNextDay()
    {
        int now = TimeUtil.GetCurentUnixTimeStamp();
        int last = CPlayerPrefs.GetInt(LAST_ACTIVE_DAY_TIME_KEY);
        if (last != 0 && !TimeUtil.IsLater(now, last))
        {
            return false;
        }
        CPlayerPrefs.SetInt(LAST_ACTIVE_DAY_TIME_KEY, now);
        CPlayerPrefs.Save();
        return true;
    }

    public static bool IsHideStickmanStage()
    {
        return ConfigController.GetInt("hide_stickman_stage") == 1;
    }
}
