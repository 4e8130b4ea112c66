namespace HDCQ
{
    public partial class HDPlayer
    {
        public Task <List <Shop> > GetShop() => throw new NotImplementedException();
        public Task <bool> BuyShopItem(int id) => throw new NotImplementedException();
        public Task <MysteryShopInfo> RefreshMysteryShop(bool refresh) => throw new NotImplementedException();
        public Task <bool> BuyMysteryShopItem(int itemId) => throw new NotImplementedException();
        public Task <bool> BuyTianQiShopItem(int id) => throw new NotImplementedException();
        public Task <bool> BuyGuBiShopItem(int id) => throw new NotImplementedException();
        public Task <bool> BuyTowerShopItem(int id) => throw new NotImplementedException();
    }
}
