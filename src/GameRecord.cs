using UnityEngine;
using Utils;

/// <summary>
/// The player's progress: levels and energy are kept in prefs, coins and the island in GameCoreData.
/// </summary>
public static class GameRecord
{
    private const string KEY_CURRENT_LEVEL = "current_level";
    private const string KEY_MAX_PASSED_LEVEL = "max_passed_level";
    private const string KEY_ENERGY_VOLUME = "energy_volume";
    private const string KEY_ENERGY_RESTORE_TIME = "energy_restore_time";

    private const int MAX_ENERGY = 50;
    private const int ENERGY_RESTORE_SECONDS = 1800;

    public static int CurrentLevel
    {
        get { return CPlayerPrefs.GetInt(KEY_CURRENT_LEVEL, 1); }
        set { CPlayerPrefs.SetInt(KEY_CURRENT_LEVEL, value); }
    }

    public static int MaxPassedLevel
    {
        get { return CPlayerPrefs.GetInt(KEY_MAX_PASSED_LEVEL, 0); }
        private set { CPlayerPrefs.SetInt(KEY_MAX_PASSED_LEVEL, value); }
    }

    public static void Win(int level)
    {
        MaxPassedLevel = Mathf.Max(MaxPassedLevel, level);
    }

    public static int GetRealLevelId(int level)
    {
        return LevelManager.Instance.GetRealLevelId(level);
    }

    public static LevelInfo GetLevelInfo(int level)
    {
        return LevelManager.Instance.GetLevelInfo(level);
    }

    #region Coins and island

    public static int CoinsVolume
    {
        get { return GameCoreData.Instance.Coins; }
    }

    public static void AddCoins(int coins)
    {
        GameCoreData.Instance.AddCoins(coins);
    }

    public static void CostCoins(int coins)
    {
        GameCoreData.Instance.CosumeCoins(coins);
    }

    public static int currentIsland
    {
        get { return GameCoreData.Instance.IslandLevel; }
    }

    #endregion

    #region Energy

    public static int EnergyVolume
    {
        get { return CPlayerPrefs.GetInt(KEY_ENERGY_VOLUME, MAX_ENERGY); }
        private set { CPlayerPrefs.SetInt(KEY_ENERGY_VOLUME, value); }
    }

    /// <summary>
    /// Unix seconds when the running restore countdown ends; 0 when none runs.
    /// </summary>
    private static int EnergyRestoreTime
    {
        get { return CPlayerPrefs.GetInt(KEY_ENERGY_RESTORE_TIME, 0); }
        set { CPlayerPrefs.SetInt(KEY_ENERGY_RESTORE_TIME, value); }
    }

    public static bool UseEnergy()
    {
        if (EnergyVolume <= 0)
        {
            return false;
        }
        EnergyVolume -= 1;
        if (EnergyRestoreTime == 0)
        {
            CountEnergyRestoreTimeLeft();
        }
        return true;
    }

    public static void AddEnergy(int energy)
    {
        EnergyVolume += energy;
    }

    public static bool IsEnergyNeedRestored()
    {
        int restoreTime = EnergyRestoreTime;
        return restoreTime != 0 && restoreTime <= TimeUtil.GetCurentUnixTimeStamp();
    }

    public static void SetEnergyRestored()
    {
        EnergyRestoreTime = 0;
    }

    public static void CountEnergyRestoreTimeLeft()
    {
        EnergyRestoreTime = EnergyVolume < MAX_ENERGY ? TimeUtil.GetCurentUnixTimeStamp() + ENERGY_RESTORE_SECONDS : 0;
    }

    /// <summary>
    /// The time left of the running countdown as mm:ss.
    /// </summary>
    public static string GetNextEnergyRestoreTimeLeft()
    {
        int secondsLeft = Mathf.Max(EnergyRestoreTime - TimeUtil.GetCurentUnixTimeStamp(), 0);
        return string.Format("{0:00}:{1:00}", secondsLeft / 60, secondsLeft % 60);
    }

    #endregion
}
