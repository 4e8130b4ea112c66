/// <summary>
/// Drives bag, quest and shop calls through a fresh client in each test and checks which calls the
/// service grants or refuses. It covers a sale that names an item not held, a quest reward claimed
/// before and after progress, and shop purchases made before and after the needed items are given.
/// </summary>
public class BagQuestShopTests
{
    [Fact]
    public void Bag()
    {
        using var c = new Client();
        c.Give(1002, 2);
        Assert.False(c.Ok("SellItems", (object)new[] { new Item(1002, 1), new Item(1001, 1) }));
        Assert.True(c.Ok("SellItems", (object)new[] { new Item(1002, 1) }));
        // Of the 2 given, the refused mixed sale kept both and the good sale took 1, so the test
        // expects a count of 2 after ChangeItem with 1.
        Assert.Equal(2, (int)c.Call("ChangeItem", 1002, 1)[0]["count"]);
        Assert.Equal(1020, (int)c.Call("GetPlayerInfo")["gold"]);
    }

    [Fact]
    public void Quests()
    {
        using var c = new Client();
        c.Call("UpdateDailyQuestProgress", 1, 2);
        Assert.False(c.Ok("GetQuestsReward", 1));
        c.Call("UpdateDailyQuestProgress", 1, 9);
        Assert.True(c.Ok("GetQuestsReward", 1));
        Assert.False(c.Ok("GetQuestsReward", 1));
    }

    [Fact]
    public void Shops()
    {
        using var c = new Client();
        Assert.False(c.Ok("BuyTowerShopItem", 31));
        c.Give(6, 10);
        Assert.True(c.Ok("BuyTowerShopItem", 31) && c.Ok("BuyShopItem", 1));
        var id = (int)c.Call("RefreshMysteryShop", true)["ids"][0];
        Assert.True(c.Ok("BuyMysteryShopItem", id));
        Assert.False(c.Ok("BuyMysteryShopItem", id));
    }
}
