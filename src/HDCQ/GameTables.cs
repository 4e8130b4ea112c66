/*
 * Stores the game's CSV tables in static lists, fills them by reflection, and then derives single
 * values from them. Load must run before ParseTable, because ParseTable reads 常量, 段位标准, 体验 and
 * 消费排行奖励. Constant and Const look up named values in 常量. Items parses the "id:count;id:count"
 * reward strings used by several tables. The two Filter instances hold banned-word lists, which
 * are read by Init from separate files.
 */
namespace HDCQ
{
    /// <summary>The game tables: each list named X holds the rows of X.csv; ParseTable fills what is derived from them.</summary>
    public static class GameTables
    {
        public static List <table_常量>         常量;
        public static List <table_邮件>         邮件;
        public static List <table_段位标准>     段位标准;
        public static List <table_宠物>         宠物;
        public static List <table_体验>         体验;
        public static List <table_消费排行奖励> 消费排行奖励;
        public static List <table_VIP>          VIP;
        public static List <table_称号>         称号;
        public static List <table_头像>         头像;
        public static List <table_道具>         道具;
        public static List <table_任务>         任务;
        public static List <table_商店>         商店;
        public static List <table_关卡>         关卡;
        public static List <table_远征>         远征;
        public static List <table_英雄>         英雄;
        public static List <table_装备>         装备;
        public static List <table_皮肤>         皮肤;
        public static List <table_宝箱>         宝箱;
        public static List <table_塔>           塔;

        /// <summary>
        /// A Filter starts with no words, so until Init runs Check accepts any non-empty text.
        /// </summary>
        public static Filter                    NameFilter = new Filter();
        public static Filter                    ChatFilter = new Filter();
        public static TimeSpan                  DailyResetTime;
        /// <summary>
        /// Read from the 常量 table. It is separate from Global.PvPSeasonDays, which is kept in the
        /// database.
        /// </summary>
        public static int                       PvPSeasonDays;
        public static int                       ActivityBattleFreeCount;
        public static int                       baseTrialId;
        public static int[]                     PvPSeasonTopsBoxReward;
        public static int[]                     PvPSeasonDivisionBoxReward;
        public static List <table_消费排行奖励> XiaoFeiRankItems;

        public static void Load(string path)
        {
            // Picks generic fields whose type argument is named "table_" + field name: the field
            // 常量 pairs with table_常量 and reads 常量.csv. XiaoFeiRankItems is skipped because its
            // name does not match its type, and non-generic fields are skipped too.
            foreach (var field in typeof(GameTables).GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericArguments()[0].Name == "table_" + f.Name))
            {
                try
                {
                    field.SetValue(null, CSVReader.Read(field.FieldType.GetGenericArguments()[0], Path.Combine(path, field.Name + ".csv")));
                }
                catch (Exception ex)
                {
                    // A file that fails to read is only logged. Its field keeps its old value
                    // (null on the first load), so later use of that list fails.
                    Log.Error(ex.Message);
                }
            }
        }

        public static void ParseTable()
        {
            // For example, a value of "05:00:00" gives a span of 5 hours.
            DailyResetTime             = TimeSpan.Parse(Constant("每日重置时间"));
            PvPSeasonDays              = Const("赛季天数");
            ActivityBattleFreeCount    = Const("节日副本次数");
            // "1;2;3" becomes [1,2,3]. An empty or non-numeric entry makes int.Parse throw.
            PvPSeasonTopsBoxReward     = Constant("赛季排名宝箱").Split(';').Select(int.Parse).ToArray();
            // One box per 段位标准 row, in file order.
            PvPSeasonDivisionBoxReward = 段位标准.Select(d => d.Box).ToArray();
            // Min throws if 体验 has no rows.
            baseTrialId                = 体验.Min(t => t.ID);
            // A sorted copy, so 消费排行奖励 itself keeps its file order.
            XiaoFeiRankItems           = 消费排行奖励.OrderBy(r => r.ID).ToList();
        }

        public static string Constant(string name)
        {
            // When a name appears twice, the first row wins. A missing name makes First throw
            // InvalidOperationException.
            return(常量.First(c => c.Name == name).Value);
        }

        public static int Const(string name)
        {
            return(int.Parse(Constant(name)));
        }

        public static List <Item> Items(string text)
        {
            // "3:10;5:2" becomes [(3,10),(5,2)]. An entry with no ':' throws
            // IndexOutOfRangeException, and an empty text fails on int.Parse.
            return(text.Split(';').Select(r => r.Split(':')).Select(r => new Item(int.Parse(r[0]), int.Parse(r[1]))).ToList());
        }

        public static table_体验 GetTiYanData(int id)
        {
            // Returns null when no row has this ID.
            return(体验.FirstOrDefault(t => t.ID == id));
        }
    }

    public class Filter
    {
        private string[] words = new string[0];

        public void Init(string path, string file)
        {
            // One word per line, with empty lines dropped.
            words = File.ReadAllLines(Path.Combine(path, file)).Where(w => w != "").ToArray();
        }

        public bool Check(string text)
        {
            // Rejects null or empty text, and any text that contains a listed word as an ordinal,
            // case-sensitive substring. The word "ab" rejects "cab".
            return(!string.IsNullOrEmpty(text) && !words.Any(text.Contains));
        }
    }

    public class table_常量
    {
        public string Name, Value;
    }

    public class table_邮件
    {
        public int    ID;
        public string Title, Content;
    }

    public class table_段位标准
    {
        public int    ID, Demand, Box;
        public string Name;
    }

    public class table_宠物
    {
        public int ID, SkillType, Quality, Price;
    }

    public class table_体验
    {
        public int ID;
    }

    public class table_消费排行奖励
    {
        public int    ID;
        /// <summary>
        /// Uses the "id:count;..." format and is parsed again on each GetReward call.
        /// </summary>
        public string Reward;

        public List <Item> GetReward()
        {
            return(GameTables.Items(Reward));
        }
    }

    public class table_VIP
    {
        public int ID, Recharge;
    }

    public class table_称号
    {
        public int ID, Vip;
    }

    public class table_头像
    {
        public int ID;
    }

    public class table_道具
    {
        public int    ID, Price;
        public string Reward;
    }

    public class table_任务
    {
        public int    ID, Target;
        public bool   Daily;
        public string Reward;
    }

    public class table_商店 : Shop
    {
        public int Shop;
    }

    public class table_关卡
    {
        public int    ID, Chapter, Physical;
        public string Reward;
    }

    public class table_远征
    {
        public int    ID, Minutes;
        public string Reward;
    }

    public class table_英雄
    {
        public int ID;
    }

    public class table_装备
    {
        public int    ID, Hero;
        public string Cost, Sell;
    }

    public class table_皮肤
    {
        public int ID, Hero, Price;
    }

    public class table_宝箱
    {
        public int    ID, Minutes;
        public string Reward;
    }

    public class table_塔
    {
        public int    ID;
        public string Reward;
    }
}
