public class Level
{
    public Level(BoardCellType[,] board, LevelInfo info)
    {
        Board = board;
        Info = info;
    }

    /// <summary>
    /// Cells by [row, col], row 0 on top.
    /// </summary>
    public BoardCellType[,] Board { get; private set; }

    public LevelInfo Info { get; private set; }
}
