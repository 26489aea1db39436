/*
 * Plays board levels through swipe commands and checks movement, blocking, traps, wins, losses,
 * the victory dialog and the level files behind them. Play sets max_passed_level one below the
 * target, sets the current level and loads Game. GameOvers listens to Reg.OnGameOver while a run
 * of swipes executes and returns each result raised, true for a win; an empty list means play went
 * on. Player looks the player object up on every use because restarts and scene loads replace it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[Collection("App")]
public class LevelTests
{
    static Transform Player => GameObject.Find("Player(Clone)").transform;

    static void Play(int level)
    {
        PlayerPrefs.SetInt("max_passed_level", level - 1);
        GameRecord.CurrentLevel = level;
        App.Load("Game");
    }

    static List<bool> GameOvers(string swipes)
    {
        var results = new List<bool>();
        UnityAction<bool> record = results.Add;
        Reg.OnGameOver.AddListener(record);
        try
        {
            // "up right" becomes "swipe up;swipe right", one command per swipe.
            App.Run(string.Join(";", swipes.Split(' ').Select(s => "swipe " + s)));
        }
        finally
        {
            // Removed in finally so a failing swipe cannot leave the listener attached to later
            // tests.
            Reg.OnGameOver.RemoveListener(record);
        }
        return results;
    }

    [Fact]
    public void PlayLoadsTheNextLevelsBoardRestartReloadsItAndBackGoesHome()
    {
        // With level 1 passed, PlayButton starts level 2.
        PlayerPrefs.SetInt("max_passed_level", 1);
        App.Load("Home");

        App.Run("click PlayButton");
        Assert.Equal(2, GameRecord.CurrentLevel);
        string screen = App.Run("screen");
        // The screen command prints world positions to two decimals; the obstacle sits one cell
        // right of the player.
        Assert.Contains("GameBoard/Player(Clone)  sprite=player at (-2.00, 2.50, 0.00)", screen);
        Assert.Contains("GameBoard/Obstacle(Clone)  sprite=obstacle at (-1.00, 2.50, 0.00)", screen);

        // The swipe moves the player first, so the restart has a move to undo.
        App.Run("swipe up;click RestartButton");
        Assert.Equal(new Vector3(-2, 2.5f, 0), Player.position);
        Assert.Equal(2, GameRecord.CurrentLevel);

        App.Run("click BackButton");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EachSwipeMovesThePlayerOneCellUntilItReachesTheEnemy()
    {
        Play(1);
        Vector3 start = Player.position;

        // Up and right each move one cell without ending the game; down from there reaches the
        // enemy and wins.
        Assert.Empty(GameOvers("up right"));
        Assert.Equal(start + new Vector3(1, 1, 0), Player.position);
        Assert.Equal(new[] { true }, GameOvers("down"));
    }

    [Fact]
    public void WinRecordsTheLevelHitsThePirateAndTheVictoryDialogLeadsToTheNextLevel()
    {
        Play(1);
        // 0.9 seconds after the winning swipe nothing is recorded yet; by 1.1 seconds the level
        // counts as passed.
        App.Run("swipe right;wait 0.9");
        Assert.Equal(0, GameRecord.MaxPassedLevel);

        App.Run("wait 0.2");
        Assert.Equal(1, GameRecord.MaxPassedLevel);
        Assert.Equal("enemy_hit", GameObject.Find("Enemy(Clone)").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(GameObject.Find("ContinueButton"));
        try
        {
            // With time frozen, full alpha and unit scale after 2 seconds show the dialog's
            // entrance does not depend on scaled time. The finally block restores timeScale for
            // later tests.
            Time.timeScale = 0;
            App.Run("wait 2");
            foreach (string name in new[] { "Shinning", "CenterImage", "TitleImage", "WeaponImage", "ContinueButton" })
            {
                var image = App.Find<Image>(name);
                Assert.Equal(1f, image.color.a);
                Assert.Equal(Vector3.one, image.rectTransform.localScale);
            }
            App.Run("click ContinueButton;wait 0.1");
        }
        finally
        {
            Time.timeScale = 1;
        }
        // Continue moves to level 2 and rebuilds its board with the player at the same start cell
        // as in the first test.
        Assert.Equal(2, GameRecord.CurrentLevel);
        Assert.Null(GameObject.Find("AttackWinDialog(Clone)"));
        Assert.Contains("GameBoard/Player(Clone)  sprite=player at (-2.00, 2.50, 0.00)", App.Run("screen"));
    }

    [Fact]
    public void LossReplaysTheSameLevelOneSecondLater()
    {
        Play(1);
        Vector3 start = Player.position;

        // Down from level 1's start loses, and the enemy keeps its normal sprite.
        App.Run("swipe down;wait 0.9");
        Assert.NotEqual(start, Player.position);
        Assert.Equal("enemy", GameObject.Find("Enemy(Clone)").GetComponent<SpriteRenderer>().sprite.name);

        // After the one-second delay the same level restarts, with the player back at start and no
        // progress saved.
        App.Run("wait 0.2");
        Assert.Equal(1, GameRecord.CurrentLevel);
        Assert.Equal(0, GameRecord.MaxPassedLevel);
        Assert.Equal(start, Player.position);
    }

    [Theory]
    [InlineData("left")]
    [InlineData("right")]
    public void EdgeAndObstacleStopThePlayer(string swipe)
    {
        Play(2);
        Vector3 start = Player.position;

        // On level 2 one swipe meets the board edge and the other the obstacle beside the player;
        // in both cases the player does not move.
        GameOvers(swipe);

        Assert.Equal(start, Player.position);
    }

    [Fact]
    public void OneTimeTrapStopsThePlayerOnceThenIsGone()
    {
        Play(3);
        Vector3 start = Player.position;

        // Of two rights only one moves the player and the trap is used up, so the next right moves
        // on.
        GameOvers("right right");
        Assert.Equal(start + new Vector3(1, 0, 0), Player.position);
        Assert.Null(GameObject.Find("OneTimeTrap(Clone)"));

        GameOvers("right");
        Assert.Equal(start + new Vector3(2, 0, 0), Player.position);
    }

    [Theory]
    [InlineData(1, "down", false)]
    [InlineData(5, "right right right right right right", true)]
    public void DangerLosesAndTheFinalBossWins(int level, string swipes, bool won)
    {
        // On level 1, down hits danger and loses; on level 5, six rights reach the final boss and
        // win.
        Play(level);

        Assert.Equal(new[] { won }, GameOvers(swipes));
    }

    [Fact]
    public void AfterGameOverLaterSwipesAndEventsChangeNothing()
    {
        Play(1);
        GameOvers("right");
        Vector3 end = Player.position;

        // After a win, further swipes raise no result, and a forced loss event does not replay the
        // level: player, progress, dialog and hit sprite all stay.
        Assert.Empty(GameOvers("up left down"));
        Reg.OnGameOver.Invoke(false);
        App.Run("wait 1.1");

        Assert.Equal(end, Player.position);
        Assert.Equal(1, GameRecord.MaxPassedLevel);
        Assert.NotNull(GameObject.Find("AttackWinDialog(Clone)"));
        Assert.Equal("enemy_hit", GameObject.Find("Enemy(Clone)").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void LevelFilesGiveTheTipLineAndTheBoardCells()
    {
        Assert.Equal("Swipe toward the pirate to attack it", GameRecord.GetLevelInfo(1).NextLevelTip);
        Assert.Null(GameRecord.GetLevelInfo(2).NextLevelTip);

        BoardCellType[,] board = LevelManager.Instance.LoadLevel(5).Board;
        // Dimension 0 has length 5 and dimension 1 has length 7; the cells checked below come from
        // level 5's file.
        Assert.Equal(new[] { 5, 7 }, new[] { board.GetLength(0), board.GetLength(1) });
        Assert.Equal(
            new[] { BoardCellType.Blank, BoardCellType.Obstacle, BoardCellType.Danger, BoardCellType.Player, BoardCellType.OneTimeTrap, BoardCellType.FinalBoss },
            new[] { board[0, 0], board[1, 1], board[1, 5], board[2, 1], board[2, 4], board[2, 6] });
    }

    [Theory]
    [InlineData(3, 41)]
    [InlineData(8, 41)]
    public void LevelsMapToFileIdsInPlayOrderAndWrapPastTheEnd(int level, int id)
    {
        // Two different play levels map to the same file id once the sequence wraps.
        Assert.Equal(id, GameRecord.GetRealLevelId(level));
    }
}
