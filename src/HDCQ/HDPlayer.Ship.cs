/*
 * Updates the ship in playerServerData: the owned cannon ids, the equipped cannon, ammunition and
 * the boat level. Each purchase is gated on Pay, and because these methods return nothing, a
 * refusal is silent.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task BuyCannon(int cannonid)
        {
            var ship = Data.playerServerData.ship;
            // The price scales with the cannon id: id 3 costs three times the constant.
            if (!ship.cannons.Contains(cannonid) && Pay((int)ItemType.金钱, GameTables.Const("大炮金币") * cannonid))
            {
                ship.cannons.Add(cannonid);
            }
        }

        public async Task EquipCannon(int canid)
        {
            var ship = Data.playerServerData.ship;
            if (ship.cannons.Contains(canid))
            {
                ship.cannon = canid;
            }
        }

        public async Task BuyAmmunition(int ammunition)
        {
            if (Pay((int)ItemType.金钱, GameTables.Const("弹药金币") * ammunition))
            {
                Data.playerServerData.ship.ammunition += ammunition;
            }
        }

        public async Task UpgradeBoat(List <Item> materialList, int gold)
        {
            var ship = Data.playerServerData.ship;
            // The caller's gold must reach the constant times boat + 1. All the offered gold is
            // paid along with the materials, not just that minimum.
            if (gold >= GameTables.Const("船升级金币") * (ship.boat + 1) && Pay(materialList.Append(new Item((int)ItemType.金钱, gold)).ToList()))
            {
                ship.boat++;
            }
        }
    }
}
