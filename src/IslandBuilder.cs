/*
 * Draws the island's upgradeable items with sprites for their current levels, which it takes from
 * IslandUpgradeManager. It shows one man object per Man level. When the upgrade-level event fires,
 * it spawns a build animation at the upgraded item and refreshes that item's sprite or the men.
 */
using UnityEngine;
using UnityEngine.Events;

public class IslandBuilder : MonoBehaviour
{
    [SerializeField] private SpriteRenderer        tree;
    [SerializeField] private SpriteRenderer        house;
    [SerializeField] private SpriteRenderer        lighthouse;
    [SerializeField] private SpriteRenderer        boat;
    [SerializeField] private GameObject[]          men;

    [SerializeField]
    private GameObject buildIslandAnimPrefab = null;

    private int                                     upgradeLevel;

    /// <summary>
    /// Reads IslandUpgradeManager.Instance, which is assigned in that manager's Awake, so the
    /// manager must already exist in the scene.
    /// </summary>
    void Start()
    {
        AdjustItemSprite(tree, IslandUpgradeItemType.Tree);
        AdjustItemSprite(house, IslandUpgradeItemType.House);
        AdjustItemSprite(lighthouse, IslandUpgradeItemType.Lighthouse);
        AdjustItemSprite(boat, IslandUpgradeItemType.Boat);
        AdjustMenSprites();
        
        Reg.OnUpgradeLevelChanged.AddListener(OnUpgradeLevelChanged);
    }

    private void OnDestroy() {
        Reg.OnUpgradeLevelChanged.RemoveListener(OnUpgradeLevelChanged);
    }

    private void OnUpgradeLevelChanged(int typeValue) {
        // The event carries the enum as an int, and it is cast back here.
        var type = (IslandUpgradeItemType)typeValue;
        if (type == IslandUpgradeItemType.Man) {
            int newManLevel = IslandUpgradeManager.Instance.GetItemLevel(IslandUpgradeItemType.Man);
            // The new level, minus one, indexes the newly added man. For example, level 3 targets
            // men[2]. The animation is skipped when the array has no slot for that index, but the
            // sprites are still adjusted.
            if (newManLevel - 1 < men.Length) {
                var builderAnim = Instantiate(buildIslandAnimPrefab, transform);
                builderAnim.transform.position = men[newManLevel - 1].transform.position;
            }
            AdjustMenSprites();
        } else {
            // Types with no matching renderer return null, so nothing is animated or changed for
            // them.
            var renderer = GetItemSpriteRenderer(type);
            if (renderer != null) {
                var builderAnim = Instantiate(buildIslandAnimPrefab, transform);
                builderAnim.transform.position = renderer.gameObject.transform.position;
                AdjustItemSprite(renderer, type);
            }
        }
    }

    private void AdjustItemSprite(SpriteRenderer spriteRenderer, IslandUpgradeItemType itemType) {
        // A level with no matching sprite yields null, which clears the renderer's sprite.
        spriteRenderer.sprite = IslandUpgradeManager.Instance.GetItemCurrentLevelSprite(itemType);
    }

    private SpriteRenderer GetItemSpriteRenderer(IslandUpgradeItemType itemType) {
        SpriteRenderer renderer = null;
        switch (itemType) {
            case IslandUpgradeItemType.Tree: {
                renderer = tree;
                break;
            }
            case IslandUpgradeItemType.House: {
                renderer = house;
                break;
            }
            case IslandUpgradeItemType.Lighthouse: {
                renderer = lighthouse;
                break;
            }
            case IslandUpgradeItemType.Boat: {
                renderer = boat;
                break;
            }
            case IslandUpgradeItemType.Man: {
                break;
            }
        }
        return renderer;
    }

    private void AdjustMenSprites() {
        // The Man level is used as the number of men to show. For example, level 2 activates
        // men[0] and men[1]. Levels beyond the array length stop at its end, and men are only ever
        // switched on here.
        int manCount = IslandUpgradeManager.Instance.GetItemLevel(IslandUpgradeItemType.Man);
        // 按照男人的数量设置, 从0开始计数
        for (int i = 0; i < manCount; i++) {
            if (i >= men.Length)
                break;
            men[i].SetActive(true);
        }
    }
}
