// Plain stand-in for the hosts the game service talks to, which are not part of this program: the service manager,
// one agent (the players' gateway, with a plain sign-in that takes the account uid) and the Yahoo point API (a billing
// service: it answers 0 points for everyone). JSON, one object per line, over TCP on 127.0.0.1.
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;

namespace Hosts
{
    public class Peer
    {
        public TcpClient    Client;
        public StreamWriter Writer;
        public int          Uid;
        public Peer         Service;

        public void Send(JObject message)
        {
            lock (this)
            {
                try
                {
                    Writer.WriteLine(message.ToString(Formatting.None));
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                {
                }
            }
        }
    }

    public class Program
    {
        private static Dictionary <string, Peer> services = new Dictionary <string, Peer>();
        private static Dictionary <int, Peer> clients = new Dictionary <int, Peer>();
        private static int lastUid;

        public static void Main()
        {
            Start(9000, 9001, 9002, 9003);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(int managerPort, int servicePort, int clientPort, int pointPort)
        {
            Listen(managerPort, (peer, m) => Manager(peer, m, servicePort), peer => { });
            Listen(servicePort, Service, peer => { });
            Listen(clientPort, Client, peer =>
            {
                clients.Remove(peer.Uid);
                peer.Service?.Send(new JObject { ["uid"] = peer.Uid, ["logout"] = true });
            });
            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + pointPort + "/");
            http.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var context = http.GetContext();
                    Console.WriteLine("point API {0}: 0", context.Request.Url);
                    using (var writer = new StreamWriter(context.Response.OutputStream))
                    {
                        writer.Write("0");
                    }
                }
            }) { IsBackground = true }.Start();
            Console.WriteLine("hosts: service manager {0}, agent {1} (services) {2} (clients), point API {3}", managerPort, servicePort, clientPort, pointPort);
        }

        private static void Listen(int port, Action <Peer, JObject> receive, Action <Peer> closed)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var peer = new Peer { Client = listener.AcceptTcpClient() };
                    peer.Writer = new StreamWriter(peer.Client.GetStream()) { AutoFlush = true };
                    peer.Uid    = Interlocked.Increment(ref lastUid);
                    new Thread(() =>
                    {
                        var reader = new StreamReader(peer.Client.GetStream());
                        try
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                lock (services)
                                {
                                    receive(peer, JObject.Parse(line));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("connection {0}: {1}", peer.Uid, ex.Message);
                        }
                        lock (services)
                        {
                            closed(peer);
                        }
                        peer.Client.Close();
                    }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private static void Manager(Peer peer, JObject message, int servicePort)
        {
            Console.WriteLine("service manager: {0} {1}", message["method"], message["args"].ToString(Formatting.None));
            var agents = new JArray();
            if ((string)message["method"] == "GetServicesInfo" && "agent".StartsWith((string)message["args"][0]))
            {
                agents.Add(new JObject { ["CustomInfo"] = new JObject { ["Host"] = "127.0.0.1", ["Port"] = servicePort }.ToString(Formatting.None) });
            }
            peer.Send(new JObject { ["rid"] = message["rid"], ["result"] = agents });
        }

        private static void Service(Peer peer, JObject message)
        {
            Peer client;
            if (message["path"] != null)
            {
                services[(string)message["path"]] = peer;
                Console.WriteLine("agent: service {0} connected", message["path"]);
            }
            else if ((string)message["method"] == "GetPlayerIP")
            {
                var ip = clients.TryGetValue((int)message["args"][0], out client) ? ((IPEndPoint)client.Client.Client.RemoteEndPoint).Address.ToString() : "";
                peer.Send(new JObject { ["rid"] = message["rid"], ["result"] = ip });
            }
            else if (clients.TryGetValue((int)message["uid"], out client))
            {
                message.Remove("uid");
                client.Send(message);
                if (message["kick"] != null)
                {
                    client.Client.Close();
                }
            }
        }

        private static void Client(Peer peer, JObject message)
        {
            if (message["login"] != null)
            {
                Console.WriteLine("agent: client {0} signs in as account {1}", peer.Uid, message["login"]);
                peer.Service      = services.GetValueOrDefault((string)message["path"] ?? "");
                clients[peer.Uid] = peer;
            }
            message["uid"] = peer.Uid;
            if (peer.Service == null)
            {
                peer.Send(new JObject { ["id"] = message["id"], ["error"] = "not signed in to a service" });
                return;
            }
            peer.Service.Send(message);
        }
    }
}
