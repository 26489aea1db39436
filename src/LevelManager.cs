using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lazily created singleton that reads the levels from Resources/Levels: level_list holds the level
/// file ids in play order, and each file holds an optional "tip: " line and then the board rows.
/// </summary>
public class LevelManager
{
    private const string LEVELS_PATH = "Levels/";
    private const string TIP_PREFIX = "tip:";
    /// <summary>
    /// The board character of each BoardCellType, by its value.
    /// </summary>
    private const string CELL_CHARS = ".#PEBDT";

    private static LevelManager instance;

    private int[] levelIds;

    public static LevelManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelManager();
            }

            return instance;
        }
    }

    private LevelManager()
    {
        string text = Resources.Load<TextAsset>(LEVELS_PATH + "level_list").text;
        levelIds = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
    }

    /// <summary>
    /// Maps a 1-based play-order level to its level file id; past the end of the list it wraps.
    /// </summary>
    public int GetRealLevelId(int level)
    {
        return levelIds[(level - 1) % levelIds.Length];
    }

    public LevelInfo GetLevelInfo(int level)
    {
        return LoadLevel(level).Info;
    }

    public Level LoadLevel(int level)
    {
        string text = Resources.Load<TextAsset>(LEVELS_PATH + GetRealLevelId(level)).text;
        List<string> lines = text.Split('\r', '\n')
            .Select(line => line.Trim()).Where(line => line.Length > 0).ToList();

        string tip = null;
        if (lines[0].StartsWith(TIP_PREFIX))
        {
            tip = lines[0].Substring(TIP_PREFIX.Length).Trim();
            lines.RemoveAt(0);
        }

        var board = new BoardCellType[lines.Count, lines[0].Length];
        for (int row = 0; row < lines.Count; row++)
        {
            for (int col = 0; col < lines[row].Length; col++)
            {
                board[row, col] = (BoardCellType)CELL_CHARS.IndexOf(lines[row][col]);
            }
        }
        return new Level(board, new LevelInfo(tip));
    }
}
