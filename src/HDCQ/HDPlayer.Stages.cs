/*
 * Runs stage battles against playerServerData. There, level is the highest cleared stage id,
 * chapters holds the opened chapters, and battle holds a stage that was started but not ended.
 * StartSanxiaoBattle charges stamina and records battle. EndSanxiaoBattle pays rewards only for a
 * win on that same id, then clears it. Sweeps and auto fights replay cleared stages for stamina,
 * and expeditions pay out on a timer.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public async Task <int> GetCurrentLevelID()
        {
            return(Data.playerServerData.level);
        }

        public async Task Openchapter(int id)
        {
            Data.playerServerData.chapters.Add(id);
        }

        public bool Stamina(int count)
        {
            if (Data.playerInfo.physical < count)
            {
                return(false);
            }
            Data.playerInfo.physical -= count;
            return(true);
        }

        public async Task <int> StartSanxiaoBattle(int battleId)
        {
            var data = Data.playerServerData;
            var row  = GameTables.关卡.Find(l => l.ID == battleId);
            // Any stage up to one past level may start; at level 5, stage 6 may start and stage 7
            // may not. Stamina is checked last, so a refused start costs nothing.
            if (battleId > data.level + 1 || !data.chapters.Contains(row.Chapter) || !Stamina(row.Physical))
            {
                return(-1);
            }
            data.battle = battleId;
            return(Data.playerInfo.physical);
        }

        public async Task <BattleEndResult> EndSanxiaoBattle(int missionId, List <sanxiaoStep> steps, int isWin, BattleDataRecive getdata, MiningDig digData)
        {
            var data = Data.playerServerData;
            // steps, getdata and digData are not read.
            if (isWin != 1 || data.battle != missionId)
            {
                return(null);
            }
            data.battle = 0;
            // Max keeps level from dropping when an older stage is replayed.
            data.level  = Math.Max(data.level, missionId);
            return(new BattleEndResult { items = AddItems(GameTables.关卡.Find(l => l.ID == missionId).Reward) });
        }

        public async Task <List <BattleEndResult> > SweepBattle(int battleId, int sweepCount, bool useItem)
        {
            var row = GameTables.关卡.Find(l => l.ID == battleId);
            // Only cleared stages can be swept, and the full stamina is charged at once: 3 sweeps
            // of a 6-stamina stage need 18.
            if (row == null || battleId > Data.playerServerData.level || !Stamina(row.Physical * sweepCount))
            {
                return(null);
            }
            // Calls AddItems once per sweep and keeps each result separately.
            return(Enumerable.Range(0, sweepCount).Select(i => new BattleEndResult { items = AddItems(row.Reward) }).ToList());
        }

        public async Task <int> StartAutoFight(int levelCount)
        {
            // Sweeps the highest cleared stage. A refused sweep becomes an empty list, so 0 is
            // returned.
            var fights = await SweepBattle(Data.playerServerData.level, levelCount, false) ?? new List <BattleEndResult>();
            Data.playerServerData.autoFight.AddRange(fights);
            return(fights.Count);
        }

        public async Task <List <BattleEndResult> > GetAutoFight()
        {
            var fights = Data.playerServerData.autoFight;
            // Swaps in a new list, so each stored result is handed out only once.
            Data.playerServerData.autoFight = new List <BattleEndResult>();
            return(fights);
        }

        public async Task <bool> BattleRevival(int count)
        {
            // The cost is count times the revival constant.
            return(Pay((int)ItemType.钻石, count * GameTables.Const("复活钻石")));
        }

        public async Task <bool> StartExpedition(int id)
        {
            var data = Data.playerServerData;
            if (data.expedition != 0 || !GameTables.远征.Any(e => e.ID == id))
            {
                return(false);
            }
            data.expedition     = id;
            // The start time is local time, which GetExpedition compares against DateTime.Now.
            data.expeditionTime = DateTime.Now;
            return(true);
        }

        public async Task <List <Item> > GetExpedition()
        {
            var data = Data.playerServerData;
            var row  = GameTables.远征.Find(e => e.ID == data.expedition);
            // The reward is ready once the start time plus the row's Minutes has passed. Claiming
            // it clears expedition so a new one can start.
            if (row == null || data.expeditionTime.AddMinutes(row.Minutes) > DateTime.Now)
            {
                return(null);
            }
            data.expedition = 0;
            return(AddItems(row.Reward));
        }

        public async Task <bool> BuyActivityBattleCount()
        {
            if (!Pay((int)ItemType.钻石, GameTables.Const("节日副本钻石")))
            {
                return(false);
            }
            Data.activityInfo.acBattleCount++;
            Data.activityInfo.acBattleBuyCount++;
            return(true);
        }
    }
}
