// Stand-in for the Unity engine: WWW, WWWForm and UnityWebRequest (Unity 5.x API) over real HTTP.
// The game's URLs stay as written; Engine.HostMap sends each host to a loopback port. A request runs to its end when it starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            var res = Http.Request("GET", url, null, null);
            error = res.Error ?? (res.Status / 100 == 2 ? null : res.Status + " " + res.Reason);
            bytes = res.Body ?? new byte[0];
            isDone = true;
        }

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1.0f : 0.0f; } }
        /// <summary>
        /// In Unity this sets the priority of the decompression thread; here it is only stored and
        /// never read, because the request has already run on the calling thread.
        /// </summary>
        public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;

        public void Dispose()
        {
            bytes = null;
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields_ = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields_.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        // application/x-www-form-urlencoded (UTF-8)
        internal byte[] Encode()
        {
            var sb = new StringBuilder();
            foreach (var f in fields_)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(System.Net.WebUtility.UrlEncode(f.Key)).Append('=').Append(System.Net.WebUtility.UrlEncode(f.Value));
            }
            return Encoding.UTF8.GetBytes(sb.ToString());
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] data_;

        public string text { get { return data_ == null ? null : Encoding.UTF8.GetString(data_); } }
    }

    public class UnityWebRequest
    {
        string method_;
        string url_;
        byte[] body_;

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest { method_ = "POST", url_ = uri, body_ = formData.Encode() };
        }

        public bool isError { get; private set; }
        public bool isDone { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; private set; } = new DownloadHandler();

        // HTTP のエラー (4xx/5xx) は isError にならない (responseCode で分かる)。通信できなかったときだけ
        public AsyncOperation Send()
        {
            var res = Http.Request(method_, url_, body_, "application/x-www-form-urlencoded");
            isError = res.Error != null;
            responseCode = res.Status;
            downloadHandler.data_ = res.Body;
            isDone = true;
            return new AsyncOperation { isDone = true };
        }
    }
}

namespace UnityEngine.StandIn
{
    // WWW / UnityWebRequest / WebViewObject が共有する HTTP。ホスト名は HostMap で 127.0.0.1:port に置き換える
    public static class Http
    {
        public static int TimeoutSeconds = 30;

        public class Response
        {
            public int Status;
            public string Reason;
            public byte[] Body;
            public string Error;      // 通信できなかったときだけ (Unity の文言)
        }

        // 行き先はループバックだけなのでプロキシは使わない
        static readonly HttpClient client_ = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        public static Response Request(string method, string url, byte[] body, string contentType)
        {
            var res = Send(method, url, body, contentType);
            Engine.Log("HTTP " + method + " " + url + " -> " + (res.Error != null ? "error: " + res.Error : res.Status.ToString()));
            return res;
        }

        static Response Send(string method, string url, byte[] body, string contentType)
        {
            // Unity resolves the host through DNS, but this stub fails at once with the resolve
            // error for any host missing from Engine.HostMap; it also rebuilds the URL as plain
            // http to the mapped target with only the path and query, so the scheme, port and
            // fragment of the game's URL are dropped.
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || !Engine.HostMap.TryGetValue(uri.Host, out var target))
            {
                return new Response { Error = "Cannot resolve destination host" };
            }
            var req = new HttpRequestMessage(new HttpMethod(method), "http://" + target + uri.PathAndQuery);
            if (body != null)
            {
                req.Content = new ByteArrayContent(body);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(TimeoutSeconds)))
            {
                try
                {
                    using (var res = client_.Send(req, HttpCompletionOption.ResponseContentRead, cts.Token))
                    {
                        var ms = new MemoryStream();
                        res.Content.ReadAsStream(cts.Token).CopyTo(ms);
                        return new Response { Status = (int)res.StatusCode, Reason = res.ReasonPhrase, Body = ms.ToArray() };
                    }
                }
                catch (OperationCanceledException)
                {
                    return new Response { Error = "Request timeout" };
                }
                catch (HttpRequestException)
                {
                    return new Response { Error = "Cannot connect to destination host" };
                }
                catch (IOException)
                {
                    return new Response { Error = "Cannot connect to destination host" };
                }
            }
        }
    }
}
