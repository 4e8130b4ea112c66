/// <summary>
/// Runs stage, ranking and sky-island calls, each against new clients. Stages: after chapter 1 is
/// opened, starting 2 returns -1 and starting 1 returns 95. The end reward's first item count is
/// 100, a sweep of 1 gives one entry and a sweep of 99 gives null, and gold ends at 1200. Rankings:
/// levels 1000 and 999 are set on the loop, so the second player sits at index 1 with rank 2.
/// </summary>
public class StageRankSkyTests
{
    [Fact]
    public void Stages()
    {
        using var c = new Client();
        c.Call("Openchapter", 1);
        Assert.Equal(-1, (int)c.Call("StartSanxiaoBattle", 2));
        Assert.Equal(95, (int)c.Call("StartSanxiaoBattle", 1));
        Assert.Equal(100, (int)c.Call("EndSanxiaoBattle", 1, null, 1, null, null)["items"][0]["count"]);
        Assert.Single(c.Call("SweepBattle", 1, 1, false));
        Assert.Equal(JTokenType.Null, c.Call("SweepBattle", 1, 99, false).Type);
        Assert.Equal(1200, (int)c.Call("GetPlayerInfo")["gold"]);
    }

    [Fact]
    public void Rankings()
    {
        using var a = new Client();
        using var b = new Client();
        Service.Do(() => (a.Player.Data.playerServerData.level, b.Player.Data.playerServerData.level) = (1000, 999)).Wait();
        Assert.Equal(b.Account, (long)a.Call("GetEarlyLevelRank")[1]["playerid"]);
        Assert.Equal(2, (int)b.Call("GetEarlyCurrentLevelRank")[0]["rank"]);
        Assert.Single(a.Call("GetRankList", 0, 0, 1));
    }

    [Fact]
    public void SkyIsland()
    {
        using var c = new Client();
        Assert.True(c.Ok("ChooseSkyMode", 1, 2));
        Assert.False(c.Ok("ChooseSkyMode", 1, 3));
        Assert.True(c.Ok("AbortSkyMode", 1));
    }
}
