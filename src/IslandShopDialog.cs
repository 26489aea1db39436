/*
 * The island shop dialog. On Show it registers on the dialog stack, builds one item group per
 * configured upgrade group, and animates a fading mask and a scaling panel. It closes itself
 * whenever the upgrade-level event fires.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class IslandShopDialog : Dialog {
    [SerializeField] private Image maskImage;
    [SerializeField] private RectTransform panelTransform;
    [SerializeField] private RectTransform contentTransform;
    [SerializeField] private IslandShopItemGroup shopGroupPrefab;

    void Start () {
        Reg.OnUpgradeLevelChanged.AddListener(OnUpgradeLevelChanged);
    }

    void OnDestroy()
    {
        Reg.OnUpgradeLevelChanged.RemoveListener(OnUpgradeLevelChanged);
    }

    public override void Show()
    {
        // Called first so the canvas is set up and the dialog is pushed before content is built.
        base.Show();
        InitializeShopItems();
        maskImage.SetAlpha(0);
        // Starts at 75% scale and alpha 0. The next lines tween to full scale and half alpha over
        // 0.25 seconds, with OutBack overshooting the scale.
        panelTransform.localScale = Vector3.one * 0.75f;
        maskImage.DOFade(0.5f, 0.25f);
        panelTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
    }

    void InitializeShopItems()
    {
        var groups = IslandUpgradeManager.Instance.GetUpgradeGroups();
        foreach(var group in groups)
        {
            // Groups are instantiated under contentTransform each time Show runs.
            var shopGroup = Instantiate(shopGroupPrefab, contentTransform);
            shopGroup.SetGroupData(group);
        }
    }

    void OnUpgradeLevelChanged(int typeValue)
    {
        // Any upgrade, whatever its type, closes the dialog.
        Close();
    }

    public override void Close() { 
        base.Close();
    }
}
