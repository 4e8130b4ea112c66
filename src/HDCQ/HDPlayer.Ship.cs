namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task BuyCannon(int cannonid) => throw new NotImplementedException();
        public Task EquipCannon(int canid) => throw new NotImplementedException();
        public Task BuyAmmunition(int ammunition) => throw new NotImplementedException();
        public Task UpgradeBoat(List <Item> materialList, int gold) => throw new NotImplementedException();
    }
}
