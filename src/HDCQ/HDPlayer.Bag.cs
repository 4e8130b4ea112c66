/*
 * Serves the player's bag and chosen battle items. It sells items for gold at their 道具 Price and
 * opens an item into the contents listed in its 道具 Reward, scaled by how many are opened.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task <List <Item> > GetItems()
        {
            return(Data.playerServerData.items);
        }

        public async Task <List <int> > GetBattleItems()
        {
            return(Data.playerServerData.battleItems);
        }

        public async Task <bool> SetBattleItems(int[] arrs)
        {
            // The count limit comes from the 常量 table. A valid array replaces the list as a copy.
            if (arrs.Length > GameTables.Const("战斗道具数"))
            {
                return(false);
            }
            Data.playerServerData.battleItems = arrs.ToList();
            return(true);
        }

        public async Task UseBattleItems(int itemid)
        {
            Pay(itemid, 1);
        }

        public async Task <List <Item> > GetFixedPresents(int presentId)
        {
            return(ChangeItem(presentId, 1));
        }

        public async Task <bool> SellItems(Item[] ids)
        {
            if (!Pay(ids))
            {
                return(false);
            }
            // Gold gained is Price × count, summed: two items of price 5 and one of price 8 give
            // 18.
            Data.playerInfo.gold += ids.Sum(item => GameTables.道具.Find(i => i.ID == item.id).Price * item.count);
            return(true);
        }

        public List <Item> ChangeItem(int id, int count)
        {
            // The rewards are computed before paying, so an unknown id throws before anything is
            // taken. "1:10" opened three times gives (1,30).
            var items = GameTables.Items(GameTables.道具.Find(i => i.ID == id).Reward).Select(i => new Item(i.id, i.count * count)).ToList();
            // If payment fails, it returns null and nothing is added.
            if (!Pay(id, count))
            {
                return(null);
            }
            AddItems(items);
            return(items);
        }
    }
}
