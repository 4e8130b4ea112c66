/*
 * Runs the arena for a player. PvPMatch picks the opponent whose DivisionCount is closest and
 * counts one daily attempt. It stores the pending match, which PvPResult needs before it accepts
 * an outcome. PvPResult moves both players' scores, recomputes their Division from 段位标准 and
 * appends a record for each side. It also marks the PVP rank dirty and pays the reward on a win.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task <PVPShipInfo> GetPVPShipInfoBuUid(int uid)
        {
            // Returns null for a uid that is not in AllPlayer.
            return(Dao.AllPlayer.GetValueOrDefault(uid)?.Data.playerServerData.ship);
        }

        public async Task <PVPShipInfo> GetPvPShipInfoByUID(int sid, int uid)
        {
            // Looks up by uid only; sid takes no part in the result.
            return(await GetPVPShipInfoBuUid(uid));
        }

        public async Task BuyPvPCount()
        {
            if (Pay((int)ItemType.钻石, GameTables.Const("竞技场次数钻石")))
            {
                // Runs only after payment succeeds. It passes -1 to the same Daily counter that
                // PvPMatch reads with 0 and raises with 1.
                Daily("竞技场", -1);
            }
        }

        public async Task <PvPMatch> PvPMatch()
        {
            var mine  = Data.pvpinfo.DivisionCount;
            // Nearest score wins. With mine 100 and others at 90 and 115, 90 is picked (10 against
            // 15). OrderBy is stable, so ties go to the first player in dictionary order.
            var other = Dao.AllPlayer.Values.Where(p => p != this).OrderBy(p => Math.Abs(p.Data.pvpinfo.DivisionCount - mine)).FirstOrDefault();
            // Returns null when no other player exists or the daily limit is reached, and then no
            // attempt is counted.
            if (other == null || Daily("竞技场", 0) >= GameTables.Const("竞技场次数"))
            {
                return(null);
            }
            Daily("竞技场", 1);
            // Stores the match so that PvPResult can check the reported opponent against it.
            return(Data.playerServerData.pvpMatch = new Server.Protocol.PvPMatch { uid = other.PID, name = other.Data.playerInfo.name });
        }

        private void PvPMove(HDPlayer player, PvPRecord record)
        {
            var pvp = player.Data.pvpinfo;
            // Scores never go below zero. Count 5, step 20 and a loss give max(0, -15) = 0.
            pvp.DivisionCount = Math.Max(0, pvp.DivisionCount + (record.win ? 1 : -1) * GameTables.Const("竞技场积分"));
            // Picks the highest ID whose Demand is at or below the score. Max throws if no row
            // qualifies.
            pvp.Division      = GameTables.段位标准.Where(d => d.Demand <= pvp.DivisionCount).Max(d => d.ID);
            player.Data.playerServerData.pvpRecords.Add(record);
        }

        public async Task <List <Item> > PvPResult(PvPMatch battle, bool win)
        {
            var other = Dao.AllPlayer.GetValueOrDefault(battle.uid);
            // Accepts a result only for the pending match.
            if (Data.playerServerData.pvpMatch?.uid != battle.uid || other == null)
            {
                return(null);
            }
            // Cleared before the moves, so a repeat report for the same match returns null.
            Data.playerServerData.pvpMatch = null;
            PvPMove(this, new Server.Protocol.PvPRecord { uid = other.PID, name = other.Data.playerInfo.name, win = win });
            // The opponent gets the mirrored outcome and a record that names this player.
            PvPMove(other, new Server.Protocol.PvPRecord { uid = PID, name = Data.playerInfo.name, win = !win });
            Dao.rankListDirty[(int)RankType.PVP战力] = true;
            return(win ? AddItems(GameTables.Constant("竞技场奖励")) : new List <Item>());
        }

        public async Task <List <PvPRecord> > PvPRecord()
        {
            return(Data.playerServerData.pvpRecords);
        }

        public async Task HonorExchange(int id)
        {
            Buy(5, id);
        }

        public async Task <PvPPlayerInfo> GetPvPInfo()
        {
            return(Data.pvpinfo);
        }
    }
}
