/*
 * Every member here throws NotImplementedException as soon as it is called. None is async, so the
 * Task-returning members throw at the call itself and never return a faulted Task, and an awaiting
 * caller sees the exception from the call expression. No member reads or writes Data.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <GuMuInfo> EnterGuMu(int mapId) => throw new NotImplementedException();
        public Task <List <Item> > FireGuMuMining(int hang, int lie) => throw new NotImplementedException();
        public Task <List <Item> > PickGuMuMining(int hang, int lie) => throw new NotImplementedException();
        public Task <int> StartGuMuBattle(int gumuId) => throw new NotImplementedException();
        /// <summary>
        /// steps, isWin, getdata and digData are not read.
        /// </summary>
        public Task <BattleEndResult> EndGuMuBattle(List <sanxiaoStep> steps, int isWin, BattleDataRecive getdata, MiningDig digData) => throw new NotImplementedException();
        public Task <GuMuInfo> ResetCurrentGuMu() => throw new NotImplementedException();
        public Task <List <CSPvPRankData> > GetCSPvPMatchList() => throw new NotImplementedException();
        public Task <List <CSPvPRankData> > RefreshCSPvPMatchList() => throw new NotImplementedException();
        public Task <bool> BuyLootCount() => throw new NotImplementedException();
        public Task <bool> BuyGuMuFire() => throw new NotImplementedException();
        public Task <CSPvPMatch> CSPvPMatch(int sid, int uid) => throw new NotImplementedException();
        public Task <List <Item> > CSPvPResult(CSPvPMatch battle, bool win) => throw new NotImplementedException();
        public Task <List <CSPvPRankData> > GetLootedRankList() => throw new NotImplementedException();
        public Task <List <CSPvPRecord> > LootRecord() => throw new NotImplementedException();
    }
}
