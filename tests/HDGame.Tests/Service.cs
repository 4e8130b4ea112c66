/*
 * Shared harness for the game server tests. The static constructor creates an empty hdtest
 * database, runs the service context loop on a background thread, starts hosts on ports 19000 to
 * 19003, loads the schema and tables, then connects and launches the game. Get and Do post work to
 * that loop and return a task, so tests touch server state only from the loop's thread; Until
 * polls such work. Client speaks line-based JSON to port 19002, logs in on creation, matches
 * replies by request id and queues other messages as pushes.
 */
using System.Net.Sockets;
using Game;
using HD;
using Newtonsoft.Json;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class Service
{
    /// <summary>
    /// Five directories up from the build output; the constructor reads src/schema.sql and
    /// src/tables from here.
    /// </summary>
    public static readonly string         Root    = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../"));
    /// <summary>
    /// Taken from HDGAME_DB when set; only the game's own connection gets the hdtest database
    /// appended.
    /// </summary>
    public static readonly string         Server  = Environment.GetEnvironmentVariable("HDGAME_DB") ?? "Server=127.0.0.1;User ID=hd;Password=hd";
    public static readonly ServiceContext Context = new ServiceContext();
    public static readonly HDGameService  Game    = new HDGameService();
    public static ICmdLine                Cmd     = Game;

    /// <summary>The work on the main loop takes only locals: a static of Service would wait for this to end.</summary>
    static Service()
    {
        ICmdLine cmd    = Game;
        string   root   = Root;
        string   server = Server;
        DatabaseMysql.Initialize(server);
        // Each run starts from an empty hdtest database.
        DatabaseMysql.ExecuteSQL("drop database if exists hdtest; create database hdtest;");
        // The loop must already be running before Do, because Do only posts work to it.
        new Thread(Context.Run) { IsBackground = true }.Start();
        Hosts.Program.Start(19000, 19001, 19002, 19003);
        Do(() =>
        {
            cmd.SetConnectionString(server + ";Database=hdtest");
            DatabaseMysql.ExecuteSQL(File.ReadAllText(root + "src/schema.sql"));
            cmd.LoadTable(root + "src/tables");
        }).Wait();
        // Get hands back the task that the connect call returns, so Result waits for the post and
        // Wait waits for the connect; Launch is awaited the same way.
        Get(() => cmd.ConnectServiceManager("127.0.0.1", 19000, "s1")).Result.Wait();
        Get(() => cmd.Launch("agent")).Result.Wait();
    }

    public static Task <T> Get <T>(Func <T> work)
    {
        var done = new TaskCompletionSource <T>();
        Context.Post(state =>
        {
            try
            {
                // An exception from work is stored in the task, so Wait or Result rethrows it on
                // the test thread.
                done.SetResult(work());
            }
            catch (Exception ex)
            {
                done.SetException(ex);
            }
        }, null);
        return(done.Task);
    }

    public static Task Do(Action work)
    {
        return(Get(() =>
        {
            work();
            return(true);
        }));
    }

    public static void Until(Func <bool> done)
    {
        // Polls up to 100 times, 100 ms apart (about ten seconds), then asserts once more so that
        // a timeout fails the test.
        for (var i = 0; i < 100 && !Get(done).Result; i++)
        {
            Thread.Sleep(100);
        }
        Assert.True(Get(done).Result);
    }

    public static void Tick()
    {
        // Sets every context timer to fire at once and then every minute, so timer work runs
        // without a minute's wait.
        Context.timers.ForEach(t => t.Change(0, 60000));
    }

    public static long NewAccount()
    {
        // The next uid is one past the highest, or 20001 in an empty table; the username is user
        // plus the uid, which SaveTests checks after a reload.
        var uid = DatabaseMysql.QueryObjects <account>("select ifnull(max(uid), 20000) + 1 uid from account;")[0].uid;
        DatabaseMysql.ExecuteSQL("insert into account (uid, username) values (@p0, @p1);", uid, "user" + uid);
        return(uid);
    }

    public static T Scalar <T>(string sql, params object[] args)
    {
        // The query must alias its single column as v and return a row, since [0] is read
        // unchecked.
        return(DatabaseMysql.QueryObjects <Row <T> >(sql, args)[0].v);
    }

    public class Row <T>
    {
        public T v;
    }
}

public class Client : IDisposable
{
    public readonly long    Account;
    public readonly JObject Login;
    public List <JObject>   Pushes = new List <JObject>();
    private TcpClient       tcp;
    private StreamReader    reader;
    private StreamWriter    writer;
    private int             id;

    /// <summary>
    /// Zero creates a new account, while an existing uid logs that account back in, as the mail
    /// test does. The first line after the login message is kept as Login.
    /// </summary>
    public Client(long account = 0)
    {
        Account = account == 0 ? Service.NewAccount() : account;
        tcp     = new TcpClient("127.0.0.1", 19002) { ReceiveTimeout = 15000 };
        reader  = new StreamReader(tcp.GetStream());
        writer  = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
        Send(new JObject { ["login"] = Account, ["path"] = "s1" });
        Login = Next();
    }

    public HDPlayer Player
    {
        get
        {
            return(HDPlayer.GetPlayer(Account));
        }
    }

    public bool Ok(string method, params object[] args)
    {
        return((bool)Call(method, args));
    }

    public void Give(int id, int count)
    {
        Service.Do(() => Player.AddItems(new List <Item> { new Item(id, count) })).Wait();
    }

    private void Send(JObject message)
    {
        writer.WriteLine(message.ToString(Formatting.None));
    }

    public JObject Next()
    {
        var line = reader.ReadLine();
        return(line == null ? null : JObject.Parse(line));
    }

    public JToken Call(string method, params object[] args)
    {
        return(CallOn("IHdGameService", method, args));
    }

    public JToken CallOn(string service, string method, params object[] args)
    {
        Send(new JObject { ["id"] = ++id, ["service"] = service, ["method"] = method, ["args"] = JArray.FromObject(args) });
        for (var m = Next(); m != null; m = Next())
        {
            // Messages without this request's id, pushes included, are kept for Push.
            if ((int?)m["id"] != id)
            {
                Pushes.Add(m);
            }
            else
            {
                // A reply with an error field becomes an exception; if the stream closes first,
                // the result is null.
                return(m["error"] != null ? throw new Exception((string)m["error"]) : m["result"]);
            }
        }
        return(null);
    }

    public JObject Push(string name)
    {
        // A message matches either by its push field or by having a property with that name, as
        // kick messages do.
        Func <JObject, bool> match = p => (string)p["push"] == name || p[name] != null;
        var push = Pushes.FirstOrDefault(match);
        // Reads the socket until a match arrives; each read is bounded by the 15-second
        // ReceiveTimeout, and non-matching messages read here are not queued.
        while (push == null)
        {
            var m = Next();
            push = match(m) ? m : null;
        }
        Pushes.Remove(push);
        return(push);
    }

    public void Dispose()
    {
        tcp.Close();
    }
}
