namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <List <HeroInfo> > GetTeamInfo() => throw new NotImplementedException();
        public Task <EquipInfo> PromoteEquip(int id, Item[] arrs) => throw new NotImplementedException();
        public Task <bool> UpgradeEquip(int id) => throw new NotImplementedException();
        public Task BuySkin(int skinId, int heroId) => throw new NotImplementedException();
        public bool EquipSkin(int skinId) => throw new NotImplementedException();
        public Task <bool> BuyWenZhangSkin(int id) => throw new NotImplementedException();
        public Task <bool> ChangeWenZhangSkin(int id) => throw new NotImplementedException();
        public Task <int> ShengXing(int skin, bool useItem) => throw new NotImplementedException();
        public Task <bool> SkinStarInherit(int source, int target) => throw new NotImplementedException();
        public Task <EquipInfo> Forge(int id, int item) => throw new NotImplementedException();
        public List <EquipInfo> GetEquips() => throw new NotImplementedException();
        public Task <EquipInfo> BuySkin(int type) => throw new NotImplementedException();
        public bool Equip(int id) => throw new NotImplementedException();
        public List <EquipInfo> GetSkins() => throw new NotImplementedException();
        public List <Item> SellEquip(int id) => throw new NotImplementedException();
    }
}
