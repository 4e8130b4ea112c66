namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <int> GetCurrentLevelID() => throw new NotImplementedException();
        public Task Openchapter(int id) => throw new NotImplementedException();
        public Task <int> StartSanxiaoBattle(int battleId) => throw new NotImplementedException();
        public Task <BattleEndResult> EndSanxiaoBattle(int missionId, List <sanxiaoStep> steps, int isWin, BattleDataRecive getdata, MiningDig digData) => throw new NotImplementedException();
        public Task <int> StartAutoFight(int levelCount) => throw new NotImplementedException();
        public Task <List <BattleEndResult> > GetAutoFight() => throw new NotImplementedException();
        public Task <bool> StartExpedition(int id) => throw new NotImplementedException();
        public Task <List <Item> > GetExpedition() => throw new NotImplementedException();
        public Task <bool> BattleRevival(int count) => throw new NotImplementedException();
        public Task <List <BattleEndResult> > SweepBattle(int battleId, int sweepCount, bool useItem) => throw new NotImplementedException();
        public Task <bool> BuyActivityBattleCount() => throw new NotImplementedException();
    }
}
