namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task ClickMoneyBox(int money, int exp) => throw new NotImplementedException();
        public Task SaveMoneyBox(int gold, int exp) => throw new NotImplementedException();
        public Task <bool> UpgradeMoneyBox() => throw new NotImplementedException();
        public Task <Item> CollectMoney() => throw new NotImplementedException();
        public Task <MoneyTree> GetMoneyTree() => throw new NotImplementedException();
        public Task <int> ShakeMoneyTree() => throw new NotImplementedException();
    }
}
