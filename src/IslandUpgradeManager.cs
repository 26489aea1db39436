/*
 * Loads the island upgrade configuration from a JSON TextAsset and keeps each item type's level in
 * a record cached on disk. It answers level, sprite and icon queries for the shop and the island
 * view. Instance is assigned at the end of Awake, after both the config and the levels are ready,
 * and each upgrade saves the record again.
 */
using UnityEngine;

[System.Serializable]
public class IslandUpgradeConfig {
    public IslandUpgradeGroupData[] groups;
}

[System.Serializable]
public class IslandUpgradeGroupData
{
    public string name;
    public IslandUpgradeItemType type;
    public IslandUpgradeItemData[] items;
}

[System.Serializable]
public class IslandUpgradeItemData
{
    public int coins;

    /// <summary>
    /// Excluded from serialization, so this is never read from the JSON. It is filled in Awake.
    /// </summary>
    [System.NonSerialized]
    public int level;

}

[System.Serializable]
public class IslandItemSpritePair
{
    public IslandUpgradeItemType itemType;
    public Sprite[] sprites;
    public Sprite[] unlockedIcons;
    public Sprite[] shadeIcons;
}


[System.Serializable]
public class IslandItemUpgradeLevel
{
    public int islandLevel;
    public int boatLevel;
    public int treeLevel;
    /// <summary>
    /// Holds the Man level. No default is given for it below, so it starts at 0 while the other
    /// items start at 1.
    /// </summary>
    public int sitckmanLevel;
    public int lighthouseLevel;
}

public class IslandUpgradeManager : MonoBehaviour {

    public static IslandUpgradeManager Instance { get; private set; }
    private const string RECORD_FILE = "iiul.dt";
    [SerializeField] private TextAsset configText;

    /// <summary>
    /// For each item type, these sprite arrays are indexed by level minus one.
    /// </summary>
    [SerializeField] private IslandItemSpritePair[] itemSpriteses;

    private IslandUpgradeConfig config;
    private IslandItemUpgradeLevel upgradeLevels;
    

    void Awake()
    {
        config = JsonUtility.FromJson<IslandUpgradeConfig>(configText.text);
        foreach( IslandUpgradeGroupData group in config.groups)
        {
            for (int i = 0; i < group.items.Length; i++ )
            {
                IslandUpgradeItemData item = group.items[i];
                // Levels are 1-based, so item index 0 gets level 1.
                item.level = i + 1;
            }
        }
        upgradeLevels = CacheUtil<IslandItemUpgradeLevel>.Load(RECORD_FILE);
        // With no saved record, tree, island, lighthouse and boat start at level 1.
        if( upgradeLevels == null )
        {
            upgradeLevels = new IslandItemUpgradeLevel();
            upgradeLevels.treeLevel = 1;
        upgradeLevels.islandLevel = 1;
        upgradeLevels.lighthouseLevel = 1;
        upgradeLevels.boatLevel = 1;
        }
        Instance = this;
    }

    public IslandUpgradeGroupData[] GetUpgradeGroups()
    {
        return config.groups;
    }

    public Sprite GetItemLevelIcon(IslandUpgradeItemType itemType, int level)
    {
        IslandItemSpritePair pair = CollectionHelper.Find<IslandItemSpritePair>(itemSpriteses, x => x.itemType == itemType);
        int currentLevel = GetItemLevel(itemType);
        if (pair != null)
        {
            // Levels up to one past the current level use the unlocked icons, and higher levels
            // use shade icons. For example, at current level 2, levels 1 to 3 are unlocked and
            // level 4 is shaded.
            bool isToBeUnlocked = level > currentLevel + 1;
            Sprite[] sprites = isToBeUnlocked ? pair.shadeIcons : pair.unlockedIcons;
            // Level 1 maps to index 0. Level 0 or any level past the array returns null.
            if (level - 1 >= 0 && level - 1 < sprites.Length)
            {
                return sprites[level-1];
            }
        }
        return null;
    }

    public Sprite GetItemLevelSprite(IslandUpgradeItemType itemType, int level)
    {
        IslandItemSpritePair pair = CollectionHelper.Find<IslandItemSpritePair>(itemSpriteses, x => x.itemType == itemType);
        if (pair != null)
        {
            Sprite[] sprites = pair.sprites;
            if (level - 1 >= 0 && level - 1 < sprites.Length)
            {
                return sprites[level - 1];
            }
        }
        return null;
    }

    public Sprite GetItemCurrentLevelSprite(IslandUpgradeItemType itemType)
    {
        return GetItemLevelSprite(itemType, GetItemLevel(itemType));
    }

    public int GetItemLevel( IslandUpgradeItemType itemType )
    {
        switch(itemType)
        {
            // The House type is stored in the islandLevel field.
            case IslandUpgradeItemType.House:
                return upgradeLevels.islandLevel;
            case IslandUpgradeItemType.Boat:
                return upgradeLevels.boatLevel;
            case IslandUpgradeItemType.Tree:
                return upgradeLevels.treeLevel;
            case IslandUpgradeItemType.Man:
                return upgradeLevels.sitckmanLevel;
            case IslandUpgradeItemType.Lighthouse:
                return upgradeLevels.lighthouseLevel;
            // Types not listed here report level 0.
            default:
                return 0;
        }
    }

    public void UpgradeItemLevel(IslandUpgradeItemType itemType)
    {
        switch (itemType)
        {
            case IslandUpgradeItemType.House:
                upgradeLevels.islandLevel++;
                break;
            case IslandUpgradeItemType.Boat:
                upgradeLevels.boatLevel++;
                break;
            case IslandUpgradeItemType.Tree:
                upgradeLevels.treeLevel++;
                break;
            case IslandUpgradeItemType.Man:
                upgradeLevels.sitckmanLevel++;
                break;
            case IslandUpgradeItemType.Lighthouse:
                upgradeLevels.lighthouseLevel++;
                break;
        }
        // Saves after every call, even for a type that changed nothing.
        Save();
    }

    private void Save()
    {
        try
        {
            CacheUtil<IslandItemUpgradeLevel>.Save(upgradeLevels, RECORD_FILE);

        }
        catch (System.Exception e)
        {
            // A failed save is reported as an event and swallowed, and the in-memory levels stay
            // as they are.
            PlatformUtils.ReportEvent("save_failed", RECORD_FILE, e.Message);
        }
    }
}
