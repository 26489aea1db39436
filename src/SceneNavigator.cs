using UnityEngine.SceneManagement;

public static class SceneNavigator
{
    private const string GAME_SCENE = "Game";

    /// <summary>
    /// There is no challenge mode, so this stays false.
    /// </summary>
    public static bool mIsChallenge;

    public static void GotoNextLevel()
    {
        GotoLevel(GameRecord.MaxPassedLevel + 1, true);
    }

    /// <summary>
    /// Without force, a request for the level already showing does nothing.
    /// </summary>
    public static void GotoLevel(int level, bool force = false)
    {
        if (!force && level == GameRecord.CurrentLevel && SceneManager.GetActiveScene().name == GAME_SCENE)
        {
            return;
        }
        GameRecord.CurrentLevel = level;
        SceneManager.LoadScene(GAME_SCENE);
    }

    public static void GoHome()
    {
        SceneManager.LoadScene(UserStrategy.GetHomeSceneName());
    }

    public static void GotoSettings(bool fromNative)
    {
        if (fromNative)
        {
            PlatformUtils.OpenNativeSettings();
        }
    }
}
