/*
 * Handles the player's beasts, kept as an id-to-level map. Buying spends diamonds for a random id;
 * upgrading spends money through LevelUp; choosing sets the active beast, but only to an id the
 * player owns.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task <List <Item> > BuyTherion()
        {
            if (!Pay((int)ItemType.钻石, GameTables.Const("神兽钻石")))
            {
                return(null);
            }
            // Next's upper bound is exclusive, so ids run from 1 to the 神兽数 constant inclusive.
            var id = Random.Shared.Next(1, GameTables.Const("神兽数") + 1);
            // TryAdd keeps the current level of an id already owned, and the diamonds are still
            // spent.
            Data.playerServerData.therions.TryAdd(id, 1);
            return(new List <Item> { new Item(id, 1) });
        }

        public async Task UpgradeTherion(int therionID)
        {
            if (Data.playerServerData.therions.ContainsKey(therionID))
            {
                LevelUp(Data.playerServerData.therions, therionID, (int)ItemType.金钱, GameTables.Const("神兽升级金币"));
            }
        }

        public async Task <bool> ChooseTherion(int therionID)
        {
            if (!Data.playerServerData.therions.ContainsKey(therionID))
            {
                return(false);
            }
            Data.playerServerData.therion = therionID;
            return(true);
        }
    }
}
