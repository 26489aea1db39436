public class LevelInfo
{
    public LevelInfo(string nextLevelTip)
    {
        NextLevelTip = nextLevelTip;
    }

    /// <summary>
    /// The level's tip line, or null when the level has none.
    /// </summary>
    public string NextLevelTip { get; private set; }
}
