using SimpleJSON;

/// <summary>
/// Values of the remote config JSON; a missing key reads as 0.
/// </summary>
public static class ConfigController
{
    public static int IsContinuePageEnable()
    {
        return GetInt("continue_page_enable");
    }

    public static int GetContinuePageBeginLevel()
    {
        return GetInt("continue_page_begin_level");
    }

    public static int GetContinuePageShowInterval()
    {
        return GetInt("continue_page_show_interval");
    }

    public static int IsStickmanLevelTest()
    {
        return GetInt("stickman_level_test");
    }

    public static int GetInt(string key)
    {
        return JSON.Parse(PlatformUtils.getConfigString(1) ?? "{}")[key].AsInt;
    }
}
