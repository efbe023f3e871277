// Stand-in for Unity's WWW and WWWForm: a real HTTP request, made when the WWW is created, sent to
// the game-server stand-in named by the setting GAME_SERVER (default http://127.0.0.1:8998) with the
// URL's own path and query, so no run reaches the hosts or addresses that the code names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }

    public class WWW : IDisposable
    {
        internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        public static readonly List<string> requested = new List<string>();
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(bytes); } }

        public static string Server { get { return (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8998").TrimEnd('/'); } }

        /// <summary>The address a URL of the code goes to: the stand-in server, with the URL's path and query.</summary>
        public static string Local(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || uri.IsFile) return url;
            return Server + uri.PathAndQuery;
        }

        public WWW(string url) : this(url, null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, null, postData, headers) { }

        WWW(string url, WWWForm form, byte[] body, Dictionary<string, string> headers)
        {
            this.url = url;
            lock (requested) requested.Add(url);
            try
            {
                if (url.StartsWith("file://")) { bytes = System.IO.File.ReadAllBytes(new Uri(url).LocalPath); return; }
                var request = new HttpRequestMessage(form == null && body == null ? HttpMethod.Get : HttpMethod.Post, Local(url));
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                else if (body != null) request.Content = new ByteArrayContent(body);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = client.Send(request))
                {
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
        }

        public void Dispose() { }
    }
}
