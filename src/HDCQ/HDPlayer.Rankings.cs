/*
 * Builds ranking lists. Rank sorts every player in Dao.AllPlayer by a value and numbers them from
 * 1. GetRankList pages a cached list in Dao and re-sorts it first when its dirty flag is set.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        private static List <RankData> Rank(Func <HDPlayer, int> value)
        {
            var rank = 0;
            // rank is a captured counter that rises as Select runs, so ranks follow sort order and
            // tied players still get distinct ranks. value is called twice for each player.
            return(Dao.AllPlayer.Values.OrderByDescending(value).Select(p => new RankData { playerid = p.PID, name = p.Data.playerInfo.name, value = value(p), rank = ++rank }).ToList());
        }

        public async Task <List <RankData> > GetEarlyFightRank()
        {
            return(await GetRankList(RankType.PVP战力, 0, GameTables.Const("排行人数")));
        }

        public async Task <List <RankData> > GetEarlyLevelRank()
        {
            return(Rank(p => p.Data.playerServerData.level).Take(GameTables.Const("排行人数")).ToList());
        }

        public async Task <List <RankData> > GetEarlyCurrentLevelRank()
        {
            // Ranks every player, then keeps only the caller's own entry.
            return(Rank(p => p.Data.playerServerData.level).Where(r => r.playerid == PID).ToList());
        }

        public async Task <List <RankData> > GetTowerRank()
        {
            return(Rank(p => p.Data.playerServerData.towerInfo.level).Take(GameTables.Const("排行人数")).ToList());
        }

        public async Task <List <RankData> > GetRankList(RankType rankType, int page, int count)
        {
            if (Dao.rankListDirty[(int)rankType])
            {
                Dao.SortRank(rankType);
            }
            // Page 2 with count 10 skips 20 entries and takes up to 10.
            return(Dao.ranksList[(int)rankType].Skip(page * count).Take(count).ToList());
        }
    }
}
