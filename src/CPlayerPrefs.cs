using UnityEngine;

/// <summary>
/// PlayerPrefs under the game's keys; bools are kept as 0 and 1.
/// </summary>
public static class CPlayerPrefs
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static int GetLastRewardCoinGotTime()
    {
        return GetInt("last_reward_coin_got_time");
    }

    public static bool EverShowEraserGuide()
    {
        return GetBool("ever_show_eraser_guide");
    }

    public static bool IsSuperiorBundleGuideShow()
    {
        return GetBool("superior_bundle_guide_show");
    }

    public static bool IsFreeSpinRewardUsed()
    {
        return GetBool("free_spin_reward_used");
    }
}
