/*
 * Keeps tower progress in the towerInfo object reached through the Tower property. floor is the
 * current floor, level is the best cleared floor, battle is the floor in progress, and auto and
 * autoTime hold the sweep state. StartTowerBattle records a battle that TowerBattleWin or
 * TowerBattleLose then closes. A loss sets hp to 0, which blocks new starts until Treatment. An
 * auto sweep pays out floors up to auto once autoTime has passed. Paid actions call Pay with
 * either the diamond id or the literal item id 6.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        /// <summary>
        /// Each access rereads towerInfo, so a replaced object is seen at once.
        /// </summary>
        private TowerLoginInfo Tower
        {
            get
            {
                return(Data.playerServerData.towerInfo);
            }
        }

        public async Task <TowerLoginInfo> ReturnTowerInfo()
        {
            return(Tower);
        }

        public async Task StartTowerBattle(int level)
        {
            // A start is refused silently if the floor is more than one above floor, if hp is 0,
            // or if the Daily count has reached the constant.
            if (level <= Tower.floor + 1 && Tower.hp > 0 && Daily("塔", 0) < GameTables.Const("塔次数"))
            {
                Tower.battle = level;
            }
        }

        public async Task <List <TowerMonster> > TowerBattleLose(TowerInfo towerInfo, BattleDataRecive getdata)
        {
            // Closes whatever battle was set and stores the monster list the caller sent.
            Tower.battle   = 0;
            Tower.hp       = 0;
            Tower.monsters = towerInfo.monsters;
            Daily("塔", 1);
            return(Tower.monsters);
        }

        public async Task <TowerBattleResult> TowerBattleWin(TowerInfo towerinfo, BattleDataRecive getdata)
        {
            // The row comes from the battle recorded at start, not from an argument. If no row
            // matches, nothing changes.
            var row = GameTables.塔.Find(t => t.ID == Tower.battle);
            if (row == null)
            {
                return(null);
            }
            // floor moves to the won floor, but level only rises: winning floor 3 after clearing
            // 10 keeps level at 10.
            Tower.floor    = row.ID;
            Tower.level    = Math.Max(Tower.level, row.ID);
            Tower.battle   = 0;
            Tower.monsters = null;
            return(new TowerBattleResult { items = AddItems(row.Reward) });
        }

        public async Task <TowerInfo> StartAutoTower(ushort floorCount)
        {
            if (floorCount > Tower.level || Tower.auto > 0)
            {
                return(null);
            }
            Tower.auto     = floorCount;
            // The time scales with floors: 5 floors at a 2-minute constant finish 10 minutes from
            // now.
            Tower.autoTime = DateTime.Now.AddMinutes(floorCount * GameTables.Const("扫塔分钟"));
            return(new TowerInfo { level = floorCount });
        }

        public async Task <AutoTowerResult> GetAutoTowerItems()
        {
            if (Tower.auto == 0 || Tower.autoTime > DateTime.Now)
            {
                return(null);
            }
            // Calls AddItems once for each row with ID up to auto, in table order, and collects
            // every item.
            var items = GameTables.塔.Where(t => t.ID <= Tower.auto).SelectMany(t => AddItems(t.Reward)).ToList();
            Tower.auto = 0;
            return(new AutoTowerResult { items = items });
        }

        public async Task <Item> FasterAutoTower()
        {
            var cost = new Item((int)ItemType.钻石, GameTables.Const("扫塔加速钻石"));
            if (Tower.auto == 0 || !Pay(cost.id, cost.count))
            {
                return(null);
            }
            // Setting autoTime to now makes GetAutoTowerItems ready at once. The cost is returned
            // as an Item.
            Tower.autoTime = DateTime.Now;
            return(cost);
        }

        public async Task Treatment()
        {
            if (Pay(6, GameTables.Const("塔治疗")))
            {
                // Sets hp to 100 whatever its prior value.
                Tower.hp = 100;
            }
        }

        public async Task BuyBuff(int buffid)
        {
            if (Pay(6, GameTables.Const("塔Buff价")))
            {
                Tower.buffs.Add(buffid);
            }
        }

        public async Task RemoveBuff(int buffid)
        {
            Tower.buffs.Remove(buffid);
        }

        public async Task <List <TowerMissonData> > BackLevel(int level)
        {
            // The floor can move back to any cleared floor from 1 to level.
            if (level < 1 || level > Tower.level)
            {
                return(null);
            }
            Tower.floor = level;
            return(GameTables.塔.Where(t => t.ID <= level).Select(t => new TowerMissonData { id = t.ID }).ToList());
        }

        public async Task AddItemInTower()
        {
            if (Pay(6, GameTables.Const("塔道具价")))
            {
                AddItems(new List <Item> { new Item(GameTables.Const("塔道具"), 1) });
            }
        }

        public async Task BuyTowerBattle()
        {
            if (Pay((int)ItemType.钻石, GameTables.Const("塔次数钻石")))
            {
                // Calls Daily with -1 after Pay succeeds.
                Daily("塔", -1);
            }
        }

        public async Task UpgradeTowerItem(int itemId)
        {
            if (Has(itemId, 1))
            {
                // Gated on Has, and the LevelUp result is ignored.
                LevelUp(Tower.items, itemId, 6, GameTables.Const("塔道具升级"));
            }
        }
    }
}
