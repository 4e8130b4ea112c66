/*
 * Keeps the server's in-memory state (players, accounts, rank lists, loot ranks and buffered
 * operation logs) and writes rows to MySQL as reflection-built REPLACE statements. Rank lists are
 * first loaded from the database; SortRank then merges live player data into them, sorts them and
 * numbers them. The dirty flags record when a list needs that pass again. Operation logs pile up
 * in memory until SaveOperationLog flushes them in one batch. Global mirrors two counters kept in
 * the global table.
 */
using System.Reflection;

namespace HDCQ
{
    public static class Dao
    {
        public static Dictionary <long, HDPlayer> AllPlayer            = new Dictionary <long, HDPlayer>();
        public static Dictionary <long, string>   AllAccounts          = new Dictionary <long, string>();
        public static List <activity>             AllCurrentActivities = new List <activity>();
        /// <summary>
        /// Creates one list per RankType value, and callers index it with (int)type, so the enum's
        /// values must run from zero with no gaps.
        /// </summary>
        public static List <RankData>[]           ranksList            = Enum.GetValues <RankType>().Select(t => new List <RankData>()).ToArray();
        /// <summary>
        /// Every rank starts dirty. SortRank clears a flag, and PvPResult sets the PVP战力 flag
        /// again.
        /// </summary>
        public static bool[]                      rankListDirty        = ranksList.Select(r => true).ToArray();
        /// <summary>
        /// Both lists stay null until LoadLootRank or LoadLootedRank runs.
        /// </summary>
        public static List <CSPvPRankData>        LootRankList, LootedRankList;
        /// <summary>
        /// Filled by OperationLog and emptied by SaveOperationLog.
        /// </summary>
        private static List <operationlog>        operationLogs        = new List <operationlog>();

        public static string Replace(string table, object row, List <object> args)
        {
            var fields = row.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            var values = fields.Select(f =>
            {
                args.Add(f.GetValue(row));
                return("@p" + (args.Count - 1));
            }).ToList();
            return(string.Format("replace into `{0}` ({1}) values ({2});", table, string.Join(",", fields.Select(f => "`" + f.Name + "`")), string.Join(",", values)));
        }

        public static void SaveRows(string table, IEnumerable <object> rows)
        {
            var args = new List <object>();
            // string.Concat runs the lazy Select, so args is filled before ToArray below. All
            // statements go out as one batch with one parameter array.
            var sql  = string.Concat(rows.Select(row => Replace(table, row, args)));
            // With no rows the SQL is empty and the database is not called.
            if (sql != "")
            {
                DatabaseMysql.ExecuteSQL(sql, args.ToArray());
            }
        }

        public static Task <bool> IsPlayerExist(long uid)
        {
            // Runs the query synchronously and wraps the answer in an already completed Task.
            return(Task.FromResult(DatabaseMysql.QueryObjects <PlayerInfo>("select uid from playerinfo where uid=@p0;", uid).Count > 0));
        }

        public static void LoadAccounts()
        {
            // Replaces the whole map. Two account rows with the same uid make ToDictionary throw.
            AllAccounts = DatabaseMysql.QueryObjects <account>("select * from account;").ToDictionary(a => a.uid, a => a.username);
        }

        public static void LoadRankData()
        {
            // Replaces the list objects for these two ranks only. The PVP战力 rank takes
            // DivisionCount and Division, and the 消费排行 rank takes spentAmount. The other RankType
            // lists keep what they hold.
            ranksList[(int)RankType.PVP战力]  = DatabaseMysql.QueryObjects <RankData>("select p.uid playerid, p.name, d.DivisionCount value, d.Division division from pvpdata d join playerinfo p on p.uid=d.uid;");
            ranksList[(int)RankType.消费排行] = DatabaseMysql.QueryObjects <RankData>("select p.uid playerid, p.name, a.spentAmount value from activityinfo a join playerinfo p on p.uid=a.uid;");
        }

        /// <summary>
        /// Merges every player in AllPlayer into the list: it finds or adds the player's row and
        /// overwrites name and value with live data. It then sorts by value, descending, and
        /// numbers the rows from 1. Values 30, 50 and 10 become 50, 30, 10 with ranks 1, 2, 3. Any
        /// type other than PVP战力 takes spentAmount. Rows for players not in AllPlayer keep their
        /// loaded values.
        /// </summary>
        public static void SortRank(RankType type)
        {
            var list = ranksList[(int)type];
            foreach (var player in AllPlayer.Values)
            {
                // Linear search per player, so the pass costs players × rows.
                var rank = list.FirstOrDefault(r => r.playerid == player.PID);
                if (rank == null)
                {
                    rank = new RankData { playerid = player.PID };
                    list.Add(rank);
                }
                rank.name = player.Data.playerInfo.name;
                if (type == RankType.PVP战力)
                {
                    rank.value    = player.Data.pvpinfo.DivisionCount;
                    rank.division = player.Data.pvpinfo.Division;
                }
                else
                {
                    rank.value = player.Data.activityInfo.spentAmount;
                }
            }
            // List.Sort is not stable, so rows with equal values may come out in any order.
            list.Sort((a, b) => b.value.CompareTo(a.value));
            for (var i = 0; i < list.Count; i++)
            {
                list[i].rank = i + 1;
            }
            rankListDirty[(int)type] = false;
        }

        public static void ClearSpendAmountRankData()
        {
            // Leaves the dirty flag as it is. The next SortRank refills this list only from
            // players in AllPlayer.
            ranksList[(int)RankType.消费排行].Clear();
        }

        private static List <CSPvPRankData> LoadLoot(Func <PlayerInfo, CSPvPRankData> get)
        {
            // Reads every playerinfo row, but uses the live in-memory playerInfo for loaded
            // players so their data is current. It keeps only entries whose guMuLevel is not 0,
            // then orders by jinBi, yinBi and tongBi, each descending. (5,0,0) comes before
            // (4,9,9).
            return(DatabaseMysql.QueryObjects <PlayerInfo>("select * from playerinfo;").Select(i => AllPlayer.ContainsKey(i.uid) ? AllPlayer[i.uid].Data.playerInfo : i)
                   .Select(get).Where(r => r.guMuLevel != 0).OrderByDescending(r => r.jinBi).ThenByDescending(r => r.yinBi).ThenByDescending(r => r.tongBi).ToList());
        }

        /// <summary>Yesterday's tombs, which may be looted today.</summary>
        public static void LoadLootRank()
        {
            LootRankList = LoadLoot(i => new CSPvPRankData { playerid = i.uid, name = i.name, guMuLevel = i.oldGuMuId, jinBi = i.lootJinBi, yinBi = i.lootYinBi, tongBi = i.lootTongBi });
        }

        /// <summary>The tombs that could be looted until today, with what is left in them.</summary>
        public static void LoadLootedRank()
        {
            LootedRankList = LoadLoot(i => new CSPvPRankData { playerid = i.uid, name = i.name, guMuLevel = i.lootedGuMuId, jinBi = i.lootedJinBi, yinBi = i.lootedYinBi, tongBi = i.lootedTongBi });
        }

        public static void OperationLog(UserType userType, long uid, Operation operation, string content, int oldValue, int value, int newValue, string param1, string param2)
        {
            // Enums are stored as ints, and time is local DateTime.Now.
            operationLogs.Add(new operationlog
            {
                userType  = (int)userType,
                uid       = uid,
                operation = (int)operation,
                content   = content,
                oldValue  = oldValue,
                value     = value,
                newValue  = newValue,
                param1    = param1,
                param2    = param2,
                time      = DateTime.Now
            });
        }

        public static void SaveOperationLog()
        {
            // Writes before clearing. If SaveRows throws, Clear is not reached and the logs stay
            // for the next attempt.
            SaveRows("operationlog", operationLogs);
            operationLogs.Clear();
        }
    }

    /// <summary>
    /// Keeps two counters that mirror the global table.
    /// </summary>
    public static class Global
    {
        public static int ResetNum;
        public static int PvPSeasonDays;

        public static Task LoadFromDatabase()
        {
            // Reads only the first row, and [0] throws if the table is empty.
            var row = DatabaseMysql.QueryObjects <global>("select * from global;")[0];
            ResetNum      = row.resetNum;
            PvPSeasonDays = row.pvpSeasonDays;
            return(Task.CompletedTask);
        }

        public static Task SaveGlobalToDatabase()
        {
            // The update has no WHERE clause, so every row of global gets these values.
            return(DatabaseMysql.ExecuteSQLAsync("update global set resetNum=@p0, pvpSeasonDays=@p1;", ResetNum, PvPSeasonDays));
        }
    }
}
