// Small working replacement of the maker's framework (not to be had): the main loop, its timers and the operator's command line.
using System.Collections.Concurrent;
using System.Text;
using System.Text.RegularExpressions;
using EasyGame;

namespace HD
{
    public class ServiceContext : SynchronizationContext
    {
        public static ServiceContext Instance;
        private BlockingCollection <Action> queue = new BlockingCollection <Action>();
        internal List <Timer> timers = new List <Timer>();
        private bool running = true;

        public ServiceContext()
        {
            Instance = this;
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            queue.Add(() => callback(state));
        }

        public void Run()
        {
            SetSynchronizationContext(this);
            while (running)
            {
                try
                {
                    queue.Take()();
                }
                catch (Exception ex)
                {
                    Log.Error("{0}\n{1}", ex.Message, ex.StackTrace);
                }
            }
        }

        public void Exit()
        {
            Post(state => running = false, null);
        }

        public void SetTimer(int ms, Action action)
        {
            timers.Add(new Timer(state => Post(s => action(), null), null, ms, ms));
        }

        public void TimeoutCheck(int ms)
        {
            SetTimer(ms, Connection.CheckTimeouts);
        }

        public void LaunchCmdline(Type commands, object target)
        {
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "exit")
                {
                    var words  = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
                    var method = words.Length == 0 ? null : commands.GetMethod(words[0]);
                    if (method == null || method.GetParameters().Length != words.Length - 1)
                    {
                        Log.Error("unknown command or wrong number of arguments: {0}", line);
                        continue;
                    }
                    Post(async state =>
                    {
                        try
                        {
                            var args   = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray();
                            var result = method.Invoke(target, args);
                            if (result is Task task)
                            {
                                await task;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("{0} failed: {1}", words[0], (ex.InnerException ?? ex).Message);
                        }
                    }, null);
                }
                if (line != null)
                {
                    Exit();
                }
            }) { IsBackground = true }.Start();
        }
    }
}
