/*
 * Waits for the global game-over event and reacts only to its first occurrence. After a one-second
 * delay, a win records the level and opens the win dialog with that level, while a loss moves
 * straight to the next level.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameplayController : BasePageController {


    #region MonoBehaviour API
    private bool isGameOver;

    void Start () {

        Reg.OnGameOver.AddListener(OnGameOver);
    }

    void OnDestroy()
    {
        Reg.OnGameOver.RemoveListener(OnGameOver);
    }

    #endregion

    private void OnGameOver(bool isWin)
    {
        // Later game-over events are ignored once the first has been handled.
        if (isGameOver) return;
        isGameOver = true;
        Timer.Schedule(1.0f, delegate ()
        {
            if(isWin)
                OnWin();
            else
                OnFail();
        }, this);
        
    }

    void OnWin()
    {
        // The level is read before GameRecord.Win runs, so the dialog receives the level that was
        // just won.
        int level = GameRecord.CurrentLevel;
        GameRecord.Win(level);
        DialogUtil.ShowDialogWithContext<AttackWinDialogContext>("AttackWinDialog", new AttackWinDialogContext(level));
    }

    void OnFail()
    {
        SceneNavigator.GotoNextLevel();
    }
}
