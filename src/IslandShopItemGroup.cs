/*
 * Shows one upgrade type's items as a row and works out each item's state from that type's current
 * level. It handles the item-upgrade event: it charges the next item's price, raises the level,
 * refreshes the row, and then broadcasts the level change.
 */
using UnityEngine;

public class IslandShopItemGroup : MonoBehaviour {

    [SerializeField] private IslandShopItem[] shopItems;
    private IslandUpgradeGroupData groupData;

    void Start () {
        Reg.OnItemUpgradeEvent.AddListener(OnItemUpgrade);

    }

    void OnDestroy()
    {
        Reg.OnItemUpgradeEvent.RemoveListener(OnItemUpgrade);
    }

    public void SetGroupData(IslandUpgradeGroupData groupData)
    {
        this.groupData = groupData;
        int currentLevel = IslandUpgradeManager.Instance.GetItemLevel(groupData.type);
        // Only as many entries as both arrays hold are filled. Extra prefab slots keep whatever
        // they showed before.
        for(int i = 0; i < shopItems.Length && i < groupData.items.Length; i++)
        {
            IslandShopItem item = shopItems[i];
            IslandUpgradeItemData itemData = groupData.items[i];
            //状态： 解锁，未解锁，待解锁
            IslandShopItemState state = IslandShopItemState.Locked;
            // With current level 2, items 0 and 1 are Unlocked, item 2 is ToBeUnlocked, and the
            // rest are Locked.
            if(i < currentLevel)
            {
                state = IslandShopItemState.Unlocked;
            }else if (i == currentLevel)
            {
                state = IslandShopItemState.ToBeUnlocked;
            }
            item.SetItemData(groupData.type, itemData, state);
        }
    }

    void OnItemUpgrade(int typeValue)
    {
        IslandUpgradeItemType type = (IslandUpgradeItemType)typeValue;
        // Every group receives the event, and only the group whose type matches goes on.
        if (type != groupData.type) return;
        int currentLevel = IslandUpgradeManager.Instance.GetItemLevel(type);
        // At max level, when currentLevel equals the item count, nothing happens.
        if (currentLevel < groupData.items.Length)
        {
            // The level doubles as the index of the next item. For example, level 2 charges
            // items[2].coins.
            int neededCoins = groupData.items[currentLevel].coins;
            // Too few coins ends the handler silently, with no charge and no event.
            if(neededCoins > GameRecord.CoinsVolume)
            {
                return;
            }
            GameRecord.CostCoins(neededCoins);
            IslandUpgradeManager.Instance.UpgradeItemLevel(type);
            // The row is refreshed before the broadcast, since listeners such as the shop dialog
            // may close and destroy it.
            SetGroupData(groupData);

            Reg.OnUpgradeLevelChanged.Invoke(typeValue);
        }
    }
}
