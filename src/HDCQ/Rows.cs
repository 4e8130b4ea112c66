/*
 * Declares the server-side enums and the classes for stored rows and per-player records, each a
 * set of public fields with no logic. pet and PlayerServerData are two of the five per-player
 * records that PlayerData loads and saves by uid. In pet, PVPShipInfo and PlayerServerData most
 * collections start empty, so a fresh record can be filled at once; the fields that have no
 * initializer stay null until set.
 */
namespace HDCQ
{
    public enum ItemType
    {
        /// <summary>
        /// 金钱 is 1 and the rest follow: 钻石 2, 金币 3, 银币 4, 铜币 5. HDPlayer sends 金钱 to gold and 钻石 to
        /// diamond, and every other id, 金币 to 铜币 included, into the bag list.
        /// </summary>
        金钱 = 1,
        钻石,
        金币,
        银币,
        铜币
    }

    /// <summary>A mail type is the ID of its template in table 邮件.</summary>
    public enum MailType
    {
        /// <summary>
        /// SendMailToClient looks up the 邮件 row whose ID equals the value, 20 for 古墓争夺战奖励; a value
        /// with no row makes First throw.
        /// </summary>
        古墓争夺战奖励 = 20,
        充值排行活动   = 21
    }

    public enum Operation
    {
        /// <summary>
        /// Recharge is 1 and 在线人数 2; HDPlayer.Recharge passes the operation it is given on to
        /// Dao.OperationLog.
        /// </summary>
        Recharge = 1,
        在线人数
    }

    public enum UserType
    {
        /// <summary>
        /// Player is 0 and GameServer 1; HDPlayer.Recharge logs as Player.
        /// </summary>
        Player,
        GameServer
    }

    public enum RechargeState
    {
        WAIT,
        DONE
    }

    public enum SystemNoticeState
    {
        /// <summary>
        /// Wating is 0, Update 1 and Processing 2, while systemnotice keeps its state as a byte.
        /// </summary>
        Wating,
        Update,
        Processing
    }

    public class Activity { }
    public class PVPShipInfo
    {
        public int        boat, cannon, ammunition;
        public List <int> cannons = new List <int>();
    }

    public class account
    {
        public long   uid;
        /// <summary>
        /// ip is the value Login looks up in HDPlayer.IPBlockList.
        /// </summary>
        public string username, ip;
    }

    public class activity
    {
        public int      id, type, level, state;
        public DateTime beginTime, endTime;
    }

    public class recharge
    {
        public long id, uid;
        public int  money, addDiamond;
    }

    public class mailqueue
    {
        public int         id;
        public long        uid;
        public string      title, content;
        public List <Item> items;
    }

    public class systemnotice
    {
        public int      id, loop, duration;
        public string   content;
        public DateTime beginTime;
        public byte     state;
    }

    public class ban
    {
        public int    type;
        public string value;
    }

    public class global
    {
        public int resetNum, pvpSeasonDays;
    }

    public class operationlog
    {
        public int      userType, operation, oldValue, value, newValue;
        public long     uid;
        public string   content, param1, param2;
        public DateTime time;
    }

    public class pet
    {
        public long           uid;
        public List <int>     equipPetList = new List <int>();
        public List <PetData> unlockPet    = new List <PetData>();
    }

    /// <summary>What the server keeps of a player and the client is not shown.</summary>
    public class PlayerServerData
    {
        public long                     uid;
        /// <summary>
        /// states and guMuStates below are also reachable through PlayerData.states and
        /// PlayerData.guMuStates.
        /// </summary>
        public int                      killBossCount;
        public List <int>               states       = new List <int>();
        public List <int>               guMuStates   = new List <int>();
        /// <summary>
        /// Per-type tallies from FinishedLimitedType, emptied by ClearDataWhenNewDay.
        /// </summary>
        public Dictionary <int, int>    limitedTypes = new Dictionary <int, int>();
        /// <summary>
        /// The bag for every item id except 金钱 and 钻石; Pay removes entries that reach 0.
        /// </summary>
        public List <Item>              items        = new List <Item>();
        /// <summary>
        /// Named counters kept by HDPlayer.Daily, emptied at each new day.
        /// </summary>
        public Dictionary <string, int> daily        = new Dictionary <string, int>();
        /// <summary>
        /// Quests whose 任务 row is marked Daily are removed at each new day; the rest stay.
        /// </summary>
        public List <Quest>             quests       = new List <Quest>();
        public List <int>               battleItems  = new List <int>();
        /// <summary>
        /// The shop object exists from the start, but its ids list is null until set.
        /// </summary>
        public MysteryShopInfo          mysteryShop  = new MysteryShopInfo();
        public int                      level, battle, expedition;
        public DateTime                 expeditionTime;
        public List <int>               chapters     = new List <int>();
        public List <BattleEndResult>   autoFight    = new List <BattleEndResult>();
        public List <SkyIslandProgress> skyIsland    = new List <SkyIslandProgress>();
        public List <HeroInfo>          heroes       = new List <HeroInfo>();
        public List <EquipInfo>         equips       = new List <EquipInfo>();
        public List <EquipInfo>         skins        = new List <EquipInfo>();
        public List <int>               wenZhang     = new List <int>();
        public int                      wenZhangSkin;
        public Dictionary <int, int>    runeLevels   = new Dictionary <int, int>();
        public Dictionary <int, int>    comboLevels  = new Dictionary <int, int>();
        public Dictionary <int, int>    comboGrades  = new Dictionary <int, int>();
        public Dictionary <int, int>    therions     = new Dictionary <int, int>();
        public int                      therion;
        public PVPShipInfo              ship         = new PVPShipInfo();
        public List <Friend>            friends      = new List <Friend>();
        public List <Notice>            notices      = new List <Notice>();
        public List <long>              physicals    = new List <long>();
        /// <summary>
        /// pvpMatch has no initializer and stays null until set.
        /// </summary>
        public PvPMatch                 pvpMatch;
        public List <PvPRecord>         pvpRecords   = new List <PvPRecord>();
        public bool                     boss;
        public List <Chest>             chests       = new List <Chest>();
        public List <int>               locksmiths   = new List <int>();
        public int                      boxGold, boxExp, boxLevel;
        public TowerLoginInfo           towerInfo    = new TowerLoginInfo();
    }
}
