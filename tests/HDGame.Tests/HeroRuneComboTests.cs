/// <summary>
/// Steps one client through forging, upgrading, equipping and selling equipment, buying, equipping
/// and starring skins, and unlocking rune slots. A null or false answer marks a refused call, such
/// as setting a rune before UnlockRuneSlot.
/// </summary>
public class HeroRuneComboTests
{
    [Fact]
    public void HeroesEquipmentAndSkins()
    {
        using var c = new Client();
        Assert.Equal(JTokenType.Null, c.Call("Forge", 2, 1002).Type);
        var equip = (int)c.Call("Forge", 1, 1)["id"];
        Assert.True(c.Ok("UpgradeEquip", equip) && c.Ok("Equip", equip));
        Assert.Equal(30, (int)c.Call("SellEquip", equip)[0]["count"]);
        var skin = (int)c.Call("NewBuySkin", 1)["id"];
        c.Call("BuySkin", 2, 3);
        Assert.True(c.Ok("EquipSkin", skin, 0, false));
        Assert.Equal(1, (int)c.Call("ShengXing", skin, false));
        // Takes skin + 1 as the id of the skin bought by BuySkin above.
        Assert.True(c.Ok("SkinStarInherit", skin, skin + 1));
        Assert.Equal(skin, (int)c.Call("GetTeamInfo")[0]["skin"]);
        Assert.Equal(-1, (int)c.Call("ShengXing", skin, true));
    }

    [Fact]
    public void RunesAndComboSkills()
    {
        using var c = new Client();
        c.Give(5001, 1);
        Assert.False(c.Ok("SetRuneItem", 1, 0, 5001));
        Assert.True(c.Ok("UnlockRuneSlot", 0, 1) && c.Ok("SetRuneItem", 1, 0, 5001));
        Assert.Equal(4, (int)c.Call("UpgradeRuneItemOneKey", 5001)["level"]);
        Assert.False(c.Ok("UpgrateComboSkill", 1));
    }
}
