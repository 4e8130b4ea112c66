/*
 * Holds the saved state of one player: five records keyed by uid plus the mail list. A new player
 * gets fresh records from the public constructor; an existing one is read by LoadFromDataBase, one
 * query per table, and written back by SaveToDataBase as one batch of statements. Static helpers
 * deliver mail either to a player in Dao.AllPlayer or straight into the mail table, and send the
 * Zoumadeng push to online players.
 */
namespace HDCQ
{
    public class PlayerData
    {
        public long             uid;
        public PlayerInfo       playerInfo;
        public ActivityInfo     activityInfo;
        public PvPPlayerInfo    pvpinfo;
        public pet              pet;
        public PlayerServerData playerServerData;
        public List <Mail>      mails = new List <Mail>();

        /// <summary>
        /// Lets LoadFromDataBase fill each field from the database without first building the fresh
        /// records of the public constructor.
        /// </summary>
        private PlayerData()
        {
        }

        public PlayerData(long uid, string username)
        {
            this.uid         = uid;
            playerInfo       = new PlayerInfo { uid = uid, name = username };
            activityInfo     = new ActivityInfo { uid = uid };
            pvpinfo          = new PvPPlayerInfo { uid = uid };
            pet              = new pet { uid = uid };
            playerServerData = new PlayerServerData { uid = uid };
        }

        /// <summary>
        /// Returns the list inside playerServerData itself, so changes made through either name
        /// reach the same list.
        /// </summary>
        public List <int> states
        {
            get
            {
                return(playerServerData.states);
            }
        }

        public List <int> guMuStates
        {
            get
            {
                return(playerServerData.guMuStates);
            }
        }

        private static T Row <T>(string table, long uid) where T : new()
        {
            return(DatabaseMysql.QueryObjects <T>("select * from `" + table + "` where uid=@p0;", uid)[0]);
        }

        public static Task <PlayerData> LoadFromDataBase(long uid)
        {
            // All queries run before this returns, so the Task is already complete; mails come
            // back in id order.
            return(Task.FromResult(new PlayerData
            {
                uid              = uid,
                playerInfo       = Row <PlayerInfo>("playerinfo", uid),
                activityInfo     = Row <ActivityInfo>("activityinfo", uid),
                pvpinfo          = Row <PvPPlayerInfo>("pvpdata", uid),
                pet              = Row <pet>("pet", uid),
                playerServerData = Row <PlayerServerData>("playerserverdata", uid),
                mails            = DatabaseMysql.QueryObjects <Mail>("select * from mail where uid=@p0 order by id;", uid)
            }));
        }

        public Task SaveNewPlayer()
        {
            return(SaveToDataBase());
        }

        public Task SaveToDataBase()
        {
            // One args list passes through every Dao.Replace call in turn, so the parameters of
            // all statements end up in one array for a single ExecuteSQLAsync call; a player with
            // 3 mails gives 8 statements.
            var args = new List <object>();
            var sql  = Dao.Replace("playerinfo", playerInfo, args) + Dao.Replace("activityinfo", activityInfo, args) + Dao.Replace("pvpdata", pvpinfo, args)
                       + Dao.Replace("pet", pet, args) + Dao.Replace("playerserverdata", playerServerData, args) + string.Concat(mails.Select(m => Dao.Replace("mail", m, args)));
            return(DatabaseMysql.ExecuteSQLAsync(sql, args.ToArray()));
        }

        public static void SendMailToClient(MailType type, long uid, List <Item> items, params object[] args)
        {
            var template = GameTables.邮件.First(m => m.ID == (int)type);
            // The extra args fill the template's placeholders through string.Format.
            SendMailToClient(uid, template.Title, string.Format(template.Content, args), items);
        }

        public static void SendMailToClient(long uid, string title, string content, List <Item> items)
        {
            var mail = new Mail { uid = uid, title = title, content = content, items = items, time = DateTime.Now };
            HDPlayer player;
            if (Dao.AllPlayer.TryGetValue(uid, out player))
            {
                // Numbering follows the in-memory list: with 4 mails the new one gets id 5 and is
                // written by the next SaveToDataBase.
                mail.id = player.Data.mails.Count + 1;
                player.Data.mails.Add(mail);
            }
            else
            {
                // For a player not in Dao.AllPlayer, SQL counts that uid's mail rows and adds one
                // for the id, and the state starts at 0.
                DatabaseMysql.ExecuteSQL("insert into mail (uid, id, title, content, items, time, state) select @p0, count(*) + 1, @p1, @p2, @p3, @p4, 0 from mail where uid=@p0;",
                                         uid, title, content, items, mail.time);
            }
        }

        public static void SendZoumadeng(string content, string beginTime, string loop, string duration)
        {
            // Only players whose Online flag is set get the push.
            foreach (var player in Dao.AllPlayer.Values.Where(p => p.Online))
            {
                player.Connection.OnZoumadeng(content, beginTime, loop, duration);
            }
        }
    }
}
