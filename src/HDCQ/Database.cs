/*
 * Reads rows that outside programs leave in MySQL tables and hands them to callbacks. Every method
 * goes through Query, which runs DatabaseMysql.QueryObjects on a thread-pool task and then posts
 * the callback to MainContext. Some callers write state changes back after the callback runs.
 */
namespace HDCQ
{
    /// <summary>What other programs leave in the database for the service; each query runs aside and its callback on MainContext.</summary>
    public static class Database
    {
        /// <summary>
        /// Must be set before the first query, because every callback is posted through it.
        /// </summary>
        public static SynchronizationContext MainContext;

        private static void Query <T>(string sql, Action <List <T> > callback, params object[] args) where T : new()
        {
            // ContinueWith also runs after a failed query, and then t.Result rethrows that failure
            // when the posted delegate runs.
            Task.Run(() => DatabaseMysql.QueryObjects <T>(sql, args)).ContinueWith(t => MainContext.Post(state => callback(t.Result), null));
        }

        /// <summary>The activities begun since the last look (state 0), those still running (1) and those ended since (then 2).</summary>
        public static void UpdateActivities(Action <List <activity>, List <activity>, List <activity> > callback)
        {
            // A single timestamp serves as @p0 and as the split point, so the select, the update
            // and the filters all agree.
            var now = DateTime.Now;
            // The select runs before the update, so each row keeps its old state. For example, a
            // state 1 row whose end has passed goes to the third list and is stored as 2, while a
            // state 0 row that has already ended appears in no list.
            Query <activity>("select * from activity where state<2 and beginTime<=@p0; update activity set state=if(endTime<=@p0,2,1) where state<2 and beginTime<=@p0;",
                             list => callback(list.Where(a => a.state == 0 && a.endTime > now).ToList(), list.Where(a => a.state == 1 && a.endTime > now).ToList(),
                                              list.Where(a => a.state == 1 && a.endTime <= now).ToList()), now);
        }

        public static void UpdateRecharge(Action <List <recharge> > callback)
        {
            // Nothing is updated here, so waiting rows come back on every call.
            Query <recharge>("select * from recharge where state=@p0;", callback, (int)RechargeState.WAIT);
        }

        public static void CheckMailQueue()
        {
            Query <mailqueue>("select * from mailqueue where state=0;", list =>
            {
                foreach (var mail in list)
                {
                    PlayerData.SendMailToClient(mail.uid, mail.title, mail.content, mail.items);
                    // Each mail is marked as sent only after it has been handed to the client.
                    DatabaseMysql.ExecuteSQL("update mailqueue set state=1 where id=@p0;", mail.id);
                }
            });
        }

        /// <summary>Every notice; the state that callback gives one is kept.</summary>
        public static void UpdateSystemNotices(Action <List <systemnotice> > callback)
        {
            Query <systemnotice>("select * from systemnotice;", list =>
            {
                // States are snapshotted by index so that only rows whose state the callback
                // changed are written back.
                var states = list.Select(n => n.state).ToList();
                callback(list);
                for (var i = 0; i < list.Count; i++)
                {
                    if (list[i].state != states[i])
                    {
                        DatabaseMysql.ExecuteSQL("update systemnotice set state=@p0 where id=@p1;", list[i].state, list[i].id);
                    }
                }
            });
        }

        /// <summary>The uids banned (type 0) and muted (1), and the IPs blocked (2).</summary>
        public static void UpdateBanList(Action <List <string>, List <string>, List <string> > callback)
        {
            // Rows with any other type are dropped.
            Query <ban>("select * from ban;", list => callback(list.Where(b => b.type == 0).Select(b => b.value).ToList(), list.Where(b => b.type == 1).Select(b => b.value).ToList(),
                                                               list.Where(b => b.type == 2).Select(b => b.value).ToList()));
        }
    }
}
