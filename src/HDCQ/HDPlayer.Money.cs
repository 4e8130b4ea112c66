/*
 * Moves gold through a box kept in playerServerData. ClickMoneyBox fills the box up to a cap that
 * grows with boxLevel. SaveMoneyBox and CollectMoney move box gold into playerInfo.gold. The money
 * tree grants gold, with its count read and bumped through Daily.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task ClickMoneyBox(int money, int exp)
        {
            var data = Data.playerServerData;
            // The cap is the constant times boxLevel + 1; with a constant of 100 at level 2, the
            // box stops at 300.
            data.boxGold  = Math.Min(data.boxGold + money, GameTables.Const("存钱罐容量") * (data.boxLevel + 1));
            data.boxExp  += exp;
        }

        public async Task SaveMoneyBox(int gold, int exp)
        {
            var data = Data.playerServerData;
            // Clamps the request to what the box holds; for example, asking for 50 from a box of
            // 30 moves 30.
            gold                  = Math.Min(gold, data.boxGold);
            data.boxGold         -= gold;
            data.boxExp          += exp;
            Data.playerInfo.gold += gold;
        }

        public async Task <bool> UpgradeMoneyBox()
        {
            if (!Pay((int)ItemType.钻石, GameTables.Const("存钱罐升级钻石") * (Data.playerServerData.boxLevel + 1)))
            {
                return(false);
            }
            Data.playerServerData.boxLevel++;
            return(true);
        }

        public async Task <Item> CollectMoney()
        {
            var gold = new Item((int)ItemType.金钱, Data.playerServerData.boxGold);
            // Passes the whole box, so all its gold goes to playerInfo.gold and the box ends at 0.
            await SaveMoneyBox(gold.count, 0);
            return(gold);
        }

        public async Task <MoneyTree> GetMoneyTree()
        {
            return(new MoneyTree { count = Daily("摇钱树", 0), free = GameTables.Const("摇钱树免费") });
        }

        public async Task <int> ShakeMoneyTree()
        {
            // Shaking is free while the Daily count is below the free constant. Beyond that, Pay
            // decides, and if it fails the method returns -1 without calling Daily.
            if (Daily("摇钱树", 0) >= GameTables.Const("摇钱树免费") && !Pay((int)ItemType.钻石, GameTables.Const("摇钱树钻石")))
            {
                return(-1);
            }
            Daily("摇钱树", 1);
            Data.playerInfo.gold += GameTables.Const("摇钱树金币");
            return(GameTables.Const("摇钱树金币"));
        }
    }
}
