/*
 * Loads the current level when the scene starts and passes its board to the game board. The back
 * button goes home, and the restart button reloads the current level with force set.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

    [SerializeField] private GameBoard gameBoard;
   
    private Level level;


    void Start () {

		level = LevelManager.Instance.LoadLevel(GameRecord.CurrentLevel);
        gameBoard.PrepareBoard(level.Board);
	}
    
    public void OnPauseClicked()
    {
    }

    public void OnBackClicked()
    {
        SceneNavigator.GoHome();
    }

    public void OnRestartClicked()
    {
        SceneNavigator.GotoLevel(GameRecord.CurrentLevel, force:true);
    }
}
