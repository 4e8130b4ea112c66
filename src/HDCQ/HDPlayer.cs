/*
 * Keeps one player's live state on the server: a PlayerData with the saved records, a ClientProxy
 * made in the constructor for pushes to this player, and flags such as Online. Static members find
 * players in Dao.AllPlayer and hold server-wide mute and IP block sets. Login checks the IP block
 * set before LoginInit, and Off clears Online before saving. The item ids 金钱 and 钻石 map to the
 * gold and diamond fields and every other id to the bag list, so AddItems, Has and Pay branch the
 * same way, and Pay spends by adding a negative count.
 */
namespace HDCQ
{
    public partial class HDPlayer : User
    {
        public static bool IsJP;
        public static HashSet <string> MuteList    = new HashSet <string>();
        /// <summary>
        /// Login compares account.ip with these entries as exact strings.
        /// </summary>
        public static HashSet <string> IPBlockList = new HashSet <string>();

        public long                 PID;
        public account              account;
        public PlayerData           Data;
        public bool                 Online;
        public Guild                Guild;
        public HashSet <long>       orders = new HashSet <long>();
        public ClientProxy          Connection;
        public List <CSPvPRankData> CSPvPMatchList;
        public MiningInfo           miningInfo;
        public GuMuInfo             guMuInfo;

        public HDPlayer(int uid, long pid) : base(uid)
        {
            PID        = pid;
            // The proxy gets this player, so every push made through Connection goes to this
            // player.
            Connection = new ClientProxy(this);
        }

        public static bool IsYahoo
        {
            get
            {
                // True whenever YahooApi.ApiUrl holds any text.
                return(!string.IsNullOrEmpty(YahooApi.ApiUrl));
            }
        }

        public static bool HasPlayer(long pid)
        {
            return(Dao.AllPlayer.ContainsKey(pid));
        }

        public static HDPlayer GetPlayer(long pid)
        {
            // Unlike HasPlayer, this does no key check before indexing.
            return(Dao.AllPlayer[pid]);
        }

        public static HDPlayer FindPlayer(string uid)
        {
            // Matches on the decimal text of PID, so "1001" finds PID 1001 but "01001" finds
            // nothing; with no match the result is null.
            return(Dao.AllPlayer.Values.FirstOrDefault(p => p.PID.ToString() == uid));
        }

        public async void Off()
        {
            // Online is cleared before the save, so Update stops refilling physical even while the
            // save runs; a failed save is logged with the exception message and not rethrown.
            Online = false;
            try
            {
                await Data.SaveToDataBase();
            }
            catch (Exception ex)
            {
                Log.Error("save player {0} failed: {1}", PID, ex.Message);
            }
        }

        public void OnNewUserLogin()
        {
            Data.playerInfo.gold     += GameTables.Const("新手金币");
            Data.playerInfo.diamond  += GameTables.Const("新手钻石");
            // Physical is set to the cap rather than added, while gold and diamond are added to
            // what is already there.
            Data.playerInfo.physical  = GameTables.Const("体力上限");
        }

        public Task <LoginInitResult> Login()
        {
            if (IPBlockList.Contains(account.ip))
            {
                KickOut("IP封禁");
                // A blocked IP gets a kick and a completed task holding null, and LoginInit is not
                // run.
                return(Task.FromResult <LoginInitResult>(null));
            }
            return(LoginInit());
        }

        public Task <LoginInitResult> CreateRole(string name, int icon)
        {
            if (!GameTables.NameFilter.Check(name))
            {
                // A rejected name changes nothing and yields null.
                return(Task.FromResult <LoginInitResult>(null));
            }
            Data.playerInfo.name = name;
            Data.playerInfo.icon = icon;
            return(LoginInit());
        }

        public void ResetMining(int killBossCount, List <int> states)
        {
            miningInfo = new MiningInfo { level = killBossCount, states = states };
        }

        public void ResetGuMu(int gumuId, List <int> states)
        {
            guMuInfo = new GuMuInfo { id = gumuId, states = states };
        }

        public Bingo BingoChangePage()
        {
            var bingo = Data.activityInfo.bingo;
            if (bingo.cells.Count >= GameTables.Const("宾果格数"))
            {
                // Once the cells reach the "宾果格数" constant, the page moves on and the cells start
                // empty; with 25 as the constant, 25 cells give page + 1 and no cells. The
                // returned object is the stored one, changed in place.
                bingo.page++;
                bingo.cells.Clear();
            }
            return(bingo);
        }

        public void RefreshProgressCamp()
        {
            var camps = Data.activityInfo.ProgressCamp;
            // Pads with zeros up to the "兵种数" constant but never shortens; 3 entries with 5 as the
            // constant gain two zeros.
            while (camps.Count < GameTables.Const("兵种数"))
            {
                camps.Add(0);
            }
        }

        public void Recharge(int money, int diamonds, Operation operation, bool addVip, bool push)
        {
            var info     = Data.playerInfo;
            var activity = Data.activityInfo;
            // The diamonds go into five totals at once, while the two counts below grow by one per
            // call whatever the amount.
            info.diamond           += diamonds;
            info.rechargeDiamond   += diamonds;
            activity.rechargeGift  += diamonds;
            activity.dailyRecharge += diamonds;
            activity.disRecharge   += diamonds;
            activity.weeklyRechargeCount++;
            activity.rechargeRewardCount++;
            if (addVip)
            {
                // The VIP level is recomputed from rechargeDiamond only when addVip is set.
                SetVipLevel();
            }
            // The log gets the money, the diamonds added and the new balance.
            Dao.OperationLog(UserType.Player, PID, operation, "充值", money, diamonds, info.diamond, "", "");
            if (push)
            {
                Connection.OnPlayerInfo(info);
            }
        }

        private void SetVipLevel()
        {
            // Takes the highest ID among VIP rows whose Recharge is at most rechargeDiamond; with
            // rows (1, 100) and (2, 500) and 300 recharged the level is 1, and with no row reached
            // it is the ID type's default.
            Data.playerInfo.vip = GameTables.VIP.Where(v => v.Recharge <= Data.playerInfo.rechargeDiamond).Select(v => v.ID).DefaultIfEmpty().Max();
        }

        public void FinishedLimitedType(int type, int count)
        {
            var types = Data.playerServerData.limitedTypes;
            // A type not yet counted starts from 0; ClearDataWhenNewDay empties these tallies.
            types[type] = types.GetValueOrDefault(type) + count;
        }

        /// <summary>Japan: the diamonds are the platform's point balance.</summary>
        public async Task PointQuery(bool push)
        {
            // The local diamond count is overwritten with the platform's "point" result, not added
            // to.
            Data.playerInfo.diamond = await YahooApi.Query("point", PID);
            if (push)
            {
                Connection.OnPlayerInfo(Data.playerInfo);
            }
        }

        /// <summary>Japan: the VIP level follows all the points the player bought.</summary>
        public async Task UpdateVipLevel(bool push)
        {
            Data.playerInfo.rechargeDiamond = await YahooApi.Query("total", PID);
            // rechargeDiamond is replaced with the platform "total" before the level is computed
            // from it.
            SetVipLevel();
            if (push)
            {
                Connection.OnPlayerInfo(Data.playerInfo);
            }
        }

        public void ClearDataWhenNewDay()
        {
            Data.activityInfo.dailyRecharge = 0;
            Data.playerServerData.limitedTypes.Clear();
            Data.playerServerData.daily.Clear();
            // Each quest's row in 任务 is found by ID, and only the rows marked Daily are removed;
            // First throws for a quest id with no row.
            Data.playerServerData.quests.RemoveAll(q => GameTables.任务.First(r => r.ID == q.id).Daily);
        }

        public LoginInitResult PushInformationData()
        {
            // The result holds the live PlayerInfo and ActivityInfo objects themselves.
            return(new LoginInitResult { playerInfo = Data.playerInfo, activityInfo = Data.activityInfo });
        }

        public void Update()
        {
            if (Online && Data.playerInfo.physical < GameTables.Const("体力上限"))
            {
                // Adds one per call while Online and below the "体力上限" constant; with 100 as the
                // cap, 99 becomes 100 and then stays, and a value already above the cap is left
                // alone.
                Data.playerInfo.physical++;
            }
        }

        public void AddItems(List <Item> items)
        {
            foreach (var item in items)
            {
                if (item.id == (int)ItemType.金钱)
                {
                    Data.playerInfo.gold += item.count;
                }
                else if (item.id == (int)ItemType.钻石)
                {
                    Data.playerInfo.diamond += item.count;
                }
                else
                {
                    var bag = Data.playerServerData.items;
                    var own = bag.FirstOrDefault(i => i.id == item.id);
                    if (own == null)
                    {
                        // A new Item is made rather than storing the caller's, so later changes to
                        // the input list do not reach the bag.
                        bag.Add(new Item(item.id, item.count));
                    }
                    else
                    {
                        // Only the first bag entry with that id takes the count; counts may be
                        // negative when Pay spends.
                        own.count += item.count;
                    }
                }
            }
        }

        public List <Item> AddItems(string reward)
        {
            // The reward text is parsed into items by GameTables.Items, applied, and returned so
            // the caller can report what was given.
            var items = GameTables.Items(reward);
            AddItems(items);
            return(items);
        }

        public int Daily(string name, int add)
        {
            var daily = Data.playerServerData.daily;
            // Returns the new total, so an add of 0 just reads the counter; a missing name starts
            // from 0.
            return(daily[name] = daily.GetValueOrDefault(name) + add);
        }

        public bool Has(int id, int count)
        {
            // For bag items the counts of every entry with that id are summed before the
            // comparison.
            return((id == (int)ItemType.金钱 ? Data.playerInfo.gold : id == (int)ItemType.钻石 ? Data.playerInfo.diamond : Data.playerServerData.items.Where(i => i.id == id).Sum(i => i.count)) >= count);
        }

        public bool Pay(int id, int count)
        {
            if (!Has(id, count))
            {
                return(false);
            }
            AddItems(new List <Item> { new Item(id, -count) });
            // Entries brought to 0 are dropped, so the bag holds no empty entries after a payment;
            // gold and diamond are fields and are not affected.
            Data.playerServerData.items.RemoveAll(i => i.count == 0);
            return(true);
        }

        public bool Pay(IEnumerable <Item> cost)
        {
            // Every item is checked against current holdings before anything is taken, so a failed
            // check spends nothing.
            if (!cost.All(i => Has(i.id, i.count)))
            {
                return(false);
            }
            foreach (var item in cost)
            {
                Pay(item.id, item.count);
            }
            return(true);
        }

        public bool LevelUp(Dictionary <int, int> levels, int id, int currency, int cost)
        {
            var level = levels.GetValueOrDefault(id);
            // The price grows with the level: at level 2 with cost 50 the payment is 150 and the
            // level becomes 3; an id not in levels counts as level 0.
            if (!Pay(currency, cost * (level + 1)))
            {
                return(false);
            }
            levels[id] = level + 1;
            return(true);
        }
    }
}
