/*
 * Keeps the player's coins and island level in a serializable record. The record is loaded from a
 * cached file in Awake and written back whenever the application is paused. Other code reaches it
 * through the static Instance set in Awake.
 */
using UnityEngine;

[System.Serializable]
public class GameRecordData
{
    public int coins;
    public int islandLevel;
}


public class GameCoreData : MonoBehaviour {

    public static GameCoreData Instance { get; set; }

    private const string RECORD_FILE_NAME = "gcd.dt";

    private GameRecordData recordData;
    public int Coins { get { return recordData.coins; } }
    public int IslandLevel { get { return recordData.islandLevel; } }

    void Awake () {
        // Instance is set in Awake, so other scripts can read it from their Start methods.
        Instance = this;
        RestoreData();
	}
    
    void OnApplicationPause(bool pauseStatus)
    {
        // Only the transition into pause triggers a save, not resuming.
        if(pauseStatus) Save();
    }

    void RestoreData()
    {
        recordData = CacheUtil<GameRecordData>.Load(RECORD_FILE_NAME);
        // When no saved record is loaded, play starts from zero coins and island level 0.
        if(recordData == null)
        {
            recordData = new GameRecordData();
        }
    }

    public void AddCoins(int num)
    {
        recordData.coins += num;
    }
    public void CosumeCoins(int num)
    {
        // Implemented as adding the negated amount, so the same arithmetic applies.
        AddCoins(-num);
    }

    public void UpgradeIslandLevel()
    {
        recordData.islandLevel += 1;
    }

    void Save()
    {
        // PlayerPrefs are flushed before the file write, so they are saved even if the write below
        // throws.
        PlayerPrefs.Save();
        try
        {
            CacheUtil<GameRecordData>.Save(recordData, RECORD_FILE_NAME);

        }catch(System.Exception e)
        {
            // A failed write is reported as an event and swallowed, and the in-memory record stays
            // as it is.
            PlatformUtils.ReportEvent("save_failed", RECORD_FILE_NAME, e.Message);
        }
    }
}
