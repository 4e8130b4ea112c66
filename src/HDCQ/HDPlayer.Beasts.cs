namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <List <Item> > BuyTherion() => throw new NotImplementedException();
        public Task UpgradeTherion(int therionID) => throw new NotImplementedException();
        public Task <bool> ChooseTherion(int therionID) => throw new NotImplementedException();
    }
}
