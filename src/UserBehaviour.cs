/*
 * Lazily created singleton over CPlayerPrefs; the failure count reads the key that
 * PlatformUtils.RecordCurLevelFailureTimes increments and ResetCurLevelRetryTimes zeroes.
 */
using UnityEngine;

public class UserBehaviour
{
    private static UserBehaviour instance;

    public static UserBehaviour Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserBehaviour();
            }

            return instance;
        }
    }

    public int GetRetryCountForShowHint(int level)
    {
        return CPlayerPrefs.GetInt(PlatformUtils.LEVEL_FAILURE_TIMES_KEY + level);
    }

    /// <summary>
    /// Drawn once per level (3 to 5) and kept.
    /// </summary>
    public int GetRandomRetryIntervalForShowHint(int level)
    {
        string key = "hint_retry_interval_" + level;
        int interval = CPlayerPrefs.GetInt(key);
        if (interval == 0)
        {
            // The int overload excludes the upper bound, so this gives 3, 4 or 5; being nonzero,
            // the stored value passes the zero check on later calls.
            interval = Random.Range(3, 6);
            CPlayerPrefs.SetInt(key, interval);
            CPlayerPrefs.Save();
        }
        return interval;
    }

    public bool IsSpinButtonShow()
    {
        return CPlayerPrefs.GetBool("spin_button_show");
    }
}
