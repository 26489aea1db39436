/*
 * Drives the island upgrade shop through App commands and checks coins, saved item levels, shop
 * slot images and the island sprites that follow a purchase. Each test first reads the current
 * level from IslandUpgradeManager, so it holds whatever earlier tests bought. OpenShopWithCoins
 * then sets an exact coin balance and opens the shop from Home. Item builds the path of a shop
 * slot from the item type and a 1-based slot index. Price reads a cost from the manager's upgrade
 * groups, so the slot after level n costs Price(type, n). All tests share the App collection, so
 * they run one at a time against the same game state.
 */
using UnityEngine;
using Xunit;

[Collection("App")]
public class IslandTests
{
    /// <summary>
    /// Path of the repeated group objects inside the shop; Item appends a bracketed index to pick
    /// one group.
    /// </summary>
    const string Groups = "IslandShopDialog(Clone)/Panel/Content/IslandShopItemGroup(Clone)";

    static IslandUpgradeManager Manager => IslandUpgradeManager.Instance;

    /// <summary>
    /// Groups are counted from 1 while the enum value starts the count at 0, hence the +1; an enum
    /// value of 0 with index 3 gives the path ending in IslandShopItemGroup(Clone)[1]/Item3.
    /// </summary>
    static string Item(IslandUpgradeItemType type, int index) => Groups + "[" + ((int)type + 1) + "]/Item" + index;

    /// <summary>
    /// Levels index the group's items from 0, so the price printed on slot i is Price(type, i - 1).
    /// </summary>
    static int Price(IslandUpgradeItemType type, int level) => Manager.GetUpgradeGroups()[(int)type].items[level].coins;

    static void OpenShopWithCoins(int coins)
    {
        // Spends the difference so the balance ends at exactly the given amount before Home loads.
        GameRecord.CostCoins(GameRecord.CoinsVolume - coins);
        App.Load("Home");
        App.Run("click BuildButton");
    }

    [Fact]
    public void BuyingTheNextItemSpendsItsPriceRaisesTheLevelAndClosesTheShop()
    {
        int level = Manager.GetItemLevel(IslandUpgradeItemType.Tree);
        OpenShopWithCoins(10000);

        // Slot level + 1 is the next unbought item; at level 2 the click goes to Item3, priced
        // Price(Tree, 2).
        App.Run("click " + Item(IslandUpgradeItemType.Tree, level + 1));

        Assert.Equal(10000 - Price(IslandUpgradeItemType.Tree, level), GameRecord.CoinsVolume);
        Assert.Equal(level + 1, Manager.GetItemLevel(IslandUpgradeItemType.Tree));
        string screen = App.Run("screen");
        Assert.DoesNotContain("IslandShopDialog", screen);
        // The trailing space ends the sprite name, so Tree_1 cannot also match Tree_10.
        Assert.Contains("Island/Tree  sprite=Tree_" + (level + 1) + " ", screen);
    }

    [Fact]
    public void BuyingAManShowsOneMoreManWithABuildEffectThatRemovesItself()
    {
        int men = Manager.GetItemLevel(IslandUpgradeItemType.Man);
        OpenShopWithCoins(10000);

        App.Run("click " + Item(IslandUpgradeItemType.Man, men + 1));

        var man = GameObject.Find("Man" + (men + 1));
        Assert.NotNull(man);
        // Checks that exactly one new man appears, not two.
        Assert.Null(GameObject.Find("Man" + (men + 2)));
        Assert.Equal(man.transform.position, GameObject.Find("BuildEffect(Clone)").transform.position);
        // After 1.1 seconds the build effect must have removed itself.
        App.Run("wait 1.1");
        Assert.Null(GameObject.Find("BuildEffect(Clone)"));
    }

    [Fact]
    public void ShopShowsBoughtItemsCheckedTheNextPricedAndLaterOnesShaded()
    {
        OpenShopWithCoins(0);
        string screen = App.Run("screen");

        foreach (IslandUpgradeItemType type in System.Enum.GetValues(typeof(IslandUpgradeItemType)))
        {
            int level = Manager.GetItemLevel(type);
            // Five slots per group; at level 2, slots 1 and 2 show a checkmark, slot 3 shows its
            // icon and price, and slots 4 and 5 show the shade image and price.
            for (int i = 1; i <= 5; i++)
            {
                string item = Item(type, i);
                // The newline ends the match, so icon_1 cannot match icon_10.
                Assert.Contains(item + "/Icon  image=" + type + (i > level + 1 ? "_shade_" : "_icon_") + i + "\n", screen);
                Assert.Equal(i <= level, screen.Contains(item + "/Checkmark  image=checkmark"));
                Assert.Equal(i > level, screen.Contains(item + "/Price  text=\"" + Price(type, i - 1) + "\""));
            }
        }
    }

    [Fact]
    public void TooFewCoinsChangeNothingAndTheShopStaysOpen()
    {
        int level = Manager.GetItemLevel(IslandUpgradeItemType.Boat);
        int price = Price(IslandUpgradeItemType.Boat, level);
        // One coin short of the next item's price.
        OpenShopWithCoins(price - 1);

        App.Run("click " + Item(IslandUpgradeItemType.Boat, level + 1));

        Assert.Equal(price - 1, GameRecord.CoinsVolume);
        Assert.Equal(level, Manager.GetItemLevel(IslandUpgradeItemType.Boat));
        // The price label is still shown, so the slot stays unbought.
        Assert.Contains(Item(IslandUpgradeItemType.Boat, level + 1) + "/Price", App.Run("screen"));
    }

    [Fact]
    public void ClickingABoughtOrLockedItemDoesNothing()
    {
        int level = Manager.GetItemLevel(IslandUpgradeItemType.House);
        OpenShopWithCoins(100000);

        // Two clicks in one command string: the owned slot at level, then the locked slot two past
        // it.
        App.Run("click " + Item(IslandUpgradeItemType.House, level) + ";click " + Item(IslandUpgradeItemType.House, level + 2));

        // 100000 coins covers any price, so an unchanged balance shows both clicks were refused
        // for another reason than cost.
        Assert.Equal(100000, GameRecord.CoinsVolume);
        Assert.Equal(level, Manager.GetItemLevel(IslandUpgradeItemType.House));
        Assert.NotNull(GameObject.Find("IslandShopDialog(Clone)"));
    }

    [Fact]
    public void AfterARestartTheIslandShowsTheSavedLevels()
    {
        // Raises the level directly so there is a saved value to reload.
        Manager.UpgradeItemLevel(IslandUpgradeItemType.Lighthouse);
        int lighthouse = Manager.GetItemLevel(IslandUpgradeItemType.Lighthouse);
        int men = Manager.GetItemLevel(IslandUpgradeItemType.Man);
        GameObject old = Manager.gameObject;

        // A copy of the manager object is kept across scene loads and the old one destroyed before
        // Home loads; the levels read afterwards must match those saved before.
        Object.DontDestroyOnLoad(Object.Instantiate(old));
        Object.Destroy(old);
        App.Load("Home");

        Assert.Equal(lighthouse, Manager.GetItemLevel(IslandUpgradeItemType.Lighthouse));
        Assert.Equal(men, Manager.GetItemLevel(IslandUpgradeItemType.Man));
        Assert.Contains("Island/Lighthouse  sprite=Lighthouse_" + lighthouse + " ", App.Run("screen"));
    }

    [Fact]
    public void BackKeyClosesOnlyTheTopLiveDialog()
    {
        App.Load("Home");
        Dialog lower = DialogUtil.ShowDialog("IslandShopDialog");
        Dialog middle = DialogUtil.ShowDialog("IslandShopDialog");
        // The third dialog is destroyed at once, so middle is the top live dialog when the back
        // key is pressed.
        Object.Destroy(DialogUtil.ShowDialog("IslandShopDialog").gameObject);

        App.Run("key escape");
        // Unity's overloaded == treats a destroyed object as null, which is how a closed dialog is
        // detected.
        Assert.True(middle == null);
        Assert.False(lower == null);

        App.Run("key escape");
        Assert.True(lower == null);
    }
}
