namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <List <Item> > GetItems() => throw new NotImplementedException();
        public Task <List <int> > GetBattleItems() => throw new NotImplementedException();
        public Task <bool> SetBattleItems(int[] arrs) => throw new NotImplementedException();
        public Task UseBattleItems(int itemid) => throw new NotImplementedException();
        public Task <List <Item> > GetFixedPresents(int presentId) => throw new NotImplementedException();
        public Task <bool> SellItems(Item[] ids) => throw new NotImplementedException();
        public List <Item> ChangeItem(int id, int count) => throw new NotImplementedException();
    }
}
