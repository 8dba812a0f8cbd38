// Stand-in for the game engine's web requests (not the engine itself): a real HTTP GET through the
// framework's HttpClient. See README.md.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public sealed class UnityWebRequest : IDisposable
    {
        static readonly HttpClient _client = new HttpClient();
        readonly string _url;

        UnityWebRequest(string url)
        {
            _url = url;
        }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isError { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);
        public AsyncOperation Send() => new AsyncOperation { task = Request() };
        public void Dispose() { }

        async Task Request()
        {
            try
            {
                // A non-success HTTP status makes GetStringAsync throw, so isError is set here,
                // whereas Unity leaves isError false for HTTP error codes.
                downloadHandler.text = await _client.GetStringAsync(_url);
            }
            catch (Exception e)
            {
                isError = true;
                error = e.Message;
            }
        }
    }

    public sealed class DownloadHandler
    {
        public string text { get; internal set; }
    }
}

namespace UnityEngine
{
    public sealed class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }
}
