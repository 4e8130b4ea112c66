/// <summary>
/// Runs NewDay and PetChange through Service.Cmd and checks the in-memory players and the database
/// rows afterwards. The first test writes the same loot and arena values to the database and to
/// memory, puts a home and a guild in place, and brings the season one day short of its end. A
/// single NewDay then rolls the loot, clears the daily counters, mails the season rewards and
/// starts a new season. The second test inserts old-form pet rows and checks their converted form.
/// </summary>
public class NewDayTests
{
    [Fact]
    public void NewDayRollsTheLootResetsTheDayAndEndsTheSeason()
    {
        using var top      = new Client();
        using var second   = new Client();
        using var unranked = new Client();
        DatabaseMysql.ExecuteSQL("update pvpdata set Division=2, DivisionCount=400 where uid=@p0; update playerinfo set oldGuMuId=2, lootJinBi=7, gumuId=3, jinBi=10 where uid=@p0;",
                                 top.Account);
        var resetNum = Global.ResetNum;
        Service.Do(() =>
        {
            var pvp = top.Player.Data.pvpinfo;
            (pvp.Division, pvp.DivisionCount) = (2, 400);
            pvp = second.Player.Data.pvpinfo;
            (pvp.Division, pvp.DivisionCount) = (1, 150);
            var info = top.Player.Data.playerInfo;
            (info.oldGuMuId, info.lootJinBi, info.gumuId, info.jinBi) = (2, 7, 3, 10);
            top.Player.Data.activityInfo.dailyRecharge = 30;
            Home.Homes[top.Account]                    = new Home { uid = top.Account, battleCount = 3 };
            Guild.Guilds[3]                            = new Guild { id = 3, donateCount = 5 };
            Global.PvPSeasonDays                       = GameTables.PvPSeasonDays - 1;
            Service.Cmd.NewDay();
        }).Wait();
        var mine = top.Player.Data.playerInfo;
        // The loot fields shift one step: the old 2 and 7 move to lootedGuMuId and lootedJinBi,
        // the current 3 and 10 move to oldGuMuId and lootJinBi, and gumuId and jinBi become 0.
        Assert.Equal((2, 7, 3, 10, 0, 0), (mine.lootedGuMuId, mine.lootedJinBi, mine.oldGuMuId, mine.lootJinBi, mine.gumuId, mine.jinBi));
        // The shift must also be saved: the row is found only with jinBi 0 and lootedJinBi 7, and
        // it holds lootJinBi 10.
        Assert.Equal(10, Service.Scalar <int>("select lootJinBi v from playerinfo where uid=@p0 and jinBi=0 and lootedJinBi=7;", top.Account));
        // The 7 gold in the mail is the lootJinBi set before NewDay.
        Assert.Contains(top.Player.Data.mails, m => m.title == "古墓争夺战奖励" && m.items.Single().id == (int)ItemType.金币 && m.items[0].count == 7);
        Assert.Equal(0, (int)top.Push("OnClearDataWhenNewDay")["args"][0]["activityInfo"]["dailyRecharge"]);
        Assert.Equal((0, 0), (Home.Homes[top.Account].battleCount, Guild.Guilds[3].donateCount));
        // With PvPSeasonDays one short, NewDay ends the season and the counter restarts at 0,
        // while ResetNum goes up by one.
        Assert.Equal((resetNum + 1, 0), (Global.ResetNum, Global.PvPSeasonDays));
        var boxes = new[] { top, second, unranked }.Select(c => c.Player.Data.mails.Where(m => m.title == "竞技场赛季").SelectMany(m => m.items).Select(i => i.id)).ToArray();
        // Division 2 with 400 points gets 9101 and 9203, division 1 with 150 gets 9102 and 9202,
        // and the unranked player gets none; the points then fall to 300 and 100.
        Assert.Equal(new[] { 9101, 9203 }, boxes[0]);
        Assert.Equal(new[] { 9102, 9202 }, boxes[1]);
        Assert.Empty(boxes[2]);
        Assert.Equal((300, 100), (top.Player.Data.pvpinfo.DivisionCount, second.Player.Data.pvpinfo.DivisionCount));
        Assert.Equal(300, Service.Scalar <int>("select DivisionCount v from pvpdata where uid=@p0;", top.Account));
    }

    [Fact]
    public void PetChangeConvertsTheStoredPets()
    {
        DatabaseMysql.ExecuteSQL("insert into pet (uid, petList, equipPetList) values (901, '[101,103]', '[503]'), (902, '', '[201]');");
        Service.Do(() => Service.Cmd.PetChange()).Wait();
        var pets = DatabaseMysql.QueryObjects <pet>("select * from pet where uid>900 and uid<903 order by uid;");
        // Row 901 had pets 101 and 103 and equipped 503. After conversion it holds three unlocked
        // entries and equips 501, and row 902, with an empty pet list, gets only 201.
        Assert.Equal("[{\"ID\":101,\"Level\":1,\"Step\":1},{\"ID\":101,\"Level\":30,\"Step\":3},{\"ID\":501,\"Level\":40,\"Step\":4}]", JSON.Serialize(pets[0].unlockPet));
        Assert.Equal(new[] { 501 }, pets[0].equipPetList);
        Assert.Equal("[{\"ID\":201,\"Level\":1,\"Step\":1}]", JSON.Serialize(pets[1].unlockPet));
        // The old petList column is cleared once converted.
        Assert.Null(Service.Scalar <string>("select petList v from pet where uid=901;"));
    }
}
