namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task CallBoss() => throw new NotImplementedException();
        public Task <List <Chest> > KillBoss() => throw new NotImplementedException();
        public Task ClickBox(List <Item> item) => throw new NotImplementedException();
        public Task <List <Item> > FasterUnlockChest(int chestId, int money, int id) => throw new NotImplementedException();
        public Task UnlockLocksmiths(int id) => throw new NotImplementedException();
        public Task UnlockChest(int chestId, int id) => throw new NotImplementedException();
        public Task <List <Item> > OpenChest(int chestId, int id) => throw new NotImplementedException();
        public Task AddChest(List <Chest> chest) => throw new NotImplementedException();
    }
}
