/*
 * Keeps the player's heroes, equipment, skins and wenZhang ids in the lists held by
 * Data.playerServerData and changes them in place. Purchases and upgrades call Pay first and
 * change state only when it returns true; otherwise they return null, false or nothing. Equipment
 * and skins share the EquipInfo type and the NewEquip helper. GetTeamInfo fills the hero list with
 * one entry per table row, and the skin and rune code then looks heroes up in that list.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task <List <HeroInfo> > GetTeamInfo()
        {
            var heroes = Data.playerServerData.heroes;
            // Adds a HeroInfo only for table rows whose ID has no entry yet, so a second call adds
            // nothing. The stored list itself is returned and extended.
            heroes.AddRange(GameTables.英雄.Where(r => !heroes.Any(h => h.id == r.ID)).Select(r => new HeroInfo { id = r.ID }).ToList());
            return(heroes);
        }

        private EquipInfo NewEquip(List <EquipInfo> list, int type, int hero)
        {
            // The new id is the largest id in that list plus one, or 1 for an empty list because
            // DefaultIfEmpty yields 0. For example, ids 3 and 7 give 8. A removed id comes back
            // only if it was the maximum.
            var equip = new EquipInfo { id = list.Select(e => e.id).DefaultIfEmpty().Max() + 1, type = type, hero = hero };
            list.Add(equip);
            return(equip);
        }

        public async Task <EquipInfo> Forge(int id, int item)
        {
            var row = GameTables.装备.Find(e => e.ID == id);
            // The cost is the row's Cost items plus one unit of the given item. If no row matches,
            // row is null and this line throws.
            if (!Pay(GameTables.Items(row.Cost).Append(new Item(item, 1)).ToList()))
            {
                return(null);
            }
            // New equipment gets the table ID as its type and starts with hero 0.
            return(NewEquip(Data.playerServerData.equips, id, 0));
        }

        public async Task <EquipInfo> PromoteEquip(int id, Item[] arrs)
        {
            var equip = Data.playerServerData.equips.Find(e => e.id == id);
            if (equip == null || !Pay(arrs))
            {
                return(null);
            }
            equip.star++;
            return(equip);
        }

        public async Task <bool> UpgradeEquip(int id)
        {
            var equip = Data.playerServerData.equips.Find(e => e.id == id);
            // The gold cost grows with level: at level 2 it is the constant times 3.
            if (equip == null || !Pay((int)ItemType.金钱, GameTables.Const("装备升级金币") * (equip.level + 1)))
            {
                return(false);
            }
            equip.level++;
            return(true);
        }

        public List <EquipInfo> GetEquips()
        {
            return(Data.playerServerData.equips);
        }

        public bool Equip(int id)
        {
            var equip = Data.playerServerData.equips.Find(e => e.id == id);
            if (equip == null)
            {
                return(false);
            }
            // The hero comes from the equipment's table row, not from the caller.
            equip.hero = GameTables.装备.Find(e => e.ID == equip.type).Hero;
            return(true);
        }

        public List <Item> SellEquip(int id)
        {
            var equip = Data.playerServerData.equips.Find(e => e.id == id);
            if (equip == null)
            {
                return(null);
            }
            // The entry is removed before the row's Sell items go to AddItems, and that call's
            // result is returned.
            Data.playerServerData.equips.Remove(equip);
            return(AddItems(GameTables.装备.Find(e => e.ID == equip.type).Sell));
        }

        public async Task BuySkin(int skinId, int heroId)
        {
            // Calls the one-argument overload, then replaces the hero that the skin table assigned
            // with heroId.
            var skin = await BuySkin(skinId);
            if (skin != null)
            {
                skin.hero = heroId;
            }
        }

        public async Task <EquipInfo> BuySkin(int type)
        {
            var row = GameTables.皮肤.Find(s => s.ID == type);
            if (!Pay((int)ItemType.钻石, row.Price))
            {
                return(null);
            }
            return(NewEquip(Data.playerServerData.skins, type, row.Hero));
        }

        public bool EquipSkin(int skinId)
        {
            var skin = Data.playerServerData.skins.Find(s => s.id == skinId);
            // A missing skin makes skin?.hero null, which equals no hero id, so the call returns
            // false. GetTeamInfo may add heroes as a side effect.
            var hero = GetTeamInfo().Result.Find(h => h.id == skin?.hero);
            if (hero == null)
            {
                return(false);
            }
            hero.skin = skinId;
            return(true);
        }

        public List <EquipInfo> GetSkins()
        {
            return(Data.playerServerData.skins);
        }

        public async Task <int> ShengXing(int skin, bool useItem)
        {
            var equip = Data.playerServerData.skins.Find(s => s.id == skin);
            // useItem chooses the payment: one unit of the item whose id is a table constant, or a
            // constant amount of diamonds. The method returns -1 on failure and the new star count
            // on success.
            if (equip == null || !(useItem ? Pay(GameTables.Const("升星道具"), 1) : Pay((int)ItemType.钻石, GameTables.Const("升星钻石"))))
            {
                return(-1);
            }
            return(++equip.star);
        }

        public async Task <bool> SkinStarInherit(int source, int target)
        {
            var skins = Data.playerServerData.skins;
            var from  = skins.Find(s => s.id == source);
            var to    = skins.Find(s => s.id == target);
            if (from == null || to == null)
            {
                return(false);
            }
            // Stars move rather than copy, and the source drops to 0. If source and target are the
            // same skin, the star count ends at 0.
            to.star   = from.star;
            from.star = 0;
            return(true);
        }

        public async Task <bool> BuyWenZhangSkin(int id)
        {
            var owned = Data.playerServerData.wenZhang;
            // An id already owned is rejected before Pay is reached.
            if (owned.Contains(id) || !Pay((int)ItemType.钻石, GameTables.Const("文章钻石")))
            {
                return(false);
            }
            owned.Add(id);
            return(true);
        }

        public async Task <bool> ChangeWenZhangSkin(int id)
        {
            if (!Data.playerServerData.wenZhang.Contains(id))
            {
                return(false);
            }
            Data.playerServerData.wenZhangSkin = id;
            return(true);
        }
    }
}
