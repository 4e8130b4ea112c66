/*
 * Sells items from the shop table, where each row's Shop field separates shops 0 to 4, and Buy is
 * the shared purchase path. Shop 1 offers a random subset of rows, kept in
 * playerServerData.mysteryShop; it is drawn once and redrawn only on a paid refresh.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task <List <Shop> > GetShop()
        {
            return(GameTables.商店.ToList <Shop>());
        }

        private bool Buy(int shop, int id)
        {
            // Both ID and shop must match, so an ID that belongs to another shop fails.
            var row = GameTables.商店.Find(s => s.ID == id && s.Shop == shop);
            if (row == null || !Pay(row.Currency, row.Price))
            {
                return(false);
            }
            AddItems(new List <Item> { new Item(row.Item, row.Count) });
            return(true);
        }

        public async Task <bool> BuyShopItem(int id)
        {
            return(Buy(0, id));
        }

        public async Task <MysteryShopInfo> RefreshMysteryShop(bool refresh)
        {
            var shop = Data.playerServerData.mysteryShop;
            if (refresh && !Pay((int)ItemType.钻石, GameTables.Const("神秘商店刷新")))
            {
                return(null);
            }
            if (refresh || shop.ids == null)
            {
                // Ordering by random keys shuffles the rows, and the first N ids are kept.
                shop.ids = GameTables.商店.Where(s => s.Shop == 1).OrderBy(s => Random.Shared.Next()).Take(GameTables.Const("神秘商店数")).Select(s => s.ID).ToList();
            }
            return(shop);
        }

        public async Task <bool> BuyMysteryShopItem(int itemId)
        {
            var ids = (await RefreshMysteryShop(false)).ids;
            // A bought id is removed, so each offer can be bought once per draw.
            return(ids.Contains(itemId) && Buy(1, itemId) && ids.Remove(itemId));
        }

        public async Task <bool> BuyTianQiShopItem(int id)
        {
            return(Buy(2, id));
        }

        public async Task <bool> BuyTowerShopItem(int id)
        {
            return(Buy(3, id));
        }

        public async Task <bool> BuyGuBiShopItem(int id)
        {
            return(Buy(4, id));
        }
    }
}
