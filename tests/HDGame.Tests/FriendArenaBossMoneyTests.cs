/// <summary>
/// Plays friend, arena, boss and chest, and money box and tree scenarios with one or two clients,
/// checking call results and the player data held in memory. Where a test sets that data directly,
/// it does so through Service.Do and waits before calling on.
/// </summary>
public class FriendArenaBossMoneyTests
{
    [Fact]
    public void Friends()
    {
        using var a = new Client();
        using var b = new Client();
        Assert.True(a.Ok("ApplyAddFriend", (int)b.Account));
        Assert.False(a.Ok("ApplyAddFriend", (int)b.Account));
        b.Call("AddFriend", (int)a.Account);
        a.Call("SendAllFriendsPhysical");
        b.Call("ReceiveFriendPhysical", (int)a.Account);
        Assert.Equal(105, b.Player.Data.playerInfo.physical);
    }

    [Fact]
    public void Arena()
    {
        using var a = new Client();
        using var b = new Client();
        Service.Do(() => (a.Player.Data.pvpinfo.DivisionCount, b.Player.Data.pvpinfo.DivisionCount) = (111, 111)).Wait();
        var match = a.Call("PvPMatch");
        Assert.Equal(10, (int)a.Call("PvPResult", match, true)[0]["count"]);
        // A second result for the same match comes back null, so a match is settled once.
        Assert.Equal(JTokenType.Null, a.Call("PvPResult", match, true).Type);
        // The opponent's record shows the match as a loss.
        Assert.False((bool)b.Call("PvPRecord")[0]["win"]);
    }

    [Fact]
    public void BossAndChests()
    {
        using var c = new Client();
        Assert.Equal(JTokenType.Null, c.Call("KillBoss").Type);
        c.Call("CallBoss");
        var chest = (int)c.Call("KillBoss")[0]["id"];
        c.Call("UnlockChest", chest, 0);
        Assert.NotEmpty(c.Call("FasterUnlockChest", chest, 10, 0));
        c.Call("UnlockLocksmiths", 1);
        Assert.Equal(40, c.Player.Data.playerInfo.diamond);
    }

    [Fact]
    public void Money()
    {
        using var c = new Client();
        c.Call("ClickMoneyBox", 900, 1);
        Assert.Equal(500, (int)c.Call("CollectMoney")["count"]);
        Assert.True(c.Ok("UpdateMoneyBox"));
        Service.Do(() => c.Player.Data.playerInfo.diamond = 0).Wait();
        // With diamonds at 0, the test expects 100 from each of three shakes and -1 from the
        // fourth.
        Assert.Equal(new[] { 100, 100, 100, -1 }, Enumerable.Range(0, 4).Select(i => (int)c.Call("ShakeMoneyTree")));
    }
}
