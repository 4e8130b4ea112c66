/*
 * Checks the work done by the server's minute timers. Each test writes rows into the recharge,
 * ban, notice, mail queue or activity tables, or sets in-memory values on the loop. Service.Tick
 * then fires the timers, and the test waits for pushes or polls the database and player state
 * through Service.Until. The Japan flag is switched back off within its own test.
 */
using Game;

public class TimerTests
{
    [Fact]
    public void RechargeIsCreditedOnce()
    {
        using var client = new Client();
        DatabaseMysql.ExecuteSQL("insert into recharge (uid, money, addDiamond) values (@p0, 6, 60);", client.Account);
        Service.Tick();
        // Adding 60 gives 160 in the pushed player info, so a new account starts with 100
        // diamonds.
        Assert.Equal(160, (int)client.Push("OnPlayerInfo")["args"][0]["diamond"]);
        Assert.Equal((1, 60), (client.Player.Data.playerInfo.vip, client.Player.Data.activityInfo.rechargeGift));
        // Once credited, the recharge row has state 1 and lastDiamond 160.
        Service.Until(() => Service.Scalar <int>("select lastDiamond v from recharge where uid=@p0 and state=1;", client.Account) == 160);
        // Setting state back to 0 and ticking again must leave diamonds at 160, so the row is not
        // credited twice.
        DatabaseMysql.ExecuteSQL("update recharge set state=0 where uid=@p0;", client.Account);
        Service.Tick();
        Service.Until(() => Service.Scalar <int>("select state v from recharge where uid=@p0;", client.Account) == 0 && client.Player.Data.playerInfo.diamond == 160);
    }

    [Fact]
    public void JapanRechargeTakesThePlatformsPoints()
    {
        using var client = new Client();
        Service.Do(() =>
        {
            Service.Cmd.SetJP(true);
            // Points are read from the host that Service started on port 19003.
            Service.Cmd.SetYahoo("http://127.0.0.1:19003");
        }).Wait();
        DatabaseMysql.ExecuteSQL("insert into recharge (uid, money, addDiamond) values (@p0, 6, 60);", client.Account);
        Service.Tick();
        Service.Until(() => Service.Scalar <int>("select state v from recharge where uid=@p0;", client.Account) == 1);
        Service.Do(() => Service.Cmd.SetJP(false)).Wait();
        Assert.Equal((0, 1), (client.Player.Data.playerInfo.diamond, client.Player.Data.playerServerData.limitedTypes[12]));
    }

    [Fact]
    public void BansKickMuteAndBlock()
    {
        using var banned = new Client();
        using var muted  = new Client();
        using var talker = new Client();
        // The first column is the ban type. Here 0 goes with the account that gets kicked, 1 with
        // the one whose chat returns null, and 2 with the loopback IP, which every client in these
        // tests uses.
        DatabaseMysql.ExecuteSQL("insert into ban values (0, @p0), (1, @p1), (2, '127.0.0.1');", banned.Account.ToString(), muted.Account.ToString());
        Service.Tick();
        Assert.Equal("玩家封禁", (string)banned.Push("kick")["kick"]);
        Service.Until(() => HDPlayer.IPBlockList.Count == 1);
        // The muted player's message gets null, and so does the talker's first message; the muted
        // player still receives other players' messages.
        Assert.Equal(JTokenType.Null, muted.Call("SendBibi", "hello").Type);
        Assert.Equal(JTokenType.Null, talker.Call("SendBibi", "卖外挂").Type);
        Assert.Equal("hi all", (string)talker.Call("SendBibi", "hi all").Last["content"]);
        Assert.Equal("hi all", (string)muted.Push("OnBibi")["args"][0]["content"]);
        // This client connects after the IP block is loaded, so its login on IGameService is
        // answered with a kick.
        using var blocked = new Client();
        blocked.CallOn("IGameService", "Login");
        Assert.Equal("IP封禁", (string)blocked.Push("kick")["kick"]);
        DatabaseMysql.ExecuteSQL("delete from ban;");
        Service.Tick();
        Service.Until(() => HDPlayer.IPBlockList.Count == 0);
    }

    [Fact]
    public void NoticeGoesOutOnceAsAMarquee()
    {
        using var client = new Client();
        DatabaseMysql.ExecuteSQL("insert into systemnotice (content, beginTime, `loop`, duration) values ('维护通知', now(), 3, 10);");
        Service.Tick();
        Assert.Equal("维护通知", (string)client.Push("OnZoumadeng")["args"][0]);
        // After the marquee is sent, the notice row moves to the Processing state.
        Service.Until(() => Service.Scalar <int>("select state v from systemnotice;") == (int)HDCQ.SystemNoticeState.Processing);
    }

    [Fact]
    public void QueuedMailReachesItsPlayerAndItsItemsAreTakenOnce()
    {
        long away;
        using (var client = new Client())
        {
            away = client.Account;
        }
        // Disposing the first client closes its socket. Waiting for it to go offline and then
        // dropping it from the loaded players means its mail must wait until it logs back in.
        Service.Until(() => !HDPlayer.GetPlayer(away).Online);
        Service.Do(() => Dao.AllPlayer.Remove(away)).Wait();
        using var online = new Client();
        // Both rows carry the same items: 5 of item 2, which takes diamonds from 100 to 105, and 2
        // of item 9001.
        DatabaseMysql.ExecuteSQL("insert into mailqueue (uid, title, content, items) values (@p0, 'gift', 'for you', @p2), (@p1, 'gift', 'for you', @p2);",
                                 online.Account, away, "[{\"id\":2,\"count\":5},{\"id\":9001,\"count\":2}]");
        Service.Tick();
        Service.Until(() => Service.Scalar <long>("select count(*) v from mailqueue where state=0;") == 0);
        var mail = online.Call("GetMail").Single();
        Assert.True((bool)online.Call("GetMailItem", (int)mail["id"]));
        // A second claim of the same mail returns false, so its items are given only once.
        Assert.False((bool)online.Call("GetMailItem", (int)mail["id"]));
        Assert.Equal(105, online.Player.Data.playerInfo.diamond);
        Assert.Equal(2, online.Player.Data.playerServerData.items.Single(i => i.id == 9001).count);
        using var back = new Client(away);
        Assert.Equal("gift", (string)back.Call("GetMail").Single()["title"]);
        Assert.True((bool)back.Call("GetAllMailItem"));
        Assert.False((bool)back.Call("GetAllMailItem"));
    }

    [Fact]
    public void ActivitiesClearTheirDataAndAnEndedSpendRankIsRewarded()
    {
        using var client = new Client();
        // A spent amount this large puts this player first in the spend ranking.
        Service.Do(() => client.Player.Data.activityInfo.spentAmount = 1000000).Wait();
        DatabaseMysql.ExecuteSQL("update activityinfo set rechargeGift=50 where uid=@p0;", client.Account);
        // Type 13 is current and at state 0, and type 22 ended a minute ago at state 1. After the
        // tick the states must sum to 3, and the ended ranking mails 300 as the first-place
        // reward.
        DatabaseMysql.ExecuteSQL("insert into activity (type, beginTime, endTime, state) values (13, now() - interval 1 hour, now() + interval 1 day, 0),"
                                 + " (22, now() - interval 1 day, now() - interval 1 minute, 1);");
        Service.Tick();
        client.Push("OnActivityState");
        // The tick must clear rechargeGift in the database, where it was set to 50 just above.
        Assert.Equal(0, Service.Scalar <int>("select rechargeGift v from activityinfo where uid=@p0;", client.Account));
        Assert.Contains(Dao.AllCurrentActivities, a => a.type == (int)ActivityType.累计充值);
        Assert.Contains(client.Player.Data.mails, m => m.content == "消费排行第1名奖励" && m.items[0].count == 300);
        Assert.Equal(3, Service.Scalar <long>("select sum(state) v from activity;"));
    }

    [Fact]
    public void MinuteUpdateTicksPlayersGuildsAndTheDay()
    {
        using var client = new Client();
        var resetNum = Global.ResetNum;
        Service.Do(() =>
        {
            // This guild exists only in memory; the minute update must write it to the guild
            // table.
            Guild.Guilds[2] = new Guild { id = 2, name = "tick" };
            Guild.Guilds[2].ClearDataWhenNewDay();
            // These times are pushed into the past so that one tick passes the sample interval and
            // the daily reset time. Physical is zeroed so that regeneration shows up.
            HDGameService.previousSample           = DateTime.Now.AddMinutes(-31);
            HDGameService.previous                 = DateTime.Now.AddMinutes(-2);
            GameTables.DailyResetTime              = DateTime.Now.AddMinutes(-1).TimeOfDay;
            client.Player.Data.playerInfo.physical = 0;
        }).Wait();
        Service.Tick();
        Service.Until(() => client.Player.Data.playerInfo.physical > 0 && Global.ResetNum > resetNum);
        Service.Until(() => Service.Scalar <long>("select count(*) v from guild where id=2;") == 1);
        Service.Do(() => Service.Cmd.LoadTable(Service.Root + "src/tables")).Wait();
        // The sample time now falls within the last minute, so the tick took a new sample.
        Assert.True(HDGameService.previousSample > DateTime.Now.AddMinutes(-1));
    }
}
