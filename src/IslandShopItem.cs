/*
 * Shows one shop entry, with the item's level icon and either its price or a checkmark depending
 * on its state. Clicking it raises the item-upgrade event with the item type, but only while the
 * item is the next one to unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class IslandShopItem : MonoBehaviour {

    [SerializeField] private Image itemImage;
    [SerializeField] private Image checkmarkImage;
    [SerializeField] private Text coinText;

    private IslandUpgradeItemType itemType;
    private IslandUpgradeItemData itemData;
    private IslandShopItemState itemState;
    

    public void SetItemData(IslandUpgradeItemType type, IslandUpgradeItemData itemData, IslandShopItemState state)
    {
        this.itemType = type;
        this.itemData = itemData;
        this.itemState = state;

        this.coinText.text = itemData.coins.ToString();
        // The icon choice also depends on the item's current level in IslandUpgradeManager, which
        // picks between unlocked and shaded icons.
        this.itemImage.sprite = IslandUpgradeManager.Instance.GetItemLevelIcon(type, itemData.level);
        this.itemImage.SetNativeSize();
        // Unlocked items show the checkmark and hide the price. Locked and ToBeUnlocked items show
        // the price.
        checkmarkImage.gameObject.SetActive(state == IslandShopItemState.Unlocked);
        coinText.gameObject.SetActive(state != IslandShopItemState.Unlocked);
    }


    public void OnItemClicked()
    {
        // Clicks on Locked or Unlocked items do nothing.
        if (itemState == IslandShopItemState.ToBeUnlocked)
        {
            Reg.OnItemUpgradeEvent.Invoke((int)itemType);
        }
    }
}
