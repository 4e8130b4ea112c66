/*
 * Runs one game service: it loads or reconnects players, starts the periodic jobs, resets activity
 * and daily data, and forwards client requests to the player objects. Launch runs first. It
 * connects to agents, loads shared state and registers timers for guilds, recharges, activities,
 * mail, notices, bans and a per-minute Update that triggers NewDay at the daily reset time.
 * LoadUser creates or reuses an HDPlayer and registers it in Dao.AllPlayer. The activity and
 * daily-reset code loops over that dictionary and runs a table-wide SQL update, so memory and the
 * database end up with the same values. The interface members near the end pass each request
 * straight to the matching HDPlayer method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EasyGame;
using HDCQ;
using Server.Protocol;

namespace Game
{
    /// <summary>
    /// Serves three roles: command-line control (ICmdLine), the login and role entry points
    /// (IGameServiceImpl), and the game request surface (IHdGameServiceImpl). The shared state it
    /// works on lives in static holders such as Dao, Guild, Global and HDPlayer, not in instance
    /// fields.
    /// </summary>
    internal class HDGameService : GameServiceBase, ICmdLine, IGameServiceImpl, IHdGameServiceImpl
    {
        /// <summary>
        /// Wall-clock time of the last Update tick. Update compares it with today's reset moment so
        /// that NewDay fires once when that moment is crossed. Launch sets it, so a service started
        /// after the reset time does not reset that day.
        /// </summary>
        public static DateTime previous;

        /// <summary>
        /// Time of the last online-count sample written to the operation log. Update writes a new
        /// sample once 30 or more minutes have passed since this value.
        /// </summary>
        public static DateTime previousSample;
        private HashSet <string> IPBlockList = new HashSet <string>();

        /// <summary>
        /// Sets the default service path and registers the generated stubs for both request
        /// interfaces. Both stubs get this instance as their implementation.
        /// </summary>
        public HDGameService()
        {
            // Default path. ICmdLine.SetServicePath can replace it later.
            serivcePath = "s1";

            AddServiceStub(new IGameServiceStub(this));
            AddServiceStub(new IHdGameServiceStub(this));
        }

        /// <summary>
        /// Returns the HDPlayer for a connecting user. A cached player is reconnected. Otherwise
        /// the account row is read and the player is either created for the first time or loaded
        /// from the database. After either path the account IP is refreshed and the Bingo page and
        /// ProgressCamp state are recomputed.
        /// </summary>
        protected override async Task<User> LoadUser(int uid, long playerKey)
        {
            // Keeps only the low 32 bits of the key, so that lookups and the account query use the
            // same value. For example, 0x100000005 becomes 5.
            playerKey = playerKey & 0xFFFFFFFF;
            HDPlayer hdp;
            // A player still held in HDPlayer's cache is reused rather than loaded again from the
            // database.
            if (HDPlayer.HasPlayer(playerKey))
            {
                Log.Info("player Reconnect id:{0}", uid);
                hdp = HDPlayer.GetPlayer(playerKey);
                // If the cached player still counts as online, the old connection gets an error
                // and is kicked with "relogin" before the new uid is attached. This leaves one
                // live session per player.
                if (hdp.Online)
                {
                    hdp.Connection.OnUnknownError();
                    hdp.KickOut("relogin");
                }
                hdp.Reconnect(uid);
                hdp.Online = true;
            }
            else
            {
                // Reads the account by the masked key. The code takes the first row without
                // checking, so it expects the account to exist.
                var accounts = DatabaseMysql.QueryObjects <HDCQ.account>(@"select * from account where uid=@p0;", playerKey);
                var acc      = accounts[0];

                // Checks whether the character data exists. This decides between first-time
                // creation and loading saved data.
                var bExistInDb = await Dao.IsPlayerExist((long)acc.uid);
                if (!bExistInDb)
                {
                    // 在【账号表】和【人物信息表】里都没找到这个玩家，说明玩家是第一次登录。为其初始化
                    // 创建需要保存的【人物信息数据结构】
                    Log.Info("新号创建：{0}[{1}]", acc.username, acc.uid);
                    // Builds fresh character data for the account. OnNewUserLogin then adds the
                    // starting grants before the data is saved.
                    var data = new PlayerData(acc.uid, acc.username);

                    // 创建玩家，添加到玩家列表
                    hdp = new HDPlayer(uid, acc.uid);
                    hdp.account = acc;
                    hdp.Data    = data;
                    // An existing dictionary entry is kept as it is. In that case the newly built
                    // object is returned but is not the one registered in Dao.AllPlayer.
                    if (!Dao.AllPlayer.ContainsKey(acc.uid))
                    {
                        Dao.AllPlayer.Add(acc.uid, hdp);
                    }
                    // Only when HDPlayer.IsYahoo is set is the new account's username recorded in
                    // Dao.AllAccounts.
                    if (HDPlayer.IsYahoo)
                    {
                        Dao.AllAccounts[acc.uid] = acc.username;
                    }

                    // 初始化时加入系统赠送的金币钻石
                    hdp.OnNewUserLogin();

                    // 加入保存数据库队列
                    Log.Debug("新号{0}[{1}] 初始化数据保存到数据库......", acc.username, acc.uid);
                    // A failed first save is only logged. The player still comes online with the
                    // in-memory data.
                    try
                    {
                        await data.SaveNewPlayer();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("建号失败，新号{0}[{1}] 初始化数据，保存入数据库出错，信息：{2}    {3}", acc.username, acc.uid, ex.Message, ex.StackTrace);
                    }
                    // Marks the player online and hooks Off to OnDisconnect so that a disconnect
                    // runs the player's cleanup. The existing-player branch does the same.
                    hdp.Online = true;
                    hdp.OnDisconnect += hdp.Off;
                    data = null;
                }
                else
                {
                    // 存数据库里是有这个玩家的，又是进来了，说明是地图或者房间切换进来的。
                    // 需要加载保存了的数据
                    Log.Debug("缓存中未找到玩家[{0}]，尝试从数据库中加载........", acc.uid);
                    // Loads the saved character, then rebuilds the mining state from the stored
                    // boss-kill count and mining states.
                    var data = await PlayerData.LoadFromDataBase(acc.uid);
                    hdp = new HDPlayer(uid, acc.uid);
                    hdp.account = acc;
                    hdp.Data    = data;
                    hdp.ResetMining(hdp.Data.playerServerData.killBossCount, hdp.Data.states);
                    // The tomb state is rebuilt only when gumuId is non-zero. Zero means no tomb
                    // is in progress.
                    if (hdp.Data.playerInfo.gumuId != 0)
                    {
                        hdp.ResetGuMu(hdp.Data.playerInfo.gumuId, hdp.Data.guMuStates);
                    }
                    GuildMember member = null;
                    // Guild membership is looked up by uid in Guild.TotalMembers. When a guild is
                    // found it is told that the player logged in, so its member state includes
                    // this player.
                    if (Guild.TotalMembers.TryGetValue(hdp.Data.uid, out member))
                    {
                        hdp.Guild = Guild.GetGuild(member.guildId);
                    }
                    if (hdp.Guild != null)
                    {
                        hdp.Guild.PlayerLogin(hdp);
                    }
                    if (!Dao.AllPlayer.ContainsKey(acc.uid))
                    {
                        Dao.AllPlayer.Add(acc.uid, hdp);
                    }
                    hdp.Online = true;
                    hdp.OnDisconnect += hdp.Off;
                    data = null;
                    member = null;
                }
                accounts = null;
                acc      = null;
            }

            // Both branches reach this point. The IP reported by the agent is written to the
            // account object and to the account table.
            var account = hdp.account;
            var ip      = await hdp.Agent.GetPlayerIP(hdp.ID);

            account.ip = ip;
            await DatabaseMysql.ExecuteSQLAsync("update account set ip=@p0 where uid=@p1;", hdp.account.ip, hdp.account.uid);

            // Recomputes the Bingo page and the ProgressCamp state before the player is returned
            // to the caller.
            hdp.BingoChangePage();
            hdp.RefreshProgressCamp();
            return(hdp);
        }

        /// <summary>
        /// Connects to the service manager and passes null for the last argument of the base-class
        /// overload.
        /// </summary>
        Task ICmdLine.ConnectServiceManager(string uri, int port, string sessionId)
        {
            return(ConnectServiceManager(uri, port, sessionId, null));
        }

        /// <summary>
        /// Startup sequence. It connects to every agent advertised under the prefix, loads global
        /// data, ranks, accounts, guilds, homes, auctions and activities, then registers the timers
        /// and marks the service Running. Loading comes before the timers so that the first timer
        /// callbacks see populated data.
        /// </summary>
        async Task ICmdLine.Launch(string agentPrefix)
        {
            this.agentPrefix = agentPrefix;
            var services = await ServiceManager.GetServicesInfo(agentPrefix);

            foreach (var serviceInfo in services)
            {
                // Only service entries with non-empty CustomInfo describe an agent. Their JSON is
                // parsed into AgentInfo and used to connect.
                if (!String.IsNullOrEmpty(serviceInfo.CustomInfo))
                {
                    var agentInfo = JSON.Parse <Backend.AgentInfo>(serviceInfo.CustomInfo);
                    ConnectAgent(agentInfo);
                }
            }
            await Global.LoadFromDatabase();

            Dao.LoadRankData();
            Dao.LoadAccounts();
            Guild.Load();
            Home.Load();
            AuctionHouse.Load();
            // Runs the first activity refresh at startup. RefreshActivities repeats it every
            // minute from a timer.
            Database.UpdateActivities(ActivityUpdate);

            // Stores the current synchronization context on Database.MainContext for use by
            // Database.
            Database.MainContext = SynchronizationContext.Current;
            // Guild.Update runs every 60,000 ms, which is one minute.
            Context.SetTimer(1000 * 60, Guild.Update);                 //工会处理任务时间1分钟
            // Polls recharges every 5,000 ms. Only recharges whose uid is in Dao.AllPlayer are
            // handled. For other recharges the code neither grants nor marks anything.
            Context.SetTimer(1000 * 5, () => Database.UpdateRecharge(async recharges => {
                                 foreach (var recharge in recharges)
                                 {
                                     HDPlayer p;
                                     if (Dao.AllPlayer.TryGetValue(recharge.uid, out p))
                                     {
                                         // p.orders records order ids already handled for this
                                         // player object, so a recharge returned again by a later
                                         // poll is not granted twice.
                                         if (p.orders.Contains(recharge.id))
                                         {
                                             // The corresponding order already exists, move to the next one
                                             continue;
                                         }
                                         p.orders.Add(recharge.id);
                                         // When HDPlayer.IsJP is set, the recharge counts toward a
                                         // limited task and the points and VIP level are
                                         // refreshed. Otherwise p.Recharge grants the money and
                                         // diamonds directly.
                                         if (HDCQ.HDPlayer.IsJP)
                                         {
                                             p.FinishedLimitedType(12, 1);
                                             await p.PointQuery(true);
                                             await p.UpdateVipLevel(true);
                                         }
                                         else
                                         {
                                             p.Recharge(recharge.money, recharge.addDiamond, Operation.Recharge, true, true);
                                         }

                                         // Stores the player's diamond balance after the grant and
                                         // marks the recharge row DONE.
                                         DatabaseMysql.ExecuteSQL("update recharge set lastDiamond=@p1, state=@p2 where id=@p0;", recharge.id, p.Data.playerInfo.diamond, (int)HDCQ.RechargeState.DONE);
                                     }
                                 }
                             }));
            Context.SetTimer(1000 * 60, RefreshActivities);
            Context.SetTimer(1000 * 60 * 2, () => Database.CheckMailQueue());
            // Every two minutes, notices in the Wating or Update state are sent as a scrolling
            // message with their start time, loop count and duration. Each sent notice is then set
            // to Processing so the filter skips it next time.
            Context.SetTimer(1000 * 60 * 2, () => Database.UpdateSystemNotices(r => {
                                 var list = r.Where(s => s.state == (int)HDCQ.SystemNoticeState.Wating || s.state == (int)HDCQ.SystemNoticeState.Update).ToList();
                                 if (list.Count != 0)
                                 {
                                     foreach (var sn in list)
                                     {
                                         PlayerData.SendZoumadeng(sn.content, sn.beginTime.ToString(), sn.loop.ToString(), sn.duration.ToString());
                                         sn.state = (byte)SystemNoticeState.Processing;
                                     }
                                 }
                             }));
            // Every minute the mute list and IP block list on HDPlayer are replaced with the lists
            // just fetched. Each banned player who is currently found is given an error on the
            // connection and kicked.
            Context.SetTimer(1000 * 60, () => Database.UpdateBanList((banList, muteList, ipList) => {
                                 HDPlayer.MuteList      = new HashSet <string>(muteList);
                                 HDPlayer.IPBlockList   = new HashSet <string>(ipList);
                                 // Names that do not resolve to a player are dropped by the null
                                 // filter. Only players found by HDPlayer.FindPlayer are kicked.
                                 var bannedPlayers = banList.Select(m => HDPlayer.FindPlayer(m)).Where(p => p != null).ToList();
                                 foreach (var p in bannedPlayers)
                                 {
                                     p.Connection.OnUnknownError();
                                     p.KickOut("玩家封禁");
                                 }
                             }));
            // Starts both clocks at launch, so the first Update does not treat the reset time as
            // newly crossed or write an online sample at once.
            previous       = DateTime.Now;
            previousSample = DateTime.Now;
            // Update runs once a minute. The daily reset therefore happens within about one minute
            // after DailyResetTime.
            Context.SetTimer(1000 * 60, Update);             //每分钟刷新
            UpdateStatus(ServiceStatus.Running);
            // Marks the service Running and starts the one-second timeout check.
            Context.TimeoutCheck(1000);
        }

        /// <summary>
        /// Zeroes the gold-spent, diamond-spent and spend-gift fields for every loaded player. It
        /// then runs the same reset on the whole activityinfo table so that players not loaded also
        /// start from zero.
        /// </summary>
        public void ClearSpendActivityData()
        {
            Log.Info("start clear spend activities data");
            foreach (var p in Dao.AllPlayer.Values)
            {
                p.Data.activityInfo.GoldSpent     = 0;
                p.Data.activityInfo.DiamondSpent  = 0;
                p.Data.activityInfo.SpentGifState = 0;
            }
            DatabaseMysql.ExecuteSQL("update `activityinfo` set `goldSpent` = 0, `diamondSpent` = 0, `spentGifState` = 0;");
            Log.Info("finish clear spend activities data");
        }

        /// <summary>
        /// Resets the stored progress of one activity type when that activity starts. Each handled
        /// case changes every player in Dao.AllPlayer first and then runs a table-wide SQL update
        /// with the same values. Types without a case arm only log a warning, and unknown values
        /// log through the default arm.
        /// </summary>
        public void ClearActivityData(int activityType, int level = 0)
        {
            switch ((ActivityType)activityType)
            {
            case ActivityType.战力基金:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.和风庆典:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.欢乐故事:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.欢乐守卫:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.幸运大转盘:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.每日签到:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.七天签到:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            // For ActivityType.金币消费, GoldSpent is zeroed and SpentGifState keeps only bits 0 to 2.
            // For example, 13 (binary 1101) becomes 5 (binary 101).
            case ActivityType.金币消费:
                Log.Info("start clear gold spend activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.GoldSpent = 0;
                    p.Data.activityInfo.SpentGifState &= 7;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `goldSpent` = 0, `spentGifState` = (spentGifState & 0x0000000000000007);");
                Log.Info("finish clear gold spend activity data");
                break;

            // For ActivityType.钻石消费, DiamondSpent is zeroed and SpentGifState has bits 0 to 2
            // cleared. For example, 13 (binary 1101) becomes 8 (binary 1000). This is the
            // counterpart of the mask in the 金币消费 case.
            case ActivityType.钻石消费:
                Log.Info("start clear diamond spend activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.DiamondSpent  = 0;
                    p.Data.activityInfo.SpentGifState &= 2147483640;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `diamondSpent` = 0, `spentGifState` = (spentGifState & 0x7FFFFFFFFFFFFFF8);");
                Log.Info("finish clear diamond spend activity data");
                break;

            case ActivityType.节日祝福:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.每日充值:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            // Resets the list to empty in memory and to the JSON text '[]' in the database, so
            // both sides hold an empty list.
            case ActivityType.七夕狂欢:
                Log.Info("start clear 七夕狂欢活动 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.chineseValentineState = new List <Item>();
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `chineseValentineState` = '[]';");
                Log.Info("finish clear 七夕狂欢活动 activity data");
                break;

            case ActivityType.累计充值:
                Log.Info("start clear 累计充值活动 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.rechargeGift      = 0;
                    p.Data.activityInfo.rechargeGiftState = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `rechargeGift` = 0, `rechargeGiftState` = 0;");
                Log.Info("finish clear 累计充值活动 activity data");
                break;

            case ActivityType.国庆礼包:
                Log.Info("start clear 国庆礼包活动 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.gifPackState = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `gifPackState` = 0;");
                Log.Info("finish clear 国庆礼包活动 activity data");
                break;

            case ActivityType.战力排行:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.锦标赛:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.VIP达人:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.驯兽大会:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.幸运招财:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.新年好运来:
                //no action
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            // Restores the free battle count to GameTables.ActivityBattleFreeCount and clears the
            // bought count. The same table value is passed as a SQL parameter.
            case ActivityType.节日副本:
                Log.Info("start clear 节日副本活动 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.acBattleCount    = GameTables.ActivityBattleFreeCount;
                    p.Data.activityInfo.acBattleBuyCount = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `acBattleBuyCount`=0,`acBattleCount`=@p0;", GameTables.ActivityBattleFreeCount);
                Log.Info("finish clear 节日副本活动 activity data");
                break;

            // Besides the per-player amount, Dao.ClearSpendAmountRankData clears the cached spend
            // ranking before the database column is zeroed.
            case ActivityType.消费排行活动:
                Log.Info("start clear 消费排行活动 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.spentAmount = 0;
                }
                Dao.ClearSpendAmountRankData();
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `spentAmount`=0;");
                Log.Info("finish clear 消费排行活动 activity data");
                break;

            case ActivityType.节日折扣活动:
                Log.Info("start clear 节日折扣活动 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.disRecharge      = 0;
                    p.Data.activityInfo.disRechargeState = new List <Item>();
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `disRecharge`=0,`disRechargeState`='[]';");
                Log.Info("finish clear 节日折扣活动 activity data");
                break;

            case ActivityType.周充值送道具:
                Log.Info("start clear 周充值送道具 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.weeklyRechargeCount = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `weeklyRechargeCount`=0;");
                Log.Info("finish clear 周充值送道具 activity data");
                break;

            case ActivityType.节日限购礼包:
                Log.Info("start clear 节日限购礼包 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.fesLimitGif = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `fesLimitGif`=0;");
                Log.Info("finish clear 节日限购礼包 activity data");
                break;

            case ActivityType.钻石消费多礼:
                Log.Info("start clear 钻石消费多礼 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.diamondSpendMulti      = 0;
                    p.Data.activityInfo.diamondSpendMultiState = new List <Item>();
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `diamondSpendMulti`=0,`diamondSpendMultiState`='[]';");
                Log.Info("finish clear 钻石消费多礼 activity data");
                break;

            case ActivityType.充值送道具:
                Log.Info("start clear 充值送道具 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.rechargeRewardCount = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `rechargeRewardCount` = 0;");
                Log.Info("finish clear 充值送道具 activity data");
                break;

            case ActivityType.再次首充:
                Log.Info("start clear 再次首充活动 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.firstRechargeAgain = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `firstRechargeAgain` = 0;");
                Log.Info("finish clear 再次首充活动 activity data");
                break;

            // One timestamp is captured before the loop and reused in the SQL, so memory and
            // database get exactly the same fesFreeTime.
            case ActivityType.节日免费礼包:
                Log.Info("start clear 节日免费礼包 activity data");
                var now = DateTime.Now;
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.fesFreeId   = 0;
                    p.Data.activityInfo.fesFreeTime = now;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `fesFreeId` = @p0, `fesFreeTime`=@p1;", 0, now);
                Log.Info("finish clear 节日免费礼包 activity data");
                break;

            // Clears one flag in each player's trials sequence. The position is level minus
            // GameTables.baseTrialId. For example, level 105 with a base of 100 gives index 5.
            case ActivityType.体验活动:
                Log.Info("start clear 体验活动 activity data");
                var trialPar = level - GameTables.baseTrialId;
                foreach (var p in Dao.AllPlayer.Values)
                {
                    // Players whose trials are null or too short for the index are skipped. The
                    // SQL WHERE clause applies the same length condition.
                    if (p.Data.activityInfo.trials != null && p.Data.activityInfo.trials.Length > trialPar)
                    {
                        p.Data.activityInfo.trials[trialPar] = '0';
                    }
                }
                // Rebuilds the string around the index in SQL. With @p0 = 2 and trials "1111", the
                // result is left 2 "11" plus "0" plus the right 1 "1", which gives "1101".
                var trialSql = "update `activityinfo` set `trials`=CONCAT(left(`trials`, @p0), @p1, right(`trials`, length(`trials`) - @p0 - 1)) where length(`trials`) > @p0;";
                DatabaseMysql.ExecuteSQL(trialSql, trialPar, '0');
                Log.Info("finish clear 体验活动 activity data");
                break;

            case ActivityType.限定抽:
                Log.Info("start clear 限定抽 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.playerInfo.rGold = 0;
                }
                DatabaseMysql.ExecuteSQL("update `playerinfo` set `rGold` = @p0;", 0);
                Log.Info("finish clear 限定抽 activity data");
                break;

            // Each loaded player gets a new Bingo, and BingoChangePage recomputes the page from
            // it. The database receives the JSON of a fresh Bingo.
            case ActivityType.bingo:
                Log.Info("start clear bingo activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.bingo = new Bingo();
                    p.BingoChangePage();
                }
                var bingo = JSON.Serialize(new Bingo());
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `bingo` = @p0;", bingo);
                Log.Info("finish clear bingo activity data");
                break;

            case ActivityType.累积登陆两天所得扭蛋卷:
                Log.Info("start clear 赠送扭蛋券 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.TenGetTicket = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `tenGetTicket` = 0;");
                Log.Info("finish clear 赠送扭蛋券 activity data");
                break;

            //今日登陆第一次抽取的10连抽赠送邮件
            case ActivityType.十连抽邮件赠送:
                Log.Info("start clear 十连抽邮件赠送 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.TenGetmess = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `tenGetmess` = 0;");
                Log.Info("finish clear 十连抽邮件赠送 activity data");
                break;

            //流失召回成功发送奖励邮件
            case ActivityType.召回邮件:
                Log.Info("start clear 召回邮件 activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.comeback = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `comeback` = 0;");
                Log.Info("finish clear 召回邮件 activity data");
                break;

            //限时Boss第二关
            case ActivityType.限时Boss:
                Log.Info("start clear 限时Boss activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.LimitBoss2 = 0;
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `limitboss` = 0;");
                Log.Info("finish clear 限时Boss activity data");
                break;

            case ActivityType.天空迷你活动:
                Log.Info("start clear sky mini box activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.skyMini = new SkyMini();
                }
                // The database gets the serialized default SkyMini, which matches the new object
                // given to each loaded player.
                var skyMini = JSON.Serialize(new SkyMini());
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `skyMini` = @p0;", skyMini);
                Log.Info("finish clear sky mini box activity data");
                break;

            case ActivityType.万圣NPC换取糖果:
                Log.Info("start clear Halloween activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.Halloween = new Halloween();
                }
                // The column is set to NULL while loaded players get a new Halloween object. The
                // ProgressCamp and Xmas cases follow the same pattern.
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `Halloween` = null;");
                Log.Info("finish clear Halloween activity data");
                break;

            case ActivityType.多兵种闯关:
                Log.Info("start clear ProgressCamp activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.ProgressCamp = new List <int>();
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `ProgressCamp` = null;");
                Log.Info("finish clear ProgressCamp activity data");
                break;

            case ActivityType.圣诞礼物:
                Log.Info("start clear Xmas activity data");
                foreach (var p in Dao.AllPlayer.Values)
                {
                    p.Data.activityInfo.Xmas = new Xmas();
                }
                DatabaseMysql.ExecuteSQL("update `activityinfo` set `Xmas` = null;");
                Log.Info("finish clear Xmas activity data");
                break;

            case ActivityType.周礼包99:
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.周礼包100:
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.周礼包101:
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.周礼包102:
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.周礼包103:
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.周礼包104:
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            case ActivityType.周礼包105:
                Log.Warning("未处理的活动类型:{0}", (ActivityType)activityType);
                break;

            // Values outside the enum, and enum values without a case arm, reach this branch and
            // are only logged.
            default:
                Log.Warning("未知活动类型:{0}", (ActivityType)activityType);
                break;
            }
        }

        /// <summary>
        /// Called by Database.UpdateActivities with the new, still-running and ended activities. It
        /// clears data for new activity types that need it, drops trial activities that fail
        /// validation, pays the spend-ranking reward for ended ranking activities, and publishes
        /// the running list. Players are notified only when something new started.
        /// </summary>
        public void ActivityUpdate(List <activity> newActivities, List <activity> currentActivities, List <activity> endedActivities)
        {
            // The loop walks backwards because invalid trial entries are removed with RemoveAt.
            // Removing at i leaves the indices below i unchanged, so no entry is skipped.
            for (var i = newActivities.Count - 1; i >= 0; i--)
            {
                var act = newActivities[i];
                if (act.type == (int)ActivityType.金币消费)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.钻石消费)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.七夕狂欢)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.累计充值)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.国庆礼包)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.节日副本)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.消费排行活动)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.节日折扣活动)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.周充值送道具)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.节日限购礼包)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.钻石消费多礼)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.充值送道具)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.再次首充)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.节日免费礼包)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.体验活动)
                {
                    // A trial activity is kept only if GameTables has data for its level. Its
                    // level must also be at least baseTrialId, so that ClearActivityData never
                    // gets a negative trials index. Entries that fail either check are removed and
                    // are not published.
                    var trialAct = GameTables.GetTiYanData(act.level);
                    if (trialAct == null)
                    {
                        Log.Error("ActivityUpdate:no trial data for id:{0}", act.level);
                        newActivities.RemoveAt(i);
                        continue;
                    }
                    if (act.level - GameTables.baseTrialId < 0)
                    {
                        Log.Error("ActivityUpdate:invalid trial activity, level:{0}", act.level);
                        newActivities.RemoveAt(i);
                        continue;
                    }
                    ClearActivityData(act.type, act.level);
                }
                else if (act.type == (int)ActivityType.限定抽)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.bingo)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.累积登陆两天所得扭蛋卷)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.十连抽邮件赠送)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.召回邮件)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.限时Boss)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.天空迷你活动)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.万圣NPC换取糖果)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.多兵种闯关)
                {
                    ClearActivityData(act.type);
                }
                else if (act.type == (int)ActivityType.圣诞礼物)
                {
                    ClearActivityData(act.type);
                }
            }
            // The published list is the validated new activities followed by the current ones.
            // Ended activities are left out.
            var activities = newActivities.Concat(currentActivities).ToList();

            // Each ended entry of type 消费排行活动 triggers one reward pass over the current spend
            // ranking.
            foreach (var endedAct in endedActivities)
            {
                if (endedAct.type == (int)ActivityType.消费排行活动)
                {
                    SendSpentAmountRankReward();
                }
            }
            Dao.AllCurrentActivities = activities;

            // Every loaded player is told to refresh activity state only when at least one new
            // activity survived validation. The array copy decouples the loop from changes to the
            // dictionary.
            if (newActivities.Count != 0)
            {
                var arrPlayer = Dao.AllPlayer.Values.ToArray();
                foreach (var player in arrPlayer)
                {
                    if (player != null)
                    {
                        player.Connection.OnActivityState();
                    }
                }
            }
        }

        /// <summary>
        /// Sends mail rewards to the top of the spend ranking. The ranking is sorted first and then
        /// trimmed to the number of entries in XiaoFeiRankItems. Any exception stops the whole pass
        /// and is logged once.
        /// </summary>
        public void SendSpentAmountRankReward()
        {
            try
            {
                var             rankCount = GameTables.XiaoFeiRankItems.Count;
                IEnumerable <RankData> allPlayersRank;
                Dao.SortRank(RankType.消费排行);
                allPlayersRank = Dao.ranksList[(int)RankType.消费排行].Take(rankCount).ToArray();
                // rankCount is reset to the actual number of ranked entries, so fewer players than
                // reward tiers does not index past the end. With 10 tiers and 4 ranked players, 4
                // mails at most are sent.
                rankCount      = allPlayersRank.Count();

                var title   = "消费排行活动";
                var content = "消费排行第{0}名奖励";

                for (int i = 0; i < rankCount; i++)
                {
                    // Entries with a value below 1 are skipped. They keep their place, so reward
                    // tier i still matches ranking position i.
                    if (allPlayersRank.ElementAt(i).value < 1)
                    {
                        continue;
                    }
                    var summony = String.Format(content, allPlayersRank.ElementAt(i).rank);
                    // Tier i of XiaoFeiRankItems is mailed to the player at position i with mail
                    // type 充值排行活动. The rank number is passed as text.
                    PlayerData.SendMailToClient(MailType.充值排行活动, allPlayersRank.ElementAt(i).playerid, GameTables.XiaoFeiRankItems[i].GetReward(),
                                                allPlayersRank.ElementAt(i).rank.ToString());
                }
            }
            catch (Exception e)
            {
                Log.Error("SendSpentAmountRankReward:\n{0}\n{1}", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Reloads both loot rankings from Dao. NewDay calls them in the opposite order.
        /// </summary>
        public void LoadLootRankList()
        {
            Dao.LoadLootRank();
            Dao.LoadLootedRank();
        }

        /// <summary>
        /// Daily reset. It rotates the tomb and coin fields and mails the previous day's loot
        /// rewards, then runs each player's and guild's own reset and the Home reset. When the
        /// season counter reaches its length, PvP season rewards are sent and division points are
        /// reset. The first block is guarded as a whole, the player loop has no guard, and the
        /// guild loop guards each guild separately.
        /// </summary>
        public void NewDay()
        {
            // Global.ResetNum counts how many daily resets have run.
            HDCQ.Global.ResetNum++;

            try
            {
                // Shifts each value one step down the chain current → loot* → looted* and zeroes
                // the current value. For example, with jinBi 50, lootJinBi 30 and lootedJinBi 10,
                // the result is lootedJinBi 30, lootJinBi 50 and jinBi 0. The assignment order
                // matters, because each field must be read before it is overwritten.
                foreach (var player in HDCQ.Dao.AllPlayer.Values)
                {
                    player.Data.playerInfo.dailyLootedCount = 0;
                    player.CSPvPMatchList                   = null;
                    player.Data.playerInfo.lootedGuMuId     = player.Data.playerInfo.oldGuMuId;
                    player.Data.playerInfo.lootedJinBi      = player.Data.playerInfo.lootJinBi;
                    player.Data.playerInfo.lootedYinBi      = player.Data.playerInfo.lootYinBi;
                    player.Data.playerInfo.lootedTongBi     = player.Data.playerInfo.lootTongBi;
                    player.Data.playerInfo.oldGuMuId        = player.Data.playerInfo.gumuId;
                    player.Data.playerInfo.lootJinBi        = player.Data.playerInfo.jinBi;
                    player.Data.playerInfo.lootYinBi        = player.Data.playerInfo.yinBi;
                    player.Data.playerInfo.lootTongBi       = player.Data.playerInfo.tongBi;
                    player.Data.playerInfo.gumuId           = 0;
                    player.Data.playerInfo.jinBi            = 0;
                    player.Data.playerInfo.yinBi            = 0;
                    player.Data.playerInfo.tongBi           = 0;
                }

                // MySQL applies single-table UPDATE assignments from left to right using
                // already-updated values. The columns are therefore listed in the same order as
                // the loop above, oldest value first, so each is copied before it is replaced.
                var str =
                    @"update `playerinfo` set `lootedGuMuId`=`oldGuMuId`,`lootedJinBi`=`lootJinBi`,`lootedYinBi`=`lootYinBi`,`lootedTongBi`=`lootTongBi`,`oldGuMuId`=`gumuId`,`lootJinBi`=`jinBi`,`lootYinBi`=`yinBi`,`lootTongBi`=`tongBi`,`gumuId`=0,`jinBi`=0,`yinBi`=0,`tongBi`=0,`dailyLootedCount`=0;";

                DatabaseMysql.ExecuteSQL(str);

                // The rankings are reloaded after the rotation so that LootedRankList reflects the
                // values just moved into the looted* columns.
                HDCQ.Dao.LoadLootedRank();
                HDCQ.Dao.LoadLootRank();
                var ranks = HDCQ.Dao.LootedRankList;
                foreach (var rank in ranks)
                {
                    // Entries with guMuLevel 0 are skipped. For the others, only coin types with a
                    // positive amount go into the reward, and a mail is sent only if at least one
                    // coin type qualified.
                    if (rank.guMuLevel == 0)
                    {
                        continue;
                    }
                    var jin    = rank.jinBi;
                    var yin    = rank.yinBi;
                    var tong   = rank.tongBi;
                    var reward = new List <Item>();
                    if (jin > 0)
                    {
                        reward.Add(new Item((int)ItemType.金币, jin));
                    }
                    if (yin > 0)
                    {
                        reward.Add(new Item((int)ItemType.银币, yin));
                    }
                    if (tong > 0)
                    {
                        reward.Add(new Item((int)ItemType.铜币, tong));
                    }
                    if (reward.Count > 0)
                    {
                        HDCQ.PlayerData.SendMailToClient(HDCQ.MailType.古墓争夺战奖励, rank.playerid, reward);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("{0}\n{1}", ex.Message, ex.StackTrace);
            }

            // Runs each player's own daily reset and pushes the new data to that player's
            // connection. Unlike the block above, this loop has no try/catch, so an exception here
            // ends NewDay before the guild, home and season steps.
            foreach (var player in HDCQ.Dao.AllPlayer)
            {
                player.Value.ClearDataWhenNewDay();
                player.Value.Connection.OnClearDataWhenNewDay(player.Value.PushInformationData());
            }

            Log.Info("clear guild data when new day");
            // Each guild resets inside its own try/catch, so one failing guild does not stop the
            // others.
            foreach (var guild in HDCQ.Guild.Guilds.Values)
            {
                try
                {
                    guild.ClearDataWhenNewDay();
                }
                catch (Exception ex)
                {
                    Log.Error("{0}\n{1}", ex.Message, ex.StackTrace);
                }
            }
            Log.Info("clear home data when new day");
            HDCQ.Home.NewDay();

            //发放赛季奖励
            Global.PvPSeasonDays++;
            // The season closes when a positive season length is configured and the day counter
            // has reached it. For example, with a length of 7 the counter goes from 6 to 7 on this
            // call, rewards are sent, and the counter is set back to 0.
            if (GameTables.PvPSeasonDays > 0 && Global.PvPSeasonDays >= GameTables.PvPSeasonDays)
            {
                // 开始 发放赛季奖励
                Log.Info("开始发放竞技场赛季奖励");
                // Sorts the PvP ranking. The top `take` entries, where `take` is the length of
                // PvPSeasonTopsBoxReward, get box i by position.
                Dao.SortRank(RankType.PVP战力);
                var ranks = Dao.ranksList[(int)RankType.PVP战力].ToArray();
                var count = ranks.Length;
                var take  = GameTables.PvPSeasonTopsBoxReward.Length;
                var rank  = ranks.Take(take).ToArray();
                var title = "竞技场赛季";
                var votc  = string.Format("竞技场赛季前{0}奖励", take);
                try
                {
                    // If the mail table has an entry with ID 22, its title and content replace the
                    // built-in text. The content is formatted with `take`.
                    var email = GameTables.邮件.FirstOrDefault(m => m.ID == 22);
                    if (email != null)
                    {
                        title = email.Title;
                        votc  = string.Format(email.Content, take);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("竞技场赛季:{0}", ex.Message);
                }
                // Each top-ranking mail is sent in its own try/catch. If fewer players are ranked
                // than `take`, indexing rank[i] past the end throws, and that error is logged per
                // index.
                for (int i = 0; i < take; i++)
                {
                    try
                    {
                        PlayerData.SendMailToClient(rank[i].playerid, title, votc, new List <Item> {
                            new Item(GameTables.PvPSeasonTopsBoxReward[i], 1)
                        });
                    }
                    catch (Exception ex)
                    {
                        Log.Error("{0}\n{1}", ex.Message, ex.StackTrace);
                    }
                }
                // Division data from 段位标准, indexed by division number. Each entry supplies a Name
                // for the mail text and a Demand value used to reset points.
                var dans = GameTables.段位标准.ToArray();
                var ti = "竞技场赛季";   //发放赛季段位奖励
                var va = "竞技场赛季{0}奖励";
                try
                {
                    // If the mail table has an entry with ID 23, its title and content replace the
                    // built-in division reward text.
                    var email = GameTables.邮件.FirstOrDefault(m => m.ID == 23);
                    if (email != null)
                    {
                        ti = email.Title;
                        va = email.Content;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("竞技场赛季:{0}", ex.Message);
                }
                // Every ranked player with a positive value gets the box for their division. Their
                // ranking value is then set to that division's Demand, so the new season starts at
                // the division's threshold.
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        var r = ranks[i];
                        if (r.value > 0)
                        {
                            PlayerData.SendMailToClient(r.playerid, ti, string.Format(va, dans[r.division].Name),
                                                        new List <Item> {
                                new Item(GameTables.PvPSeasonDivisionBoxReward[r.division], 1)
                            });
                            r.value = dans[r.division].Demand;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("{0}\n{1}", ex.Message, ex.StackTrace);
                    }
                }
                // Marks the PvP ranking dirty because the loop above changed its values directly.
                Dao.rankListDirty[(int)RankType.PVP战力] = true;
                Log.Info("发放竞技场赛季奖励结束");
                //重置玩家的段位积分
                Log.Info("开始重置竞技场胜点");
                // Loaded players get DivisionCount set to the Demand of their current division. A
                // division index outside the table throws, and that player is logged and skipped.
                foreach (var playerPair in Dao.AllPlayer)
                {
                    try
                    {
                        var player = playerPair.Value;
                        player.Data.pvpinfo.DivisionCount = dans[player.Data.pvpinfo.Division].Demand;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("{0}\n{1}", ex.Message, ex.StackTrace);
                    }
                }
                try
                {
                    // Builds one UPDATE per division and sends them together, so stored players
                    // who are not loaded get the same reset as those in memory.
                    var stringBuilder = new System.Text.StringBuilder();
                    var len           = dans.Length;
                    for (int i = 0; i < len; i++)
                    {
                        stringBuilder.AppendFormat("update `pvpdata` set `DivisionCount` = {0} where `Division` = {1};",
                                                   dans[i].Demand, dans[i].ID);
                    }
                    DatabaseMysql.ExecuteSQL(stringBuilder.ToString());
                }
                catch (Exception ex)
                {
                    Log.Warning("{0}\n{1}", ex.Message, ex.StackTrace);
                }

                //赛季计步重置为0
                Global.PvPSeasonDays = 0;
                Log.Info("重置竞技场胜点完成");
            }
        }

        /// <summary>
        /// Loads the tables as UTF-8, parses them, and then initializes the word filters from the
        /// same directory. Parsing must follow loading.
        /// </summary>
        void ICmdLine.LoadTable(string path)
        {
            Log.Info("tart loading game tables");
            CSVReader.encoding = Encoding.UTF8;
            GameTables.Load(path);
            Log.Info("finish loading game tables");
            Log.Info("start parse table");
            GameTables.ParseTable();
            Log.Info("finish parse table");
            InitFilters(path);
        }

        /// <summary>
        /// Each filter is initialized inside its own try/catch, so a missing or bad name filter
        /// file does not prevent the chat filter from loading.
        /// </summary>
        private void InitFilters(string path)
        {
            try
            {
                GameTables.NameFilter.Init(path, "NG_NAME.txt");
            }
            catch (Exception ex)
            {
                Log.Error("{0}\n{1}", ex.Message, ex.StackTrace);
            }
            try
            {
                GameTables.ChatFilter.Init(path, "NG_CHAT.txt");
            }
            catch (Exception ex)
            {
                Log.Error("{0}\n{1}", ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Same sequence as LoadTable, but the CSV encoding comes from the given name.
        /// Encoding.GetEncoding throws for a name it does not know, before any table is read.
        /// </summary>
        void ICmdLine.LoadGameTables(string path, string encoding)
        {
            Log.Info("tart loading game tables");
            CSVReader.encoding = Encoding.GetEncoding(encoding);
            GameTables.Load(path);
            Log.Info("finish loading game tables");
            Log.Info("start parse table");
            GameTables.ParseTable();
            Log.Info("finish parse table");
            InitFilters(path);
        }

        /// <summary>
        /// Initializes the MySQL helper with the given connection string.
        /// </summary>
        void ICmdLine.SetConnectionString(string connectionString)
        {
            DatabaseMysql.Initialize(connectionString);
        }

        /// <summary>
        /// Saves every loaded player and counts successes and failures, then saves global data, the
        /// operation log, each guild and the home data. This method is async void, so the caller
        /// cannot await it. The closing log lines mark when the work has finished.
        /// </summary>
        async void ICmdLine.save()
        {
            int succeedCount = 0;
            int failedCount  = 0;
            // Iterates over an array copy so that players added or removed during the awaits do
            // not disturb the loop. Each save failure is counted and logged, and the loop goes on
            // to the next player.
            foreach (var player in Dao.AllPlayer.ToArray())
            {
                try
                {
                    await player.Value.Data.SaveToDataBase();
                    ++succeedCount;
                }
                catch (Exception ex)
                {
                    ++failedCount;
                    Log.Error("{0}\n{1}", ex.Message, ex.StackTrace);
                }
            }
            await Global.SaveGlobalToDatabase();
            Dao.SaveOperationLog();

            foreach (var guild in Guild.Guilds.Values)
            {
                guild.SaveGuild();
            }
            Home.Save();
            Log.Info("save finished, succeed: {0}, failed: {1}", succeedCount, failedCount);
            Log.Info("save finished");
        }

        /// <summary>
        /// Sets HDPlayer.IsJP, which selects the recharge branch in the Launch timer.
        /// </summary>
        void ICmdLine.SetJP(bool isJP)
        {
            Log.Info("SetJP:{0}", isJP);
            HDCQ.HDPlayer.IsJP = isJP;
        }

        /// <summary>
        /// Stores the URL passed in on YahooApi.ApiUrl.
        /// </summary>
        void ICmdLine.SetYahoo(string yahooApiUrl)
        {
            Log.Info("SetYahoo:{0}", yahooApiUrl);
            YahooApi.ApiUrl = yahooApiUrl;
        }

        /// <summary>
        /// Logs the player's PID and hands login to HDPlayer.Login.
        /// </summary>
        Task <LoginInitResult> IGameServiceImpl.Login(HDPlayer hdPlayer)
        {
            Log.Debug("uid: {0}", hdPlayer.PID);
            return(hdPlayer.Login());
        }

        Task <LoginInitResult> IGameServiceImpl.CreateRole(HDPlayer hDPlayer, string name, int icon)
        {
            return(hDPlayer.CreateRole(name, icon));
        }

        void ICmdLine.test()
        {
        }

        void ICmdLine.DebugEnable(bool enable)
        {
            Log.Info("DebugEnable:{0}", enable);
            if (enable)
            {
                Log.Enable(LogLevel.Debug);
            }
            else
            {
                Log.Disable(LogLevel.Debug);
            }
        }

        /// <summary>
        /// The key is logged as "***" and only the URL is written as given. Both values go to
        /// VectorApi.SetApi.
        /// </summary>
        void ICmdLine.SetVectorApi(string keyString, string url)
        {
            Log.Info("SetVectorApi:KEY_STRING:{0},url:{1}", "***", url);
            VectorApi.SetApi(keyString, url);
        }

        /// <summary>
        /// Replaces the "s1" path set in the constructor.
        /// </summary>
        void ICmdLine.SetServicePath(string path)
        {
            Log.Info("SetServicePath:{0}", path);
            serivcePath = path;
        }

        /// <summary>
        /// Row shape for `select * from pet`. It holds the JSON lists petList and equipPetList that
        /// PetChange reads.
        /// </summary>
        private class OldPetData
        {
            public long   uid;
            public string petList;
            public string equipPetList;
        }

        /// <summary>
        /// Maps a pet table ID to a PetData and rewrites the caller's ID through ref. The ID is
        /// moved to the quality-1 pet with the same SkillType, and Level and Step are derived from
        /// the old Quality. pets[petID] throws for an ID not in the table.
        /// </summary>
        private PetData ConvertPetData(Dictionary <int, table_宠物> pets, int[] freePets, ref int petID)
        {
            var petData = new PetData();
            var pet     = pets[petID];
            // For skill types listed in freePets: a quality-1 pet gets level 1 and step 1, and
            // quality 3 gets level 30 and step 3.
            if (freePets.Contains(pet.SkillType))
            {
                if (pet.Quality > 1)
                {
                    // The quality-1 pet with the same SkillType must exist. If none does,
                    // FirstOrDefault returns null and reading its ID throws.
                    var free = pets.Values.FirstOrDefault(p => p.SkillType == pet.SkillType && p.Quality == 1);
                    petID             = free.ID;
                    petData.Level     = (byte)(pet.Quality * 10);
                }
                else
                {
                    petData.Level = 1;
                }
                petData.Step = (byte)(pet.Quality);
            }
            else
            {
                if (pet.Quality > 1)
                {
                    var free = pets.Values.FirstOrDefault(p => p.SkillType == pet.SkillType && p.Quality == 1);
                    petID = free.ID;
                }
                // For other skill types, both values are one quality higher. Quality 1 gives level
                // 20 and step 2, and quality 3 gives level 40 and step 4.
                petData.Level = (byte)((pet.Quality + 1) * 10);
                petData.Step  = (byte)(pet.Quality + 1);
            }
            petData.ID = petID;
            return(petData);
        }

        /// <summary>
        /// Converts every row of the pet table. Unlocked and equipped IDs become one PetData list
        /// in unlockPet, equipPetList is written back with the rewritten IDs, and petList is
        /// cleared. The statements are sent in batches.
        /// </summary>
        void ICmdLine.PetChange()
        {
            // Indexes the 宠物 table by ID for the lookups done in ConvertPetData.
            var pets = HDCQ.GameTables.宠物.ToDictionary(p => p.ID);
            var lis  = DatabaseMysql.QueryObjects <OldPetData>("select * from `pet`;");
            var freePets = new[] { 1, 2, 3, 4, 18, 22 };
            var sb       = new StringBuilder();
            for (var j = 0; j < lis.Count; ++j)
            {
                var unlockPet = new List <PetData>();
                // A null or empty petList is skipped. equipPetList is parsed without that check.
                if (!string.IsNullOrEmpty(lis[j].petList))
                {
                    //解锁宠物统一为整数ID
                    var unlockPets = JSON.Parse <int[]>(lis[j].petList);
                    for (var i = 0; i < unlockPets.Length; ++i)
                    {
                        // Passing the array element by ref makes ConvertPetData overwrite it. The
                        // equipPets array is therefore serialized below with the rewritten IDs.
                        unlockPet.Add(ConvertPetData(pets, freePets, ref unlockPets[i]));
                    }
                }
                var equipPets = JSON.Parse <int[]>(lis[j].equipPetList);
                for (var i = 0; i < equipPets.Length; ++i)
                {
                    unlockPet.Add(ConvertPetData(pets, freePets, ref equipPets[i]));
                }
                sb.AppendFormat("update pet set petList=null, equipPetList='{0}',unlockPet='{1}' where uid={2};", JSON.Serialize(equipPets), JSON.Serialize(unlockPet), lis[j].uid);
                // Flushes after every 200 rows and after the last row. With 450 rows, the flushes
                // happen at j = 199, 399 and 449.
                if ((j + 1) % 200 == 0 || j == lis.Count - 1)
                {
                    Log.Info("转换宠物数据{0}条", (j + 1));
                    DatabaseMysql.ExecuteSQL(sb.ToString());
                    // The builder is cleared after each flush except the last, so every row is
                    // sent exactly once.
                    if (j != lis.Count - 1)
                    {
                        sb.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// From here on, the IHdGameServiceImpl members pass the request and its arguments to the
        /// HDPlayer method of the same or a similar name and return its result. Any checks and game
        /// logic are in HDPlayer.
        /// </summary>
        Task <bool> IHdGameServiceImpl.BuyPet(HDPlayer hDPlayer, int petid)
        {
            return(hDPlayer.BuyPet(petid));
        }

        Task <bool> IHdGameServiceImpl.UnlockPet(HDPlayer hDPlayer, int petskillnumber)
        {
            return(hDPlayer.UnlockPet(petskillnumber));
        }

        Task IHdGameServiceImpl.UpgradePet(HDPlayer hDPlayer, int petid)
        {
            return(hDPlayer.UpgradePet(petid));
        }

        Task <PetData> IHdGameServiceImpl.PromotePet(HDPlayer hDPlayer, int id, Item[] arrs)
        {
            return(hDPlayer.PromotePet(id, arrs));
        }

        Task <PetData> IHdGameServiceImpl.UpgradePet2(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.UpgradePet2(id));
        }

        Task <LoginInitResult> IHdGameServiceImpl.LoginInit(HDPlayer hDPlayer)
        {
            return(hDPlayer.LoginInit());
        }

        Task <PlayerInfo> IHdGameServiceImpl.GetPlayerInfo(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetPlayerInfo());
        }

        Task <List <int> > IHdGameServiceImpl.GetInfoState(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetInfoState());
        }

        Task <List <Mail> > IHdGameServiceImpl.GetMail(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetMail());
        }

        Task <bool> IHdGameServiceImpl.GetMailItem(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.GetMailItem(id));
        }

        Task <bool> IHdGameServiceImpl.GetAllMailItem(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetAllMailItem());
        }

        Task <bool> IHdGameServiceImpl.GetSignState(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetSignState());
        }

        Task <List <Item> > IHdGameServiceImpl.GetItems(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetItems());
        }

        Task <List <int> > IHdGameServiceImpl.GetBattleItems(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetBattleItems());
        }

        Task <bool> IHdGameServiceImpl.SetBattleItems(HDPlayer hDPlayer, int[] arrs)
        {
            return(hDPlayer.SetBattleItems(arrs));
        }

        Task IHdGameServiceImpl.UseBattleItems(HDPlayer hDPlayer, int itemid)
        {
            return(hDPlayer.UseBattleItems(itemid));
        }

        Task <List <Item> > IHdGameServiceImpl.GetFixedPresents(HDPlayer hDPlayer, int presentId)
        {
            return(hDPlayer.GetFixedPresents(presentId));
        }

        Task <List <Quest> > IHdGameServiceImpl.GetQuests(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetQuests());
        }

        Task IHdGameServiceImpl.SetNewGuideNumber(HDPlayer hDPlayer, int num)
        {
            return(hDPlayer.SetNewGuideNumber(num));
        }

        Task <bool> IHdGameServiceImpl.GetQuestsReward(HDPlayer hDPlayer, int questID)
        {
            return(hDPlayer.GetQuestsReward(questID));
        }

        Task <List <Friend> > IHdGameServiceImpl.GetFriends(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetFriends());
        }

        Task <List <Notice> > IHdGameServiceImpl.GetAddFriendNotices(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetAddFriendNotices());
        }

        Task <bool> IHdGameServiceImpl.ApplyAddFriend(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.ApplyAddFriend(id));
        }

        Task <Friend> IHdGameServiceImpl.AddFriend(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.AddFriend(id));
        }

        Task IHdGameServiceImpl.RemoveFriend(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.RemoveFriend(id));
        }

        Task <List <Shop> > IHdGameServiceImpl.GetShop(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetShop());
        }

        Task <bool> IHdGameServiceImpl.BuyShopItem(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.BuyShopItem(id));
        }

        Task <bool> IHdGameServiceImpl.SellItems(HDPlayer hDPlayer, Item[] ids)
        {
            return(hDPlayer.SellItems(ids));
        }

        Task <List <HeroInfo> > IHdGameServiceImpl.GetTeamInfo(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetTeamInfo());
        }

        Task <EquipInfo> IHdGameServiceImpl.PromoteEquip(HDPlayer hDPlayer, int id, Item[] arrs)
        {
            return(hDPlayer.PromoteEquip(id, arrs));
        }

        Task <bool> IHdGameServiceImpl.UpgradeEquip(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.UpgradeEquip(id));
        }

        Task IHdGameServiceImpl.BuyCannon(HDPlayer hDPlayer, int cannonid)
        {
            return(hDPlayer.BuyCannon(cannonid));
        }

        Task IHdGameServiceImpl.EquipCannon(HDPlayer hDPlayer, int canid)
        {
            return(hDPlayer.EquipCannon(canid));
        }

        Task IHdGameServiceImpl.BuyAmmunition(HDPlayer hDPlayer, int ammunition)
        {
            return(hDPlayer.BuyAmmunition(ammunition));
        }

        Task IHdGameServiceImpl.ClickMoneyBox(HDPlayer hDPlayer, int money, int exp)
        {
            return(hDPlayer.ClickMoneyBox(money, exp));
        }

        Task IHdGameServiceImpl.SaveMoneyBox(HDPlayer hDPlayer, int gold, int exp)
        {
            return(hDPlayer.SaveMoneyBox(gold, exp));
        }

        /// <summary>
        /// UpdateMoneyBox calls HDPlayer.UpgradeMoneyBox.
        /// </summary>
        Task <bool> IHdGameServiceImpl.UpdateMoneyBox(HDPlayer hDPlayer)
        {
            return(hDPlayer.UpgradeMoneyBox());
        }

        Task IHdGameServiceImpl.CallBoss(HDPlayer hDPlayer)
        {
            return(hDPlayer.CallBoss());
        }

        Task <List <Chest> > IHdGameServiceImpl.KillBoss(HDPlayer hDPlayer)
        {
            return(hDPlayer.KillBoss());
        }

        Task IHdGameServiceImpl.ClickBox(HDPlayer hDPlayer, List <Item> item)
        {
            return(hDPlayer.ClickBox(item));
        }

        Task <Item> IHdGameServiceImpl.CollectMoney(HDPlayer hDPlayer)
        {
            return(hDPlayer.CollectMoney());
        }

        Task <bool> IHdGameServiceImpl.SetPlayerIcon(HDPlayer hDPlayer, int val)
        {
            return(hDPlayer.SetPlayerIcon(val));
        }

        Task IHdGameServiceImpl.BuySkin(HDPlayer hDPlayer, int skinId, int heroId)
        {
            return(hDPlayer.BuySkin(skinId, heroId));
        }

        /// <summary>
        /// Only skinId is passed on. heroId and changeProperty are not used here.
        /// </summary>
        bool IHdGameServiceImpl.EquipSkin(HDPlayer hDPlayer, int skinId, int heroId, bool changeProperty)
        {
            return(hDPlayer.EquipSkin(skinId));
        }

        Task <bool> IHdGameServiceImpl.EquipPet(HDPlayer hDPlayer, int petid)
        {
            return(hDPlayer.EquipPet(petid));
        }

        Task IHdGameServiceImpl.UnEquipPet(HDPlayer hDPlayer, int petid)
        {
            return(hDPlayer.UnEquipPet(petid));
        }

        Task <bool> IHdGameServiceImpl.UnlockPlayerPet(HDPlayer hDPlayer, int petid)
        {
            return(hDPlayer.UnlockPlayerPet(petid));
        }

        Task <int> IHdGameServiceImpl.GetCurrentLevelID(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetCurrentLevelID());
        }

        Task IHdGameServiceImpl.Openchapter(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.Openchapter(id));
        }

        Task IHdGameServiceImpl.UpgradeBoat(HDPlayer hDPlayer, List <Item> materialList, int gold)
        {
            return(hDPlayer.UpgradeBoat(materialList, gold));
        }

        Task <Tuple <int, int> > IHdGameServiceImpl.test(HDPlayer hDPlayer)
        {
            return(hDPlayer.test());
        }

        Task <int> IHdGameServiceImpl.StartSanxiaoBattle(HDPlayer hDPlayer, int battleId)
        {
            return(hDPlayer.StartSanxiaoBattle(battleId));
        }

        Task <BattleEndResult> IHdGameServiceImpl.EndSanxiaoBattle(HDPlayer hDPlayer, int missionId, List <sanxiaoStep> steps, int isWin, BattleDataRecive getdata, MiningDig digData)
        {
            return(hDPlayer.EndSanxiaoBattle(missionId, steps, isWin, getdata, digData));
        }

        Task <int> IHdGameServiceImpl.StartAutoFight(HDPlayer hDPlayer, int levelCount)
        {
            return(hDPlayer.StartAutoFight(levelCount));
        }

        Task <List <BattleEndResult> > IHdGameServiceImpl.GetAutoFight(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetAutoFight());
        }

        Task <bool> IHdGameServiceImpl.StartExpedition(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.StartExpedition(id));
        }

        Task <List <Item> > IHdGameServiceImpl.GetExpedition(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetExpedition());
        }

        Task IHdGameServiceImpl.PostLog(HDPlayer hDPlayer, string log)
        {
            return(hDPlayer.PostLog(log));
        }

        Task <List <RankData> > IHdGameServiceImpl.GetEarlyFightRank(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetEarlyFightRank());
        }

        Task <List <RankData> > IHdGameServiceImpl.GetEarlyLevelRank(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetEarlyLevelRank());
        }

        Task <List <RankData> > IHdGameServiceImpl.GetEarlyCurrentLevelRank(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetEarlyCurrentLevelRank());
        }

        Task <List <RankData> > IHdGameServiceImpl.GetTowerRank(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetTowerRank());
        }

        Task <List <RankData> > IHdGameServiceImpl.GetRankList(HDPlayer hDPlayer, RankType rankType, int page, int count)
        {
            return(hDPlayer.GetRankList(rankType, page, count));
        }

        Task <List <Item> > IHdGameServiceImpl.FasterUnlockChest(HDPlayer hDPlayer, int chestId, int money, int id)
        {
            return(hDPlayer.FasterUnlockChest(chestId, money, id));
        }

        Task IHdGameServiceImpl.UnlockLocksmiths(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.UnlockLocksmiths(id));
        }

        Task IHdGameServiceImpl.UnlockChest(HDPlayer hDPlayer, int chestId, int id)
        {
            return(hDPlayer.UnlockChest(chestId, id));
        }

        Task <List <Item> > IHdGameServiceImpl.OpenChest(HDPlayer hDPlayer, int chestId, int id)
        {
            return(hDPlayer.OpenChest(chestId, id));
        }

        Task IHdGameServiceImpl.AddChest(HDPlayer hDPlayer, List <Chest> chest)
        {
            return(hDPlayer.AddChest(chest));
        }

        Task <TowerLoginInfo> IHdGameServiceImpl.ReturnTowerInfo(HDPlayer hDPlayer)
        {
            return(hDPlayer.ReturnTowerInfo());
        }

        Task IHdGameServiceImpl.StartTowerBattle(HDPlayer hDPlayer, int level)
        {
            return(hDPlayer.StartTowerBattle(level));
        }

        Task <List <TowerMonster> > IHdGameServiceImpl.TowerBattleLose(HDPlayer hDPlayer, TowerInfo towerInfo, BattleDataRecive getdata)
        {
            return(hDPlayer.TowerBattleLose(towerInfo, getdata));
        }

        Task <TowerBattleResult> IHdGameServiceImpl.TowerBattleWin(HDPlayer hDPlayer, TowerInfo towerinfo, BattleDataRecive getdata)
        {
            return(hDPlayer.TowerBattleWin(towerinfo, getdata));
        }

        Task <TowerInfo> IHdGameServiceImpl.StartAutoTower(HDPlayer hDPlayer, ushort floorCount)
        {
            return(hDPlayer.StartAutoTower(floorCount));
        }

        Task <AutoTowerResult> IHdGameServiceImpl.GetAutoTowerItems(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetAutoTowerItems());
        }

        Task IHdGameServiceImpl.Treatment(HDPlayer hDPlayer)
        {
            return(hDPlayer.Treatment());
        }

        Task IHdGameServiceImpl.BuyBuff(HDPlayer hDPlayer, int buffid)
        {
            return(hDPlayer.BuyBuff(buffid));
        }

        Task <List <TowerMissonData> > IHdGameServiceImpl.BackLevel(HDPlayer hDPlayer, int level)
        {
            return(hDPlayer.BackLevel(level));
        }

        Task IHdGameServiceImpl.AddItemInTower(HDPlayer hDPlayer)
        {
            return(hDPlayer.AddItemInTower());
        }

        Task IHdGameServiceImpl.RemoveBuff(HDPlayer hDPlayer, int buffid)
        {
            return(hDPlayer.RemoveBuff(buffid));
        }

        Task IHdGameServiceImpl.BuyTowerBattle(HDPlayer hDPlayer)
        {
            return(hDPlayer.BuyTowerBattle());
        }

        Task IHdGameServiceImpl.UpgradeTowerItem(HDPlayer hDPlayer, int itemId)
        {
            return(hDPlayer.UpgradeTowerItem(itemId));
        }

        Task IHdGameServiceImpl.ChangeBibi(HDPlayer hDPlayer, bool val)
        {
            return(hDPlayer.ChangeBibi(val));
        }

        Task <List <BibiData> > IHdGameServiceImpl.SendBibi(HDPlayer hDPlayer, string content)
        {
            return(hDPlayer.SendBibi(content));
        }

        Task <MiningInfo> IHdGameServiceImpl.GetMiningInfo(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetMiningInfo());
        }

        Task <List <Mining> > IHdGameServiceImpl.GetMining(HDPlayer hDPlayer, int val)
        {
            return(hDPlayer.GetMining(val));
        }

        Task <List <Item> > IHdGameServiceImpl.DigMining(HDPlayer hDPlayer, int key, int hang, int lie, int id)
        {
            return(hDPlayer.DigMining(key, hang, lie, id));
        }

        Task IHdGameServiceImpl.PickMining(HDPlayer hDPlayer, int key, int hang, int lie)
        {
            return(hDPlayer.PickMining(key, hang, lie));
        }

        Task IHdGameServiceImpl.PickAllMining(HDPlayer hDPlayer, List <MiningDig> data)
        {
            return(hDPlayer.PickAllMining(data));
        }

        /// <summary>
        /// SaveScroller, OccupyMining, PickOccupyMining and a few other members below return void.
        /// They call the player method synchronously and return nothing to the client.
        /// </summary>
        void IHdGameServiceImpl.SaveScroller(HDPlayer hDPlayer, string str)
        {
            hDPlayer.SaveScroller(str);
        }

        Task <StartAutoDig> IHdGameServiceImpl.StartAutoDig(HDPlayer hDPlayer, int count)
        {
            return(hDPlayer.StartAutoDig(count));
        }

        void IHdGameServiceImpl.OccupyMining(HDPlayer hDPlayer, int key, int hang, int lie)
        {
            hDPlayer.OccupyMining(key, hang, lie);
        }

        void IHdGameServiceImpl.PickOccupyMining(HDPlayer hDPlayer, int id)
        {
            hDPlayer.PickOccupyMining(id);
        }

        Task <HDCQ.PVPShipInfo> IHdGameServiceImpl.GetPVPShipInfoBuUid(HDPlayer hDPlayer, int uid)
        {
            return(hDPlayer.GetPVPShipInfoBuUid(uid));
        }

        Task <PVPShipInfo> IHdGameServiceImpl.GetPvPShipInfoByUID(HDPlayer hDPlayer, int sid, int uid)
        {
            return(hDPlayer.GetPvPShipInfoByUID(sid, uid));
        }

        Task IHdGameServiceImpl.SendFriendPhysical(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.SendFriendPhysical(id));
        }

        Task IHdGameServiceImpl.SendAllFriendsPhysical(HDPlayer hDPlayer)
        {
            return(hDPlayer.SendAllFriendsPhysical());
        }

        Task IHdGameServiceImpl.ReceiveFriendPhysical(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.ReceiveFriendPhysical(id));
        }

        Task <bool> IHdGameServiceImpl.BattleRevival(HDPlayer hDPlayer, int count)
        {
            return(hDPlayer.BattleRevival(count));
        }

        Task <List <HDCQ.Activity> > IHdGameServiceImpl.GetActivity(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetActivity());
        }

        Task IHdGameServiceImpl.GetDailyRechageActivityReward(HDPlayer hDPlayer, int activityLevel)
        {
            return(hDPlayer.GetDailyRechageActivityReward(activityLevel));
        }

        Task IHdGameServiceImpl.GetDailySpendActivityReward(HDPlayer hDPlayer, int activityLevel)
        {
            return(hDPlayer.GetDailySpendActivityReward(activityLevel));
        }

        Task IHdGameServiceImpl.GetSevenUpReward(HDPlayer hDPlayer, int day)
        {
            return(hDPlayer.GetSevenUpReward(day));
        }

        Task <List <BattleEndResult> > IHdGameServiceImpl.SweepBattle(HDPlayer hDPlayer, int battleId, int sweepCount, bool useItem)
        {
            return(hDPlayer.SweepBattle(battleId, sweepCount, useItem));
        }

        Task <List <Item> > IHdGameServiceImpl.BuyTherion(HDPlayer hDPlayer)
        {
            return(hDPlayer.BuyTherion());
        }

        Task IHdGameServiceImpl.UpgradeTherion(HDPlayer hDPlayer, int therionID)
        {
            return(hDPlayer.UpgradeTherion(therionID));
        }

        Task <bool> IHdGameServiceImpl.ChooseTherion(HDPlayer hDPlayer, int therionID)
        {
            return(hDPlayer.ChooseTherion(therionID));
        }

        Task IHdGameServiceImpl.BuyPvPCount(HDPlayer hDPlayer)
        {
            return(hDPlayer.BuyPvPCount());
        }

        Task <PvPMatch> IHdGameServiceImpl.PvPMatch(HDPlayer hDPlayer)
        {
            return(hDPlayer.PvPMatch());
        }

        Task <List <Item> > IHdGameServiceImpl.PvPResult(HDPlayer hDPlayer, PvPMatch battle, bool win)
        {
            return(hDPlayer.PvPResult(battle, win));
        }

        Task <List <PvPRecord> > IHdGameServiceImpl.PvPRecord(HDPlayer hDPlayer)
        {
            return(hDPlayer.PvPRecord());
        }

        Task IHdGameServiceImpl.HonorExchange(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.HonorExchange(id));
        }

        Task <PvPPlayerInfo> IHdGameServiceImpl.GetPvPInfo(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetPvPInfo());
        }

        Task <bool> IHdGameServiceImpl.ChangeUserName(HDPlayer hDPlayer, string name)
        {
            return(hDPlayer.ChangeUserName(name));
        }

        Task <int> IHdGameServiceImpl.RechangeUserName(HDPlayer hDPlayer, string name)
        {
            return(hDPlayer.RechangeUserName(name));
        }

        Task <MysteryShopInfo> IHdGameServiceImpl.RefreshMysteryShop(HDPlayer hDPlayer, bool refresh)
        {
            return(hDPlayer.RefreshMysteryShop(refresh));
        }

        Task <bool> IHdGameServiceImpl.BuyMysteryShopItem(HDPlayer hDPlayer, int itemId)
        {
            return(hDPlayer.BuyMysteryShopItem(itemId));
        }

        Task <bool> IHdGameServiceImpl.BuyTianQiShopItem(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.BuyTianQiShopItem(id));
        }

        Task <MoneyTree> IHdGameServiceImpl.GetMoneyTree(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetMoneyTree());
        }

        Task <int> IHdGameServiceImpl.ShakeMoneyTree(HDPlayer hDPlayer)
        {
            return(hDPlayer.ShakeMoneyTree());
        }

        Task <List <HDCQ.Activity> > IHdGameServiceImpl.GetOuterActivies(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetOuterActivies());
        }

        Task <List <SkyIslandProgress> > IHdGameServiceImpl.GetSkyIslandProgress(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetSkyIslandProgress());
        }

        Task <bool> IHdGameServiceImpl.ChooseSkyMode(HDPlayer hDPlayer, int type, int mode)
        {
            return(hDPlayer.ChooseSkyMode(type, mode));
        }

        Task <bool> IHdGameServiceImpl.AbortSkyMode(HDPlayer hDPlayer, int type)
        {
            return(hDPlayer.AbortSkyMode(type));
        }

        Task <bool> IHdGameServiceImpl.ChooseTitle(HDPlayer hDPlayer, int title)
        {
            return(hDPlayer.ChooseTitle(title));
        }

        Task <bool> IHdGameServiceImpl.GetActivityReward(HDPlayer hDPlayer, ActivityType type, int id)
        {
            return(hDPlayer.GetActivityReward(type, id));
        }

        Task <bool> IHdGameServiceImpl.GetActiveCodeGift(HDPlayer hDPlayer, string code)
        {
            return(hDPlayer.GetActiveCodeGift(code));
        }

        Task <ChaoJiXingYunRet> IHdGameServiceImpl.GetChaoJiXingYun(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetChaoJiXingYun());
        }

        /// <summary>
        /// Returns the character from HDPlayer.Trial for the given id.
        /// </summary>
        char IHdGameServiceImpl.Trial(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.Trial(id));
        }

        //符文系统
        Task <bool> IHdGameServiceImpl.UnlockRuneSlot(HDPlayer hDPlayer, byte index, int heroId)
        {
            return(hDPlayer.UnlockRuneSlot(index, heroId));
        }

        Task <bool> IHdGameServiceImpl.SetRuneItem(HDPlayer hDPlayer, int heroId, byte index, int runeId)
        {
            return(hDPlayer.SetRuneItem(heroId, index, runeId));
        }

        Task <bool> IHdGameServiceImpl.UpgradeRuneItem(HDPlayer hDPlayer, int runeId)
        {
            return(hDPlayer.UpgradeRuneItem(runeId));
        }

        Task <UpgradeRuneRet> IHdGameServiceImpl.UpgradeRuneItemOneKey(HDPlayer hDPlayer, int runeId)
        {
            return(hDPlayer.UpgradeRuneItemOneKey(runeId));
        }

        Task <int> IHdGameServiceImpl.UpdateDailyQuestProgress(HDPlayer hDPlayer, int id, int progress)
        {
            return(hDPlayer.UpdateDailyQuestProgress(id, progress));
        }

        //公会
        Task <List <IGuildApplyInfo> > IHdGameServiceImpl.GetGuildList(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetGuildList());
        }

        Task <IGuildApplyInfo> IHdGameServiceImpl.CreateGuild(HDPlayer hDPlayer, string guildName, int icon, int beast)
        {
            return(hDPlayer.CreateGuild(guildName, icon, beast));
        }

        Task IHdGameServiceImpl.ChangeGuildIcon(HDPlayer hDPlayer, int icon)
        {
            return(hDPlayer.ChangeGuildIcon(icon));
        }

        Task IHdGameServiceImpl.Dissolve(HDPlayer hDPlayer)
        {
            return(hDPlayer.Dissolve());
        }

        Task <GuildCode> IHdGameServiceImpl.ApplyJoinGuild(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.ApplyJoinGuild(id));
        }

        Task <GuildCode> IHdGameServiceImpl.ApproveJoinGuild(HDPlayer hDPlayer, int uid, bool approve)
        {
            return(hDPlayer.ApproveJoinGuild(uid, approve));
        }

        Task <GuildCode> IHdGameServiceImpl.Appoint(HDPlayer hDPlayer, int uid, GuildPositionType title)
        {
            return(hDPlayer.Appoint(uid, title));
        }

        Task IHdGameServiceImpl.QuitGuild(HDPlayer hDPlayer)
        {
            return(hDPlayer.QuitGuild());
        }

        Task <IGuildApplyInfo> IHdGameServiceImpl.GetGuildInfo(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetGuildInfo());
        }

        Task <List <IGuildApplicationInfo> > IHdGameServiceImpl.GetGuildApplicationList(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetGuildApplicationList());
        }

        Task <List <IGuildPet> > IHdGameServiceImpl.GetGuildPetList(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetGuildPetList());
        }

        Task <List <BibiData> > IHdGameServiceImpl.GetGuildMessageList(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetGuildMessageList());
        }

        Task <List <GuildJournal> > IHdGameServiceImpl.GetGuildJournal(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetGuildJournal());
        }

        Task <GuildCode> IHdGameServiceImpl.StartCollection(HDPlayer hDPlayer, GuildBuildingType buildingType)
        {
            return(hDPlayer.StartCollection(buildingType));
        }

        Task <GuildCode> IHdGameServiceImpl.Donate(HDPlayer hDPlayer, GuildBuildingType buildingType, DonateType donateType)
        {
            return(hDPlayer.Donate(buildingType, donateType));
        }

        Task <GuildCode> IHdGameServiceImpl.UpgrateGuildBuilding(HDPlayer hDPlayer, GuildBuildingType buildingType)
        {
            return(hDPlayer.UpgrateGuildBuilding(buildingType));
        }

        Task <IFeadBeastResult> IHdGameServiceImpl.FeedBeast(HDPlayer hDPlayer, int beastId, int count)
        {
            return(hDPlayer.FeedBeast(beastId, count));
        }

        Task <List <IGuildMemberInfo> > IHdGameServiceImpl.GetGuildMemberList(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetGuildMemberList());
        }

        Task <GuildCode> IHdGameServiceImpl.SetNotice(HDPlayer hDPlayer, string notice)
        {
            return(hDPlayer.SetNotice(notice));
        }

        Task <GuildCode> IHdGameServiceImpl.SetDeclaration(HDPlayer hDPlayer, string dec)
        {
            return(hDPlayer.SetDeclaration(dec));
        }

        Task IHdGameServiceImpl.LeaveMessage(HDPlayer hDPlayer, string content)
        {
            return(hDPlayer.LeaveMessage(content));
        }

        Task <IGuildPet> IHdGameServiceImpl.OpenGuildPet(HDPlayer hDPlayer, int petId)
        {
            return(hDPlayer.OpenGuildPet(petId));
        }

        Task <GuildCode> IHdGameServiceImpl.EquipGuildPet(HDPlayer hDPlayer, int petId, bool equip)
        {
            return(hDPlayer.EquipGuildPet(petId, equip));
        }

        Task <List <IGuildBuilding> > IHdGameServiceImpl.GetGuildBuilding(HDPlayer hDPlayer, GuildBuildingType type)
        {
            return(hDPlayer.GetGuildBuilding(type));
        }

        Task <GuildCode> IHdGameServiceImpl.GuildExchange(HDPlayer hDPlayer, GuildBuildingType type, int id)
        {
            return(hDPlayer.GuildExchange(type, id));
        }

        Task <int> IHdGameServiceImpl.Fish(HDPlayer hDPlayer)
        {
            return(hDPlayer.Fish());
        }

        Task <IGuildMinerInfo> IHdGameServiceImpl.StartGuildMining(HDPlayer hDPlayer, int minerId, int mineId)
        {
            return(hDPlayer.StartGuildMining(minerId, mineId));
        }

        Task <GuildCode> IHdGameServiceImpl.CollectionGuildMining(HDPlayer hDPlayer, int minerId)
        {
            return(hDPlayer.CollectionGuildMining(minerId));
        }

        Task <IGuildApplyInfo> IHdGameServiceImpl.QueryGuildInfo(HDPlayer hDPlayer, int guildId)
        {
            return(hDPlayer.QueryGuildInfo(guildId));
        }

        Task <int> IHdGameServiceImpl.DonateGoods(HDPlayer hDPlayer, List <Item> goods)
        {
            return(hDPlayer.DonateGoods(goods));
        }

        Task <GuildCode> IHdGameServiceImpl.BuyGuildBossCount(HDPlayer hDPlayer)
        {
            return(hDPlayer.BuyGuildBossCount());
        }

        Task <GuildCode> IHdGameServiceImpl.OpenGuildBoss(HDPlayer hDPlayer, int bossId)
        {
            return(hDPlayer.OpenGuildBoss(bossId));
        }

        Task <IGuildBossInfo> IHdGameServiceImpl.EnterGuildBoss(HDPlayer hDPlayer, int bossId)
        {
            return(hDPlayer.EnterGuildBoss(bossId));
        }

        Task <double> IHdGameServiceImpl.EndGuildBoss(HDPlayer hDPlayer, int bossId, double attack)
        {
            return(hDPlayer.EndGuildBoss(bossId, attack));
        }

        Task <GuildCode> IHdGameServiceImpl.SendGuildBossReward(HDPlayer hDPlayer, int bossId)
        {
            return(hDPlayer.SendGuildBossReward(bossId));
        }

        Task <List <RankData> > IHdGameServiceImpl.GetGuildBossRank(HDPlayer hDPlayer, int bossId)
        {
            return(hDPlayer.GetGuildBossRank(bossId));
        }

        Task <List <IGuildBossInfo> > IHdGameServiceImpl.GetGuildBossList(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetGuildBossList());
        }

        Task <GuMuInfo> IHdGameServiceImpl.EnterGuMu(HDPlayer hDPlayer, int mapId)
        {
            return(hDPlayer.EnterGuMu(mapId));
        }

        Task <List <Item> > IHdGameServiceImpl.FireGuMuMining(HDPlayer hDPlayer, int hang, int lie)
        {
            return(hDPlayer.FireGuMuMining(hang, lie));
        }

        Task <List <Item> > IHdGameServiceImpl.PickGuMuMining(HDPlayer hDPlayer, int hang, int lie)
        {
            return(hDPlayer.PickGuMuMining(hang, lie));
        }

        Task <int> IHdGameServiceImpl.StartGuMuBattle(HDPlayer hDPlayer, int gumuId)
        {
            return(hDPlayer.StartGuMuBattle(gumuId));
        }

        Task <BattleEndResult> IHdGameServiceImpl.EndGuMuBattle(HDPlayer hDPlayer, List <sanxiaoStep> steps, int isWin, BattleDataRecive getdata, MiningDig digData)
        {
            return(hDPlayer.EndGuMuBattle(steps, isWin, getdata, digData));
        }

        Task <GuMuInfo> IHdGameServiceImpl.ResetCurrentGuMu(HDPlayer hDPlayer)
        {
            return(hDPlayer.ResetCurrentGuMu());
        }

        Task <bool> IHdGameServiceImpl.BuyGuBiShopItem(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.BuyGuBiShopItem(id));
        }

        Task <List <CSPvPRankData> > IHdGameServiceImpl.GetCSPvPMatchList(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetCSPvPMatchList());
        }

        Task <List <CSPvPRankData> > IHdGameServiceImpl.RefreshCSPvPMatchList(HDPlayer hDPlayer)
        {
            return(hDPlayer.RefreshCSPvPMatchList());
        }

        Task <bool> IHdGameServiceImpl.BuyLootCount(HDPlayer hDPlayer)
        {
            return(hDPlayer.BuyLootCount());
        }

        Task <bool> IHdGameServiceImpl.BuyGuMuFire(HDPlayer hDPlayer)
        {
            return(hDPlayer.BuyGuMuFire());
        }

        Task <CSPvPMatch> IHdGameServiceImpl.CSPvPMatch(HDPlayer hDPlayer, int sid, int uid)
        {
            return(hDPlayer.CSPvPMatch(sid, uid));
        }

        Task <List <Item> > IHdGameServiceImpl.CSPvPResult(HDPlayer hDPlayer, CSPvPMatch battle, bool win)
        {
            return(hDPlayer.CSPvPResult(battle, win));
        }

        Task <List <CSPvPRankData> > IHdGameServiceImpl.GetLootedRankList(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetLootedRankList());
        }

        Task <List <CSPvPRecord> > IHdGameServiceImpl.LootRecord(HDPlayer hDPlayer)
        {
            return(hDPlayer.LootRecord());
        }

        void IHdGameServiceImpl.PromoteComboSkillGS(HDPlayer hDPlayer, int skillId, int type)
        {
            hDPlayer.PromoteComboSkillGS(skillId, type);
        }

        Task <bool> IHdGameServiceImpl.UpgrateComboSkill(HDPlayer hDPlayer, int skillId)
        {
            return(hDPlayer.UpgrateComboSkill(skillId));
        }

        Task <bool> IHdGameServiceImpl.BuyChengZhangJiJin(HDPlayer hDPlayer)
        {
            return(hDPlayer.BuyChengZhangJiJin());
        }

        Task <ActivityInfo> IHdGameServiceImpl.GetActivityInfo(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetActivityInfo());
        }

        Task <int> IHdGameServiceImpl.GetInvitedCount(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetInvitedCount());
        }

        Task <bool> IHdGameServiceImpl.BuyWenZhangSkin(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.BuyWenZhangSkin(id));
        }

        Task <bool> IHdGameServiceImpl.ChangeWenZhangSkin(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.ChangeWenZhangSkin(id));
        }

        Task <bool> IHdGameServiceImpl.BuyActivityBattleCount(HDPlayer hDPlayer)
        {
            return(hDPlayer.BuyActivityBattleCount());
        }

        Task <TenGetRet> IHdGameServiceImpl.TenGet(HDPlayer hDPlayer, int type, int count, bool force)
        {
            return(hDPlayer.TenGet(type, count, force));
        }

        Task <int> IHdGameServiceImpl.ShengXing(HDPlayer hDPlayer, int skin, bool useItem)
        {
            return(hDPlayer.ShengXing(skin, useItem));
        }

        Task <bool> IHdGameServiceImpl.SkinStarInherit(HDPlayer hDPlayer, int source, int target)
        {
            return(hDPlayer.SkinStarInherit(source, target));
        }

        //house system
        Task <HomeInfo> IHdGameServiceImpl.VisitOther(HDPlayer hDPlayer, int sid, int uid)
        {
            return(hDPlayer.VisitOther(sid, uid));
        }

        Task IHdGameServiceImpl.LeaveHomeMessage(HDPlayer hDPlayer, int sid, int uid, string message)
        {
            return(hDPlayer.LeaveHomeMessage(sid, uid, message));
        }

        Task <List <Item> > IHdGameServiceImpl.BuyFurniture(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.BuyFurniture(id));
        }

        Task <List <Item> > IHdGameServiceImpl.SellFurniture(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.SellFurniture(id));
        }

        Task <bool> IHdGameServiceImpl.SaveHomeInfo(HDPlayer hDPlayer, List <furnitureInfo> houseDetail)
        {
            return(hDPlayer.SaveHomeInfo(houseDetail));
        }

        Task <bool> IHdGameServiceImpl.UpgradeFarmBuilding(HDPlayer hDPlayer, int id, int index)
        {
            return(hDPlayer.UpgradeFarmBuilding(id, index));
        }

        Task <List <Item> > IHdGameServiceImpl.PickFarmBuildingProduct(HDPlayer hDPlayer, int id, int index)
        {
            return(hDPlayer.PickFarmBuildingProduct(id, index));
        }

        Task <List <Item> > IHdGameServiceImpl.StealFarmProduct(HDPlayer hDPlayer, int sid, int uid, int id, int index)
        {
            return(hDPlayer.StealFarmProduct(sid, uid, id, index));
        }

        Task <List <BibiData> > IHdGameServiceImpl.GetHomeBattleMatchList(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetHomeBattleMatchList());
        }

        Task <List <BibiData> > IHdGameServiceImpl.RefreshHomeBattleMatchList(HDPlayer hDPlayer)
        {
            return(hDPlayer.RefreshHomeBattleMatchList());
        }

        Task <PvPMatch> IHdGameServiceImpl.AttackHome(HDPlayer hDPlayer, int sid, int uid)
        {
            return(hDPlayer.AttackHome(sid, uid));
        }

        Task <OccupyInfo> IHdGameServiceImpl.AttackHomeResult(HDPlayer hDPlayer, int sid, int uid, bool win)
        {
            return(hDPlayer.AttackHomeResult(sid, uid, win));
        }

        Task <bool> IHdGameServiceImpl.DissolveOccupy(HDPlayer hDPlayer)
        {
            return(hDPlayer.DissolveOccupy());
        }

        Task IHdGameServiceImpl.AbortOccupy(HDPlayer hDPlayer, int sid, int uid)
        {
            return(hDPlayer.AbortOccupy(sid, uid));
        }

        Task <bool> IHdGameServiceImpl.BuyHomeBattleCount(HDPlayer hDPlayer)
        {
            return(hDPlayer.BuyHomeBattleCount());
        }

        //bag system

        Task <EquipInfo> IHdGameServiceImpl.Forge(HDPlayer hDPlayer, int id, int item)
        {
            return(hDPlayer.Forge(id, item));
        }

        List <EquipInfo> IHdGameServiceImpl.GetEquips(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetEquips());
        }

        /// <summary>
        /// NewBuySkin calls the one-argument BuySkin overload with the type and returns its
        /// EquipInfo.
        /// </summary>
        Task <EquipInfo> IHdGameServiceImpl.NewBuySkin(HDPlayer hDPlayer, int type)
        {
            return(hDPlayer.BuySkin(type));
        }

        /// <summary>
        /// Auction members return their result synchronously rather than as a Task. The
        /// AuctionHouse data they work on is loaded in Launch.
        /// </summary>
        AuctionItem IHdGameServiceImpl.Consign(HDPlayer hDPlayer, int type, int price, int count, int id)
        {
            return(hDPlayer.Consign(type, price, count, id));
        }

        EquipInfo IHdGameServiceImpl.BuyAuctionItem(HDPlayer hDPlayer, int id, int count)
        {
            return(hDPlayer.BuyAuctionItem(id, count));
        }

        List <AuctionItem> IHdGameServiceImpl.GetSelfAuctionItems(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetSelfAuctionItems());
        }

        List <AuctionItem> IHdGameServiceImpl.GetAuctionItems(HDPlayer hDPlayer, ObjectType objType, int heroType)
        {
            return(hDPlayer.GetAuctionItems(objType, heroType));
        }

        EquipInfo IHdGameServiceImpl.CancelConsign(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.CancelConsign(id));
        }

        List <AuctionItem> IHdGameServiceImpl.GetDetailAuctionItems(HDPlayer hDPlayer, int type, int level)
        {
            return(hDPlayer.GetDetailAuctionItems(type, level));
        }

        bool IHdGameServiceImpl.Equip(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.Equip(id));
        }

        void IHdGameServiceImpl.SetHomeAccess(HDPlayer hDPlayer, int access)
        {
            hDPlayer.SetHomeAccess(access);
        }

        void IHdGameServiceImpl.SetHomeHero(HDPlayer hDPlayer, int hero)
        {
            hDPlayer.SetHomeHero(hero);
        }

        List <EquipInfo> IHdGameServiceImpl.GetSkins(HDPlayer hDPlayer)
        {
            return(hDPlayer.GetSkins());
        }

        Task <bool> IHdGameServiceImpl.BuyTowerShopItem(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.BuyTowerShopItem(id));
        }

        Task <Item> IHdGameServiceImpl.FasterAutoDig(HDPlayer hDPlayer)
        {
            return(hDPlayer.FasterAutoDig());
        }

        List <Item> IHdGameServiceImpl.ChangeItem(HDPlayer hDPlayer, int id, int count)
        {
            return(hDPlayer.ChangeItem(id, count));
        }

        List <Item> IHdGameServiceImpl.SellEquip(HDPlayer hDPlayer, int id)
        {
            return(hDPlayer.SellEquip(id));
        }

        Task <Item> IHdGameServiceImpl.FasterAutoTower(HDPlayer hDPlayer)
        {
            return(hDPlayer.FasterAutoTower());
        }

        /// <summary>
        /// Returns the Bingo page from HDPlayer.BingoChangePage. LoadUser and the bingo reset in
        /// ClearActivityData call the same method.
        /// </summary>
        Bingo IHdGameServiceImpl.BingoChangePage(HDPlayer hDPlayer)
        {
            return(hDPlayer.BingoChangePage());
        }

        void IHdGameServiceImpl.LaunchPetSkill(HDPlayer hDPlayer, int petId)
        {
            hDPlayer.LaunchPetSkill(petId);
        }

        Task <DrewSkyMiniRet> IHdGameServiceImpl.DrewSkyMini(HDPlayer hDPlayer)
        {
            return(hDPlayer.DrewSkyMini());
        }

        Task <int> IHdGameServiceImpl.HalloweenChange(HDPlayer hDPlayer)
        {
            return(hDPlayer.HalloweenChange());
        }

        Task <Item> IHdGameServiceImpl.XmasChange(HDPlayer hDPlayer)
        {
            return(hDPlayer.XmasChange());
        }
        /// <summary>
        /// Runs the same activity refresh as at startup, with ActivityUpdate as the callback.
        /// Launch's timer calls it once a minute.
        /// </summary>
        private void RefreshActivities()
        {
            HDCQ.Database.UpdateActivities(ActivityUpdate);
        }

        /// <summary>
        /// Per-minute tick. It runs NewDay if the daily reset moment fell between the last tick and
        /// now. It then updates every loaded player, moves `previous` forward, and logs the
        /// loaded-player count every 30 minutes.
        /// </summary>
        private void Update()
        {
            var now = DateTime.Now;
            // Today's reset moment is today's date plus GameTables.DailyResetTime. With a reset
            // time of 05:00, a tick at 04:59:30 followed by one at 05:00:30 triggers NewDay, and
            // the next tick does not.
            var snapshot = now.Date + HDCQ.GameTables.DailyResetTime;
            if (previous<snapshot && now>=snapshot)
            {
                NewDay();
            }

            // Snapshots the players before updating them, so the loop can safely add or remove
            // dictionary entries. HDPNow is the number of loaded players, and it is the value
            // written to the log.
            var players = Dao.AllPlayer.Values.ToArray();
            var HDPNow = players.Length;
            foreach (var player in players)
            {
                if (player != null)
                {
                    player.Update();
                }
            }
            // `previous` is updated only after NewDay and the player updates, so the comparison
            // above always uses the time of the last finished tick.
            previous = now;
            // Logs 在线人数 with the snapshot count once 30 or more minutes have passed since the last
            // sample, then resets the sample clock.
            if ((now - previousSample).TotalMinutes >= 30)
            {
                Dao.OperationLog(UserType.GameServer, 0, Operation.在线人数, "在线人数", 0, HDPNow, 0, "", "");
                previousSample = now;
            }
        }
    }
}
