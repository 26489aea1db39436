/*
 * Runs a victory dialog whose reveal is a chain of DOTween sequences: the glow and center image
 * fade in and grow, then the title and weapon pop in, then the continue button scales up. Every
 * sequence runs on unscaled time, so the reveal plays even when Time.timeScale is 0. Closing
 * restores timeScale to 1, and OnDestroy does the same if the dialog goes away without Close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class AttackWinDialog : Dialog<AttackWinDialogContext>
{
    [SerializeField] Transform dialogContainer;
    [SerializeField] Image titleImage;
    [SerializeField] Image weaponImage;
    [SerializeField] Text titleText;
    [SerializeField] Image shinning;
    [SerializeField] Image centerImage;
    [SerializeField] Text coinsRewardText;
    [SerializeField] Button continueButton;

    [Header("Coins Anim")]
    [SerializeField] GameObject coinsGainAnimPrefab;
    [SerializeField] Transform coinsGainAnimPosition;

    ParticleSystem gainsCoinsEffect;
    float weaponInitPosition;
    /// <summary>
    /// Cleared by Close, which restores time itself, so OnDestroy resets timeScale only when the
    /// dialog is destroyed by some other path.
    /// </summary>
    bool resumeGameOnDestroy = true; 

    public override void Show()
    {
        base.Show();

        SetContent();
        PlayAnim();
    }

    void SetContent()
    {
        // Hidden until ButtonAnim runs, so the player cannot continue before the reveal reaches
        // the button.
        continueButton.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (resumeGameOnDestroy)
            Time.timeScale = 1;
    }

    public void OnCloseClicked()
    {
        Close();
    }

    /// <summary>
    /// Closing first restores timeScale to 1 before the next level is loaded.
    /// </summary>
    public void OnContinueClick()
    {
        Close();
        SceneNavigator.GotoNextLevel();
    }

    public override void Close()
    {
        Time.timeScale = 1;
        resumeGameOnDestroy = false;
        base.Close();
    }

    #region anim

    void PlayAnim()
    {
        BeforeAnim();
        // shinning and center image
        float time = 0.6f;
        var sequence = DOTween.Sequence();
        // Independent update makes the sequence run on unscaled time; without it a timeScale of 0
        // would freeze the dialog on its blank starting pose.
        sequence.SetUpdate(true);
        sequence.Join(shinning.DOFade(1, time));
        sequence.Join(shinning.rectTransform.DOScale(1, time));

        // Starts the center image 0.05 s in; its 0.35 s pop ends near 0.4 s, TitleAnim's 0.1 s
        // scale then ends near 0.5 s, and ButtonAnim's 0.5 s wait plus 0.35 s growth finishes the
        // button near 1.35 s.
        sequence.InsertCallback(0.05f, ()=> {
            var sequence2 = DOTween.Sequence();
            sequence2.SetUpdate(true);
            sequence2.Append(centerImage.DOFade(1, 0.35f).SetEase(Ease.OutBack));
            sequence2.Join(centerImage.rectTransform.DOScale(1, 0.35f).SetEase(Ease.OutBack));
            sequence2.OnComplete(TitleAnim);
        });
    }

    /// <summary>
    /// Sets the starting pose the tweens animate from: glow and center image transparent at scale
    /// 0, title and weapon hidden at one sixth size.
    /// </summary>
    void BeforeAnim()
    {
        InitImageAlpha(shinning);
        InitImageAlpha(centerImage);

        InitImageScale(shinning, 0);
        InitImageScale(centerImage, 0);

        titleImage.gameObject.SetActive(false);
        titleImage.rectTransform.localScale = Vector3.one / 6;

        weaponImage.gameObject.SetActive(false);
        weaponImage.rectTransform.localScale = Vector3.one / 6;
    }

    void InitImageAlpha(Image image)
    {
        Color finalColor = image.color;
        finalColor.a = 0;
        image.color = finalColor;
    }

    void InitImageScale(Image image, float scale)
    {
        Vector3 imageScale = image.rectTransform.localScale;
        imageScale.x = scale;
        imageScale.y = scale;
        imageScale.z = scale;
        image.rectTransform.localScale = imageScale;
    }

    void TitleAnim()
    {
        titleImage.gameObject.SetActive(true);
        weaponImage.gameObject.SetActive(true);

        var sequence = DOTween.Sequence();
        sequence.SetUpdate(true);
        sequence.Append(titleImage.rectTransform.DOScale(1, 0.1f).SetEase(Ease.Linear));
        sequence.Join(weaponImage.rectTransform.DOScale(1, 0.1f).SetEase(Ease.Linear));
        sequence.OnComplete(ButtonAnim);
    }

    void ButtonAnim()
    {
        // Scale is zeroed before activation so the button never shows a frame at full size before
        // its tween begins.
        continueButton.GetComponent<RectTransform>().localScale = Vector3.zero;
        continueButton.gameObject.SetActive(true);
        var sequence = DOTween.Sequence();
        sequence.SetUpdate(true);
        sequence.AppendInterval(0.5f);
        sequence.Append(continueButton.GetComponent<RectTransform>().DOScale(1, 0.35f).SetEase(Ease.OutBack));
    }

    void GainCoinsAnim(int coins, Action CompleteAction)
    {
        if (coinsGainAnimPrefab != null && gainsCoinsEffect == null)
        {
            gainsCoinsEffect = Instantiate(coinsGainAnimPrefab, coinsGainAnimPosition).GetComponent<ParticleSystem>();
        }

        int animNum = 10 + coins / 1000;

        var emission = gainsCoinsEffect.emission;
        ParticleSystem.Burst burst = emission.GetBurst(1);
        burst.count = animNum;
        emission.SetBurst(1,burst);
        gainsCoinsEffect.Play();

        GameRecord.AddCoins(coins);

        Timer.Schedule(2.4f, () => { if (CompleteAction != null) CompleteAction(); }, this);
    }

    #endregion
}
