// Small working replacement of the maker's framework (not to be had): the game service base, its users, call stubs
// and its connections to the agents and the service manager (JSON, one object per line, over TCP).
using System.Net.Sockets;
using System.Reflection;
using HD;
using Newtonsoft.Json;

namespace Backend
{
    public class AgentInfo
    {
        public string Host;
        public int    Port;
    }
}

namespace EasyGame
{
    public enum ServiceStatus
    {
        Running
    }

    public class ServiceInfo
    {
        public string CustomInfo;
    }

    public class Connection
    {
        private static int nextId;
        private static Dictionary <int, (DateTime time, TaskCompletionSource <JToken> source)> waiting = new Dictionary <int, (DateTime, TaskCompletionSource <JToken>)>();
        private TcpClient    client;
        private StreamWriter writer;

        public Connection(string host, int port)
        {
            client = new TcpClient(host, port);
            writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
            var reader = new StreamReader(client.GetStream());
            new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var message = JObject.Parse(line);
                        ServiceContext.Instance.Post(state => Receive(message), null);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                {
                }
            }) { IsBackground = true }.Start();
        }

        public void Send(JObject message)
        {
            writer.WriteLine(message.ToString(Formatting.None));
        }

        public Task <JToken> Request(string method, params object[] args)
        {
            var source = new TaskCompletionSource <JToken>();
            waiting[++nextId] = (DateTime.Now, source);
            Send(new JObject { ["rid"] = nextId, ["method"] = method, ["args"] = JArray.FromObject(args) });
            return(source.Task);
        }

        protected virtual void Receive(JObject message)
        {
            if (waiting.Remove((int)message["rid"], out var request))
            {
                request.source.SetResult(message["result"]);
            }
        }

        public static void CheckTimeouts()
        {
            foreach (var request in waiting.Where(w => (DateTime.Now - w.Value.time).TotalSeconds > 30).ToList())
            {
                waiting.Remove(request.Key);
                request.Value.source.SetException(new TimeoutException("request " + request.Key + " timed out"));
            }
        }

        public void Close()
        {
            client.Close();
        }
    }

    public class ServiceManager : Connection
    {
        public ServiceManager(string host, int port) : base(host, port)
        {
        }

        public async Task <List <ServiceInfo> > GetServicesInfo(string prefix)
        {
            return((await Request("GetServicesInfo", prefix)).ToObject <List <ServiceInfo> >());
        }
    }

    public class AgentConnection : Connection
    {
        private GameServiceBase service;

        public AgentConnection(GameServiceBase service, string host, int port) : base(host, port)
        {
            this.service = service;
        }

        public async Task <string> GetPlayerIP(int uid)
        {
            return((string)await Request("GetPlayerIP", uid));
        }

        protected override void Receive(JObject message)
        {
            if (message["rid"] != null)
            {
                base.Receive(message);
            }
            else
            {
                service.Receive(this, message);
            }
        }
    }

    public class User
    {
        public static Dictionary <int, AgentConnection> Agents = new Dictionary <int, AgentConnection>();
        public int             ID;
        public AgentConnection Agent;
        public event Action    OnDisconnect;

        public User(int uid)
        {
            Reconnect(uid);
        }

        public void Reconnect(int uid)
        {
            ID    = uid;
            Agent = Agents[uid];
        }

        private void Send(JObject message)
        {
            message["uid"] = ID;
            Agent.Send(message);
        }

        public void KickOut(string reason)
        {
            Send(new JObject { ["kick"] = reason });
        }

        public void Push(string name, params object[] args)
        {
            Send(new JObject { ["push"] = name, ["args"] = JArray.FromObject(args) });
        }

        internal void Disconnect()
        {
            OnDisconnect?.Invoke();
        }
    }

    public class ServiceStub
    {
        public string  Name;
        private Type   type;
        private object impl;

        public ServiceStub(string name, Type type, object impl)
        {
            Name      = name;
            this.type = type;
            this.impl = impl;
        }

        public async Task <JToken> Invoke(User user, string name, JArray args)
        {
            var method = type.GetMethod(name);
            var values = method.GetParameters().Select((p, i) => i == 0 ? user : args[i - 1].ToObject(p.ParameterType)).ToArray();
            var result = method.Invoke(impl, values);
            if (result is Task task)
            {
                await task;
                result = method.ReturnType.IsGenericType ? task.GetType().GetProperty("Result").GetValue(task) : null;
            }
            return(result == null ? null : JToken.FromObject(result));
        }
    }

    public abstract class GameServiceBase
    {
        public string         serivcePath;
        public string         agentPrefix;
        public ServiceManager ServiceManager;
        private Dictionary <string, ServiceStub> stubs = new Dictionary <string, ServiceStub>();
        private Dictionary <int, User> users = new Dictionary <int, User>();
        private List <Connection> connections = new List <Connection>();

        public ServiceContext Context
        {
            get
            {
                return(ServiceContext.Instance);
            }
        }

        protected void AddServiceStub(ServiceStub stub)
        {
            stubs[stub.Name] = stub;
        }

        protected abstract Task <User> LoadUser(int uid, long playerKey);

        public async Task ConnectServiceManager(string host, int port, string sessionId, string customInfo)
        {
            ServiceManager = new ServiceManager(host, port);
            connections.Add(ServiceManager);
            await ServiceManager.Request("Register", sessionId, serivcePath, customInfo);
        }

        public void ConnectAgent(Backend.AgentInfo info)
        {
            var agent = new AgentConnection(this, info.Host, info.Port);
            connections.Add(agent);
            agent.Send(new JObject { ["path"] = serivcePath });
        }

        public void UpdateStatus(ServiceStatus status)
        {
            ServiceManager.Request("UpdateStatus", status.ToString());
        }

        public void Close()
        {
            foreach (var connection in connections)
            {
                connection.Close();
            }
        }

        internal async void Receive(AgentConnection agent, JObject message)
        {
            var uid   = (int)message["uid"];
            var reply = new JObject { ["uid"] = uid, ["id"] = message["id"] };
            User user;
            try
            {
                if (message["logout"] != null)
                {
                    if (users.Remove(uid, out user) && user.ID == uid)
                    {
                        user.Disconnect();
                    }
                    return;
                }
                if (message["login"] != null)
                {
                    User.Agents[uid] = agent;
                    users[uid]       = await LoadUser(uid, (long)message["login"]);
                    reply["result"]  = true;
                }
                else if (!users.TryGetValue(uid, out user))
                {
                    reply["error"] = "not logged in";
                }
                else
                {
                    reply["result"] = await stubs[(string)message["service"]].Invoke(user, (string)message["method"], (JArray)message["args"] ?? new JArray());
                }
            }
            catch (Exception ex)
            {
                reply["error"] = (ex is TargetInvocationException ? ex.InnerException : ex).Message;
            }
            agent.Send(reply);
        }
    }
}
