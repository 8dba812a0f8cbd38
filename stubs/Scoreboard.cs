// Stand-in for the online scoreboard (not the real service): a small HTTP server on loopback that
// records each submitted name and score and answers with what it recorded. See README.md.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Standin
{
    public sealed class Scoreboard : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly List<(string name, int score)> _records = new List<(string, int)>();

        /// <summary>
        /// Listens on 127.0.0.1 at a free port picked at start.
        /// </summary>
        public Scoreboard()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/submitHighscore/";
            probe.Stop();
            _listener.Prefixes.Add(url);
            _listener.Start();
            Task.Run(Serve);
        }

        public string url { get; }

        public List<(string name, int score)> records
        {
            get
            {
                lock (_records)
                {
                    return new List<(string, int)>(_records);
                }
            }
        }

        async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                string name = context.Request.QueryString["name"];
                int.TryParse(context.Request.QueryString["score"], out int score);
                lock (_records)
                {
                    _records.Add((name, score));
                }
                byte[] body = Encoding.UTF8.GetBytes($"recorded {name}: {score}");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
