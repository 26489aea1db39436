/*
 * Handles the home screen buttons: settings, island shop dialog, play, and a build button that
 * slides into view. Slides use DOTween anchored-position tweens, and their duration depends on
 * isMovedButton, which Start sets to true.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HomeController : BasePageController {
    [SerializeField] private IslandBuilder islandBuilder;
    [SerializeField] private Button buildButton;
    
    private bool isMovedButton;
    private Task nextTask;

    void Start () {

        // Once this is true the slides animate. Before Start, a duration of 0 makes them jump
        // instantly.
        isMovedButton = true;
        // The fetched task is stored but not read anywhere else in this class.
        nextTask = TasksManager.Instance.GetNextTask();
    }



    #region UI EVENT HANDLER

    public void OnSettingsClicked() {
        SceneNavigator.GotoSettings(fromNative:true);
        UserBehaviorUtil.TrackUserBehavior("home", "setting");
    }

    public void OnBuildButtonClicked()
    {
        DialogUtil.ShowDialog("IslandShopDialog");
    }

    public void OnBuildSmallButtonClicked()
    {
        ShowIsland();
    }

    public void OnPlayButtonClicked()
    {
        SceneNavigator.GotoNextLevel();
    }
    #endregion
    private void ShowIsland()
    {
        AnimBigButton(buildButton.gameObject, true);
    }

    void AnimBigButton(GameObject button, bool isShow )
    {
        // The target is an absolute anchored Y, not an offset: showing moves to 209 and hiding
        // moves to -209.
        float dist = 209;
        float  duration = !isMovedButton ? 0 : 0.5f;
        RectTransform rt = button.GetComponent<RectTransform>();
        Sequence s = DOTween.Sequence();
        // A sequence holding a single tween with OutBack easing, so the button overshoots slightly
        // before settling.
        s.Append(rt.DOAnchorPosY(isShow ? dist : -dist, duration).SetEase(Ease.OutBack));
    }

    void AnimSmallButton(GameObject button, bool isShow, int direction )
    {
        // Direction sets the side. For example, direction -1 with isShow true targets X = -119,
        // and with isShow false targets X = 119.
        float dist = 119 * direction;
        float duration = !isMovedButton ? 0 : 0.3f;
        RectTransform rt = button.GetComponent<RectTransform>();
        Sequence s = DOTween.Sequence();
        s.Append(rt.DOAnchorPosX(isShow ? dist : -dist, duration).SetEase(Ease.Flash));
    }
}
