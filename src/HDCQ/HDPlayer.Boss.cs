/*
 * Runs the boss and chest cycle. CallBoss arms a flag, and KillBoss consumes it to add a random
 * chest. Chests fill a limited number of slots and are numbered one above the highest id.
 * UnlockChest assigns a locksmith and sets the time when the chest opens. OpenChest pays the 宝箱
 * Reward once that time has passed; FasterUnlockChest pays diamonds to move the time to now.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task CallBoss()
        {
            Data.playerServerData.boss = true;
        }

        public async Task <List <Chest> > KillBoss()
        {
            var data = Data.playerServerData;
            if (!data.boss)
            {
                return(null);
            }
            data.boss = false;
            data.killBossCount++;
            // Picks the chest type uniformly from the 宝箱 rows. AddChest drops it when every slot
            // is full.
            await AddChest(new List <Chest> { new Chest { type = GameTables.宝箱[Random.Shared.Next(GameTables.宝箱.Count)].ID } });
            return(data.chests);
        }

        public async Task ClickBox(List <Item> item)
        {
            // Accepts only money entries at or below the 点箱金币 cap; anything else is dropped
            // silently.
            AddItems(item.Where(i => i.id == (int)ItemType.金钱 && i.count <= GameTables.Const("点箱金币")).ToList());
        }

        public async Task AddChest(List <Chest> chest)
        {
            var chests = Data.playerServerData.chests;
            // Drops unknown chest types, and Take fills only the free slots. When the slots are
            // already full, the count is zero or less and nothing is added.
            foreach (var one in chest.Where(c => GameTables.宝箱.Any(r => r.ID == c.type)).Take(GameTables.Const("宝箱位数") - chests.Count))
            {
                // DefaultIfEmpty gives 0 for an empty list, so the first chest gets id 1.
                chests.Add(new Chest { id = chests.Select(c => c.id).DefaultIfEmpty().Max() + 1, type = one.type });
            }
        }

        public async Task UnlockLocksmiths(int id)
        {
            var locksmiths = Data.playerServerData.locksmiths;
            // Checks ownership before paying, so an owned locksmith is never charged twice.
            if (!locksmiths.Contains(id) && Pay((int)ItemType.钻石, GameTables.Const("锁匠钻石")))
            {
                locksmiths.Add(id);
            }
        }

        public async Task UnlockChest(int chestId, int id)
        {
            var chests = Data.playerServerData.chests;
            var chest  = chests.Find(c => c.id == chestId && c.locksmith == 0);
            // A locksmith is stored as id + 1, so 0 means not started; id 2 is stored as 3. Id 0
            // needs no purchase, and each locksmith can work on only one chest at a time.
            if (chest != null && (id == 0 || Data.playerServerData.locksmiths.Contains(id)) && !chests.Any(c => c.locksmith == id + 1))
            {
                chest.locksmith = id + 1;
                chest.time      = DateTime.Now.AddMinutes(GameTables.宝箱.Find(r => r.ID == chest.type).Minutes);
            }
        }

        public async Task <List <Item> > FasterUnlockChest(int chestId, int money, int id)
        {
            // Only started chests qualify. The money argument does not affect the price.
            var chest = Data.playerServerData.chests.Find(c => c.id == chestId && c.locksmith > 0);
            if (chest == null || !Pay((int)ItemType.钻石, GameTables.Const("加速钻石")))
            {
                return(null);
            }
            // Setting the time to now lets OpenChest's time check pass at once.
            chest.time = DateTime.Now;
            return(await OpenChest(chestId, id));
        }

        public async Task <List <Item> > OpenChest(int chestId, int id)
        {
            var chest = Data.playerServerData.chests.Find(c => c.id == chestId && c.locksmith > 0 && c.time <= DateTime.Now);
            if (chest == null)
            {
                return(null);
            }
            // Removed before the reward is added, so the same chest cannot pay twice.
            Data.playerServerData.chests.Remove(chest);
            return(AddItems(GameTables.宝箱.Find(r => r.ID == chest.type).Reward));
        }
    }
}
