/*
 * Tests the operator's command line and table loading against the running service. Typed lines
 * come from a replaced standard input and run on the service loop, and console output is captured
 * to check what is and is not logged. Where a test changes settings or tables, it sets them back
 * before it ends, for the tests that follow.
 */
using System.Text;
using Game;
using HD;

public class ConsoleTests
{
    /// <summary>
    /// Swaps standard output for a string writer while work runs and returns everything written to
    /// it. The finally block puts an auto-flushing writer on the real standard output even when
    /// work throws, so later output does not go into the string.
    /// </summary>
    public static string Logged(Action work)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            work();
        }
        finally
        {
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }
        return(output.ToString());
    }

    [Fact]
    public void TypedCommandsSetTheService()
    {
        var log = Logged(() =>
        {
            Console.SetIn(new StringReader("DebugEnable true\nSetJP true\nSetYahoo http://127.0.0.1:19003\nSetVectorApi secret \"http://vector api\"\n"
                                           + "SetConnectionString \"" + Service.Server + ";Database=hdother\"\nSetServicePath s2\nSetJp true\nSetJP\n"));
            DatabaseMysql.ExecuteSQL("create database if not exists hdother;");
            Service.Context.LaunchCmdline(typeof(ICmdLine), Service.Game);
            // The lines are read on another thread and run later on the loop, so the test waits
            // until SetServicePath s2 has taken effect.
            Service.Until(() => Service.Game.serivcePath == "s2");
            Assert.Equal("hdother", Service.Scalar <string>("select database() v;"));
            Service.Cmd.SetConnectionString(Service.Server + ";Database=hdtest");
            // Each debug line is posted and waited on, so the two are written in order around
            // DebugEnable(false).
            Service.Do(() => Log.Debug("debug shown")).Wait();
            Service.Do(() => Service.Cmd.DebugEnable(false)).Wait();
            Service.Do(() => Log.Debug("debug hidden")).Wait();
        });
        Assert.True(HDPlayer.IsJP && HDPlayer.IsYahoo);
        Assert.Equal(("secret", "http://vector api"), (VectorApi.KeyString, VectorApi.Url));
        Assert.Contains("debug shown", log);
        Assert.DoesNotContain("debug hidden", log);
        // The key given to SetVectorApi must not appear in the output.
        Assert.DoesNotContain("secret", log);
        Assert.Equal(2, log.Split("unknown command or wrong number of arguments").Length - 1);
        Service.Do(() =>
        {
            Service.Cmd.SetJP(false);
            Service.Cmd.SetYahoo(null);
            Service.Cmd.SetServicePath("s1");
        }).Wait();
    }

    [Fact]
    public void ExitEndsTheService()
    {
        var context = new ServiceContext();
        // The constructor made the new context the static Instance. Putting the shared context
        // back keeps other tests' posts on the running loop, while Exit still posts to the new
        // context that launched the reader.
        ServiceContext.Instance = Service.Context;
        Console.SetIn(new StringReader("exit\n"));
        context.LaunchCmdline(typeof(ICmdLine), Service.Game);
        var run = new Thread(context.Run);
        run.Start();
        // The exit line ends the reader, which stops the new loop, so Run must return within five
        // seconds.
        Assert.True(run.Join(5000));
    }

    [Fact]
    public void LoadTableReadsTablesAndFilters()
    {
        var gbk = Directory.CreateTempSubdirectory().FullName;
        foreach (var file in Directory.GetFiles(Service.Root + "src/tables"))
        {
            // Rewrites every table in the GBK code page, which needs the code pages provider
            // registered, so LoadGameTables must decode with the encoding it is given.
            File.WriteAllText(Path.Combine(gbk, Path.GetFileName(file)), File.ReadAllText(file), Encoding.GetEncoding("gbk"));
        }
        Service.Do(() => Service.Cmd.LoadGameTables(gbk, "gbk")).Wait();
        Assert.Equal("白银", GameTables.段位标准[1].Name);
        // Loading from a folder that does not exist is expected to log an error.
        var log = Logged(() => Service.Do(() => Service.Cmd.LoadTable("/no/such/folder")).Wait());
        Assert.Contains("Error", log);
        // Reloading the usual tables restores what other tests rely on; a few of the loaded values
        // are checked.
        Service.Do(() => Service.Cmd.LoadTable(Service.Root + "src/tables")).Wait();
        Assert.Equal(TimeSpan.FromHours(5), GameTables.DailyResetTime);
        Assert.Equal((7, 3, 1001), (GameTables.PvPSeasonDays, GameTables.ActivityBattleFreeCount, GameTables.baseTrialId));
    }
}
