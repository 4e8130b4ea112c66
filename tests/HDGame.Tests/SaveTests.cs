/// <summary>
/// Round-trips server state through the database. On the service loop it sets gold on one player, a
/// 40-character name on the other, two globals, a guild, a home, an auction row and an operation
/// log row, then runs save and captures the console. The log must report at least one success and
/// exactly one failure. Until waits for the saved resetNum to reach the global table. The test then
/// wipes memory, reloads each store from the database and checks that every value came back:
/// globals, guild membership, home, PvP rank entry, auction item and the account's username.
/// </summary>
public class SaveTests
{
    [Fact]
    public void SaveKeepsAllThatLaunchLoadsBack()
    {
        using var good = new Client();
        using var bad  = new Client();
        Service.Do(() =>
        {
            good.Player.Data.playerInfo.gold = 4321;
            bad.Player.Data.playerInfo.name  = new string('x', 40);
            Global.ResetNum                  = 42;
            Global.PvPSeasonDays             = 3;
            Guild.Guilds[1]                  = new Guild { id = 1, name = "g", members = { new GuildMember { uid = good.Account, guildId = 1 } } };
            Home.Homes[good.Account]         = new Home { uid = good.Account, battleCount = 2 };
            DatabaseMysql.ExecuteSQL("insert into auction values (1, @p0, 1, 10, 1);", good.Account);
            Dao.OperationLog(UserType.GameServer, 0, Operation.在线人数, "在线人数", 0, 5, 0, "", "");
        }).Wait();
        var log = ConsoleTests.Logged(() =>
        {
            Service.Do(() =>
            {
                Service.Cmd.save();
                Dao.AllPlayer.Add(0, good.Player);
            }).Wait();
            Service.Until(() => Global.ResetNum == Service.Scalar <int>("select resetNum v from global;"));
        });
        Assert.Matches("save finished, succeed: [1-9][0-9]*, failed: 1", log);
        Assert.Equal(4321, Service.Scalar <int>("select gold v from playerinfo where uid=@p0;", good.Account));
        Assert.NotEqual(0, Service.Scalar <long>("select count(*) v from operationlog where operation=2;"));
        Service.Do(() =>
        {
            bad.Player.Data.playerInfo.name = "bad";
            Global.ResetNum                 = Global.PvPSeasonDays = 0;
            Guild.Guilds.Clear();
            Home.Homes.Clear();
            Dao.AllPlayer.Remove(good.Account);
            Dao.AllPlayer.Remove(0);
            Global.LoadFromDatabase();
            Dao.LoadRankData();
            Dao.LoadAccounts();
            Guild.Load();
            Home.Load();
            AuctionHouse.Load();
        }).Wait();
        Assert.Equal((42, 3), (Global.ResetNum, Global.PvPSeasonDays));
        Assert.Equal(1, Guild.GetGuild(Guild.TotalMembers[good.Account].guildId).id);
        Assert.Equal(2, Home.Homes[good.Account].battleCount);
        Assert.Contains(Dao.ranksList[(int)RankType.PVP战力], r => r.playerid == good.Account);
        Assert.Equal(good.Account, AuctionHouse.Items.Single().uid);
        Assert.Equal("user" + good.Account, Dao.AllAccounts[good.Account]);
    }
}
