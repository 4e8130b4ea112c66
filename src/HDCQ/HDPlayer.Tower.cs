namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <TowerLoginInfo> ReturnTowerInfo() => throw new NotImplementedException();
        public Task StartTowerBattle(int level) => throw new NotImplementedException();
        public Task <List <TowerMonster> > TowerBattleLose(TowerInfo towerInfo, BattleDataRecive getdata) => throw new NotImplementedException();
        public Task <TowerBattleResult> TowerBattleWin(TowerInfo towerinfo, BattleDataRecive getdata) => throw new NotImplementedException();
        public Task <TowerInfo> StartAutoTower(ushort floorCount) => throw new NotImplementedException();
        public Task <AutoTowerResult> GetAutoTowerItems() => throw new NotImplementedException();
        public Task Treatment() => throw new NotImplementedException();
        public Task BuyBuff(int buffid) => throw new NotImplementedException();
        public Task <List <TowerMissonData> > BackLevel(int level) => throw new NotImplementedException();
        public Task AddItemInTower() => throw new NotImplementedException();
        public Task RemoveBuff(int buffid) => throw new NotImplementedException();
        public Task BuyTowerBattle() => throw new NotImplementedException();
        public Task UpgradeTowerItem(int itemId) => throw new NotImplementedException();
        public Task <Item> FasterAutoTower() => throw new NotImplementedException();
    }
}
