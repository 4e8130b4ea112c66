/*
 * Handles rune slots on heroes, where runes holds one rune id per unlocked slot and a new slot
 * starts at 0. Rune levels are kept in runeLevels and raised through LevelUp with gold.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task <bool> UnlockRuneSlot(byte index, int heroId)
        {
            var hero = (await GetTeamInfo()).Find(h => h.id == heroId);
            // Slots open strictly in order: index must equal the current slot count, so with 2
            // slots only index 2 unlocks.
            if (hero == null || index != hero.runes.Count || !Pay((int)ItemType.钻石, GameTables.Const("符文槽钻石")))
            {
                return(false);
            }
            hero.runes.Add(0);
            return(true);
        }

        public async Task <bool> SetRuneItem(int heroId, byte index, int runeId)
        {
            var hero = (await GetTeamInfo()).Find(h => h.id == heroId);
            // Checks Has only; nothing is paid or removed when the rune is placed.
            if (hero == null || index >= hero.runes.Count || !Has(runeId, 1))
            {
                return(false);
            }
            hero.runes[index] = runeId;
            return(true);
        }

        public async Task <bool> UpgradeRuneItem(int runeId)
        {
            return(Has(runeId, 1) && LevelUp(Data.playerServerData.runeLevels, runeId, (int)ItemType.金钱, GameTables.Const("符文升级金币")));
        }

        public async Task <UpgradeRuneRet> UpgradeRuneItemOneKey(int runeId)
        {
            var ret = new UpgradeRuneRet();
            // Upgrades until a step returns false. count is the number of successful steps, and
            // level is read afterwards, 0 if the rune has no entry.
            while (await UpgradeRuneItem(runeId))
            {
                ret.count++;
            }
            ret.level = Data.playerServerData.runeLevels.GetValueOrDefault(runeId);
            return(ret);
        }
    }
}
