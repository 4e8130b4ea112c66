/*
 * Declares the data passed between server and client: enums for activity and rank kinds, and plain
 * classes of public fields that the server builds, changes and pushes. Item pairs an id with a
 * count, and the same class serves as bag entry, reward, cost and activity state entry. PlayerInfo
 * and ActivityInfo travel together in LoginInitResult at login, and many of the classes below hold
 * no members.
 */
namespace Server.Protocol
{
    public enum ActivityType
    {
        /// <summary>
        /// The first name is 1 and each later one adds one, so 和风庆典 is 2 and 周礼包105 is 47;
        /// inserting a name shifts every value after it.
        /// </summary>
        战力基金 = 1, 和风庆典, 欢乐故事, 欢乐守卫, 幸运大转盘, 每日签到, 七天签到, 金币消费,
        钻石消费, 节日祝福, 每日充值, 七夕狂欢, 累计充值, 国庆礼包, 战力排行, 锦标赛,
        VIP达人, 驯兽大会, 幸运招财, 新年好运来, 节日副本, 消费排行活动, 节日折扣活动, 周充值送道具,
        节日限购礼包, 钻石消费多礼, 充值送道具, 再次首充, 节日免费礼包, 体验活动, 限定抽, bingo,
        累积登陆两天所得扭蛋卷, 十连抽邮件赠送, 召回邮件, 限时Boss, 天空迷你活动, 万圣NPC换取糖果, 多兵种闯关, 圣诞礼物,
        周礼包99, 周礼包100, 周礼包101, 周礼包102, 周礼包103, 周礼包104, 周礼包105
    }

    public enum RankType
    {
        /// <summary>
        /// With no explicit values, PVP战力 is 0 and 消费排行 1.
        /// </summary>
        PVP战力,
        消费排行
    }

    public enum GuildCode { }

    public enum GuildBuildingType { }

    public enum GuildPositionType { }

    public enum DonateType { }

    public enum ObjectType { }
    /// <summary>
    /// count may be negative: Pay passes one to AddItems to spend.
    /// </summary>
    public class Item
    {
        public int id;
        public int count;

        public Item()
        {
        }

        public Item(int id, int count)
        {
            this.id    = id;
            this.count = count;
        }
    }

    /// <summary>
    /// gold and diamond change through HDPlayer.AddItems for the ids 金钱 and 钻石, and vip is computed
    /// from rechargeDiamond by HDPlayer.SetVipLevel.
    /// </summary>
    public class PlayerInfo
    {
        public long   uid;
        public string name;
        public int    icon, title, vip, gold, diamond, rechargeDiamond, physical, newGuide, renameCount, rGold;
        /// <summary>
        /// bibi starts true in every new PlayerInfo, including one made for a new player.
        /// </summary>
        public bool   bibi = true;
        public int    gumuId, oldGuMuId, lootedGuMuId, dailyLootedCount;
        public int    jinBi, yinBi, tongBi, lootJinBi, lootYinBi, lootTongBi, lootedJinBi, lootedYinBi, lootedTongBi;
    }

    /// <summary>
    /// Recharge adds the diamonds to rechargeGift, dailyRecharge and disRecharge and counts each
    /// call in weeklyRechargeCount and rechargeRewardCount; ClearDataWhenNewDay sets dailyRecharge
    /// back to 0.
    /// </summary>
    public class ActivityInfo
    {
        public long         uid;
        public int          GoldSpent, DiamondSpent, SpentGifState, spentAmount, rechargeGift, rechargeGiftState, dailyRecharge, gifPackState;
        public List <Item>  chineseValentineState = new List <Item>();
        public int          acBattleCount, acBattleBuyCount, disRecharge, weeklyRechargeCount, fesLimitGif, diamondSpendMulti;
        public List <Item>  disRechargeState       = new List <Item>();
        public List <Item>  diamondSpendMultiState = new List <Item>();
        public int          rechargeRewardCount, firstRechargeAgain, fesFreeId, TenGetTicket, TenGetmess, comeback, limitboss;
        /// <summary>
        /// Set to the server's local time when the object is created, so a fresh record does not
        /// start at DateTime.MinValue.
        /// </summary>
        public DateTime     fesFreeTime = DateTime.Now;
        public char[]       trials;
        public Bingo        bingo        = new Bingo();
        public SkyMini      skyMini      = new SkyMini();
        public Halloween    Halloween    = new Halloween();
        public Xmas         Xmas         = new Xmas();
        /// <summary>
        /// RefreshProgressCamp pads this list with zeros up to the "兵种数" constant.
        /// </summary>
        public List <int>   ProgressCamp = new List <int>();

        /// <summary>
        /// LimitBoss2 reads and writes the limitboss field itself, so both names always hold one
        /// value.
        /// </summary>
        public int LimitBoss2
        {
            get
            {
                return(limitboss);
            }
            set
            {
                limitboss = value;
            }
        }
    }

    /// <summary>
    /// page counts how often BingoChangePage has cleared cells after they reached the "宾果格数"
    /// constant.
    /// </summary>
    public class Bingo
    {
        public int        page;
        public List <int> cells = new List <int>();
    }

    public class PvPPlayerInfo
    {
        public long uid;
        public int  Division, DivisionCount;
    }

    public class PetData
    {
        public int  ID;
        public byte Level, Step;
    }

    public class LoginInitResult
    {
        public PlayerInfo   playerInfo;
        public ActivityInfo activityInfo;
    }

    /// <summary>
    /// id numbers one player's mails from 1, count plus one at sending, and state starts at 0.
    /// </summary>
    public class Mail
    {
        public long        uid;
        public int         id, state;
        public string      title, content;
        public List <Item> items;
        public DateTime    time;
    }

    public class RankData
    {
        public long   playerid;
        public string name;
        public int    value, rank, division;
    }

    public class CSPvPRankData
    {
        public long   playerid;
        public string name;
        public int    guMuLevel, jinBi, yinBi, tongBi;
    }

    public class BibiData
    {
        public long     uid;
        public string   name, content;
        public DateTime time;
    }

    /// <summary>
    /// level holds the kill boss count given to ResetMining, and states is the list passed in,
    /// stored as is.
    /// </summary>
    public class MiningInfo
    {
        public int        level;
        public List <int> states;
    }

    public class GuMuInfo
    {
        public int        id;
        public List <int> states;
    }

    public class AuctionItem
    {
        public int  id, type, price, count;
        public long uid;
    }

    public class Quest
    {
        public int  id, progress;
        public bool done;
    }

    public class Shop
    {
        public int ID, Item, Count, Currency, Price;
    }

    public class MysteryShopInfo
    {
        /// <summary>
        /// ids has no initializer, so it is null in a new record until set.
        /// </summary>
        public List <int> ids;
    }

    public class BattleEndResult
    {
        public List <Item> items;
    }

    public class SkyIslandProgress
    {
        public int type, mode;
    }

    public class HeroInfo
    {
        public int        id, skin;
        public List <int> runes = new List <int>();
    }

    public class EquipInfo
    {
        public int id, type, level, star, hero;
    }

    public class UpgradeRuneRet
    {
        public int level, count;
    }

    public class Notice
    {
        public long   uid;
        public string name;
    }

    /// <summary>
    /// Friend and PvPMatch add nothing to Notice, so each is just a uid and a name; PvPRecord adds
    /// only win.
    /// </summary>
    public class Friend : Notice { }
    public class PvPMatch : Notice { }

    public class PvPRecord : Notice
    {
        public bool win;
    }

    public class Chest
    {
        public int      id, type, locksmith;
        public DateTime time;
    }

    public class MoneyTree
    {
        public int count, free;
    }

    public class TowerLoginInfo
    {
        /// <summary>
        /// hp starts at 100 in a new record; monsters has no initializer and stays null until set,
        /// unlike buffs and items.
        /// </summary>
        public int                   level, floor, battle, auto, hp = 100;
        public DateTime              autoTime;
        public List <int>            buffs = new List <int>();
        public Dictionary <int, int> items = new Dictionary <int, int>();
        public List <TowerMonster>   monsters;
    }

    public class TowerInfo
    {
        public int                 level;
        public List <TowerMonster> monsters;
    }

    public class TowerMonster
    {
        public int id, hp;
    }

    public class TowerMissonData
    {
        public int id;
    }

    /// <summary>
    /// Both inherit only the items list of BattleEndResult.
    /// </summary>
    public class TowerBattleResult : BattleEndResult { }
    public class AutoTowerResult : BattleEndResult { }
    public class BattleDataRecive { }
    public class CSPvPMatch { }
    public class CSPvPRecord { }
    public class ChaoJiXingYunRet { }
    public class DrewSkyMiniRet { }
    public class GuildJournal { }
    public class HomeInfo { }
    public class IFeadBeastResult { }
    public class IGuildApplicationInfo { }
    public class IGuildApplyInfo { }
    public class IGuildBossInfo { }
    public class IGuildBuilding { }
    public class IGuildMemberInfo { }
    public class IGuildMinerInfo { }
    public class IGuildPet { }
    public class Mining { }
    public class MiningDig { }
    public class OccupyInfo { }
    public class StartAutoDig { }
    public class TenGetRet { }
    public class furnitureInfo { }
    public class sanxiaoStep { }
    public class SkyMini { }
    public class Halloween { }
    public class Xmas { }
}
