/// <summary>
/// Walks one client through tower play. A win after starting 2 returns null, while a win on 1 gives
/// a first item count of 10, and a loss returns one entry. After treatment, buff 3 and a hastened
/// auto tower, the auto items give 10, and the final state is hp 100, first buff 3 and 90 diamonds.
/// </summary>
public class TowerTests
{
    [Fact]
    public void Tower()
    {
        using var c = new Client();
        c.Call("StartTowerBattle", 2);
        Assert.Equal(JTokenType.Null, c.Call("TowerBattleWin", null, null).Type);
        c.Call("StartTowerBattle", 1);
        Assert.Equal(10, (int)c.Call("TowerBattleWin", null, null)["items"][0]["count"]);
        c.Call("StartTowerBattle", 2);
        Assert.Single(c.Call("TowerBattleLose", new TowerInfo { monsters = new List <TowerMonster> { new TowerMonster() } }, null));
        c.Call("Treatment");
        c.Call("BuyBuff", 3);
        c.Call("StartAutoTower", 1);
        c.Call("FasterAutoTower");
        Assert.Equal(10, (int)c.Call("GetAutoTowerItems")["items"][0]["count"]);
        var tower = c.Call("ReturnTowerInfo");
        Assert.Equal((100, 3, 90), ((int)tower["hp"], (int)tower["buffs"][0], c.Player.Data.playerInfo.diamond));
    }
}
