using UnityEngine;

/// <summary>
/// Shows a level's board, one world unit per cell and centred on this object, and moves the Player
/// one cell per swipe until the game is over.
/// </summary>
public class GameBoard : MonoBehaviour
{
    [SerializeField] private SwipeDetector swipeDetector;
    /// <summary>
    /// One prefab per BoardCellType, by its value; the Blank entry is unused.
    /// </summary>
    [SerializeField] private GameObject[] cellPrefabs;

    private BoardCellType[,] board;
    private GameObject[,] cellObjects;
    private GameObject player;
    private int playerRow;
    private int playerCol;
    private GameBoardState state;

    public void PrepareBoard(BoardCellType[,] board)
    {
        this.board = board;
        cellObjects = new GameObject[board.GetLength(0), board.GetLength(1)];
        for (int row = 0; row < board.GetLength(0); row++)
        {
            for (int col = 0; col < board.GetLength(1); col++)
            {
                BoardCellType cellType = board[row, col];
                if (cellType == BoardCellType.Blank) continue;

                GameObject cell = Instantiate(cellPrefabs[(int)cellType], transform);
                cell.transform.position = GetCellPosition(row, col);
                cellObjects[row, col] = cell;
                if (cellType == BoardCellType.Player)
                {
                    player = cell;
                    playerRow = row;
                    playerCol = col;
                }
            }
        }

        swipeDetector.OnActionSwipeUp += () => Move(Direction.UP);
        swipeDetector.OnActionSwipeDown += () => Move(Direction.DOWN);
        swipeDetector.OnActionSwipeLeft += () => Move(Direction.LEFT);
        swipeDetector.OnActionSwipeRight += () => Move(Direction.RIGHT);

        state = GameBoardState.Ready;
    }

    private Vector3 GetCellPosition(int row, int col)
    {
        float x = col - (board.GetLength(1) - 1) / 2f;
        float y = (board.GetLength(0) - 1) / 2f - row;
        return transform.position + new Vector3(x, y, 0);
    }

    private void Move(Direction direction)
    {
        if (state != GameBoardState.Ready) return;

        int row = playerRow;
        int col = playerCol;
        switch (direction)
        {
            case Direction.UP:
                row--;
                break;
            case Direction.DOWN:
                row++;
                break;
            case Direction.LEFT:
                col--;
                break;
            case Direction.RIGHT:
                col++;
                break;
        }
        if (row < 0 || row >= board.GetLength(0) || col < 0 || col >= board.GetLength(1)) return;

        BoardCellType target = board[row, col];
        if (target == BoardCellType.Obstacle) return;
        // A trap stops the player once and is gone afterwards.
        if (target == BoardCellType.OneTimeTrap)
        {
            Destroy(cellObjects[row, col]);
            cellObjects[row, col] = null;
            board[row, col] = BoardCellType.Blank;
            return;
        }

        board[playerRow, playerCol] = BoardCellType.Blank;
        board[row, col] = BoardCellType.Player;
        playerRow = row;
        playerCol = col;
        player.transform.position = GetCellPosition(row, col);

        if (target == BoardCellType.Enemy || target == BoardCellType.FinalBoss)
        {
            GameOver(true);
        }
        else if (target == BoardCellType.Danger)
        {
            GameOver(false);
        }
    }

    private void GameOver(bool isWin)
    {
        state = GameBoardState.GameOver;
        Reg.OnGameOver.Invoke(isWin);
    }
}
