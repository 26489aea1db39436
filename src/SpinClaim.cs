/*
 * Shows a spin reward as a fading, scaling popup and hands control back through a callback. Show
 * stores the auto-claim flag, the message and the callback, picks a sprite for Attack or Energy
 * results, then PlayAnim resets and tweens the images with DOTween. OnClaim is reached either from
 * the button or from the 2.5 s auto-claim timer. It fades the panel out, hides it and invokes the
 * stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SpinClaim : MonoBehaviour
{
    [SerializeField]
    private Image background;
    [SerializeField]
    private Image shinning;
    [SerializeField]
    private Image centerImage;
    [SerializeField]
    private Text messageText;
    [SerializeField]
    private Button claimButton;
    [SerializeField]
    private Sprite spriteAttack;
    [SerializeField]
    private Sprite spriteEnergy;

    private bool isAutoClaim;
    private string message;
    private System.Action onClaimAction;

    public void Show(SpinResult spinResult, string message, bool isAutoClaim, System.Action onClaimAction)
    {
        this.isAutoClaim = isAutoClaim;
        this.message = message;
        this.onClaimAction = onClaimAction;

        // Only Attack and Energy results call SetContent; for any other result the sprite, button
        // and message keep their previous state.
        switch (spinResult)
        {
            case SpinResult.Attack1:
            case SpinResult.Attack2:
            case SpinResult.Attack3:
                SetContent(spriteAttack);
                break;

            case SpinResult.Energy:
                SetContent(spriteEnergy);
                break;

            default:
                break;
        }

        PlayAnim();
    }

    void SetContent(Sprite sprite)
    {
        centerImage.sprite = sprite;
        centerImage.SetNativeSize();

        // The claim button is shown only when the player has to claim by hand.
        claimButton.gameObject.SetActive(!isAutoClaim);

        messageText.gameObject.SetActive(!string.IsNullOrEmpty(message));
        messageText.text = message;
    }

    /// <summary>
    /// The background fades to 0.4 while the glow fades in and scales from 0 to 1 over 1 s. At 0.4
    /// s into the sequence, the center image pops in over about 0.33 s with an overshooting OutBack
    /// ease.
    /// </summary>
    void PlayAnim()
    {
        this.gameObject.SetActive(true);
        // Restores full panel opacity, since OnClaim leaves the CanvasGroup faded to 0.
        this.gameObject.GetComponent<CanvasGroup>().alpha = 1;

        InitImageAlpha(background);
        InitImageAlpha(shinning);
        InitImageAlpha(centerImage);

        InitImageScale(shinning, 0f);
        InitImageScale(centerImage, 0f);

        float duration = 1.0f;
        Sequence showSequence = DOTween.Sequence();
        showSequence.Append(background.DOFade(endValue: 0.4f, duration: duration));
        showSequence.Join(shinning.DOFade(endValue: 1f, duration: duration));
        showSequence.Join(shinning.rectTransform.DOScale(new Vector3(1, 1, 1), duration));
        showSequence.InsertCallback(atPosition: duration / 2.5f, callback: () =>
        {
            //To show Image
            Sequence centerImagePop = DOTween.Sequence();
            centerImagePop.Append(centerImage.DOFade(endValue: 1f, duration: duration / 3).SetEase(Ease.OutBack));
            centerImagePop.Join(centerImage.rectTransform.DOScale(new Vector3(1, 1, 1), duration: duration / 3).SetEase(Ease.OutBack));
        });

        if (isAutoClaim)
        {
            AutoClaim();
        }
    }

    private void InitImageAlpha(Image image)
    {
        Color color = image.color;
        color.a = 0f;
        image.color = color;
    }

    private void InitImageScale(Image image, float scale)
    {
        Vector3 currentScale = image.rectTransform.localScale;
        currentScale.x = scale;
        currentScale.y = scale;
        currentScale.z = scale;
        image.rectTransform.localScale = currentScale;
    }

    private void AutoClaim()
    {
        Timer.Schedule(2.5f, () =>
        {
            OnClaim();
        }, this);
    }

    public void OnClaim()
    {
        CanvasGroup canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        // The callback runs only after the 0.3 s fade completes and the panel is deactivated.
        canvasGroup.DOFade(0, 0.3f).OnComplete(()=>
        {
            this.gameObject.SetActive(false);
            onClaimAction();
        });
    }

}
