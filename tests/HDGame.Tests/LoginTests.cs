/// <summary>
/// Covers signing in: a new account creating a role, a second sign-in to the same account,
/// reloading a known player from the database, refusing an unknown account, and the rules on icons,
/// names and titles.
/// </summary>
public class LoginTests
{
    [Fact]
    public void NewAccountGetsTheGiftAndARole()
    {
        using var client = new Client();
        Assert.True((bool)client.Login["result"]);
        // The first name is refused with a null result; the role is then made as Hero with icon 2,
        // which GetPlayerInfo reads back below.
        Assert.Equal(JTokenType.Null, client.CallOn("IGameService", "CreateRole", "系统管理员", 1).Type);
        Assert.Equal("Hero", (string)client.CallOn("IGameService", "CreateRole", "Hero", 2)["playerInfo"]["name"]);
        var info = client.Call("GetPlayerInfo");
        Assert.Equal((1000, 100, 2), ((int)info["gold"], (int)info["diamond"], (int)info["icon"]));
        // The account row stores the address the agent reports for the client, here the loopback
        // one.
        Assert.Equal("127.0.0.1", Service.Scalar <string>("select ip v from account where uid=@p0;", client.Account));
        Assert.Equal(100, Service.Scalar <int>("select diamond v from playerinfo where uid=@p0;", client.Account));
    }

    [Fact]
    public void SecondLoginKicksTheFirst()
    {
        using var first  = new Client();
        using var second = new Client(first.Account);
        // The first client should get a push, then the relogin kick, then nothing more.
        Assert.Equal("OnUnknownError", (string)first.Next()["push"]);
        Assert.Equal("relogin", (string)first.Next()["kick"]);
        Assert.Null(first.Next());
        Thread.Sleep(300);
        Assert.Equal(first.Account, (long)second.Call("GetPlayerInfo")["uid"]);
        Assert.True(Service.Get(() => second.Player.Online).Result);
    }

    [Fact]
    public void KnownPlayerLoadsWhatItHadAndUnknownAccountIsRefused()
    {
        long account;
        using (var client = new Client())
        {
            client.Call("SetNewGuideNumber", 7);
            account = client.Account;
        }
        // Waits until the player is offline and newGuide 7 is saved, then drops the player from
        // memory, so the next sign-in must load it from the database.
        Service.Until(() => !HDPlayer.GetPlayer(account).Online && Service.Scalar <int>("select newGuide v from playerinfo where uid=@p0;", account) == 7);
        Service.Do(() => Dao.AllPlayer.Remove(account)).Wait();
        using var again = new Client(account);
        Assert.Equal(7, (int)again.Call("GetPlayerInfo")["newGuide"]);
        // Account 7 is expected to be refused, and no player is kept for it.
        using var unknown = new Client(7);
        Assert.NotNull(unknown.Login["error"]);
        Assert.False(HDPlayer.HasPlayer(7));
    }

    [Fact]
    public void PlayerCallsKeepTheirRules()
    {
        using var client = new Client();
        Assert.False((bool)client.Call("SetPlayerIcon", 9));
        Assert.True((bool)client.Call("SetPlayerIcon", 3));
        Assert.True((bool)client.Call("ChangeUserName", "First"));
        Assert.False((bool)client.Call("ChangeUserName", "Second"));
        Assert.Equal(-1, (int)client.Call("RechangeUserName", "GM大人"));
        Assert.Equal(50, (int)client.Call("RechangeUserName", "Second"));
        Assert.Equal(0, (int)client.Call("RechangeUserName", "Third"));
        Assert.Equal(-1, (int)client.Call("RechangeUserName", "Fourth"));
        Assert.False((bool)client.Call("ChooseTitle", 2));
        Assert.True((bool)client.Call("ChooseTitle", 1));
        client.Call("PostLog", "hello");
        Assert.Equal(1000, (int)client.Call("test")["Item1"]);
        Assert.Equal(0, (int)client.Call("GetInfoState")[0]);
        var info = client.Call("LoginInit")["playerInfo"];
        // Third answered 0 and is the name LoginInit returns, so a 0 from RechangeUserName still
        // renames, while Fourth's -1 did not.
        Assert.Equal(("Third", 3, 1), ((string)info["name"], (int)info["icon"], (int)info["title"]));
    }
}
