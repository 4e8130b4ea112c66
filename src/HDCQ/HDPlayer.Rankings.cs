namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <List <RankData> > GetEarlyFightRank() => throw new NotImplementedException();
        public Task <List <RankData> > GetEarlyLevelRank() => throw new NotImplementedException();
        public Task <List <RankData> > GetEarlyCurrentLevelRank() => throw new NotImplementedException();
        public Task <List <RankData> > GetTowerRank() => throw new NotImplementedException();
        public Task <List <RankData> > GetRankList(RankType rankType, int page, int count) => throw new NotImplementedException();
    }
}
