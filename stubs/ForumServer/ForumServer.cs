// Stand-in for the game's forum server (the invite's player-name submission): a small HTTP server on loopback, started on
// first use, that keeps the submitted players in memory. UnityWebRequest.redirects points the forum's host at it.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ForumServer
{
    public static class ForumServerStandIn
    {
        private static readonly Dictionary<string, string> Players = new Dictionary<string, string>();
        private static string _address;

        /// <summary>The server's base address, http://127.0.0.1:PORT; the server starts on the first call.</summary>
        public static string Address
        {
            get
            {
                lock (Players)
                {
                    if (_address != null) return _address;
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    var listener = new HttpListener();
                    listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                    listener.Start();
                    Task.Run(async () =>
                    {
                        while (true) Handle(await listener.GetContextAsync());
                    });
                    return _address = $"http://127.0.0.1:{port}";
                }
            }
        }

        /// <summary>POST /submit-player {steamId, name, language}: {ok, existed, message}; a player is kept once per Steam ID.</summary>
        private static void Handle(HttpListenerContext context)
        {
            string reply;
            if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/submit-player")
            {
                context.Response.StatusCode = 404;
                reply = "{\"ok\":false,\"message\":\"not found\"}";
            }
            else
            {
                var body = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                string steamId = (string)body["steamId"], name = ((string)body["name"])?.Trim();
                lock (Players)
                {
                    if (string.IsNullOrEmpty(name)) reply = "{\"ok\":false,\"existed\":false,\"message\":\"empty name\"}";
                    else if (Players.ContainsKey(steamId)) reply = "{\"ok\":true,\"existed\":true,\"message\":\"\"}";
                    else
                    {
                        Players[steamId] = name;
                        reply = "{\"ok\":true,\"existed\":false,\"message\":\"\"}";
                    }
                }
            }
            var bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
