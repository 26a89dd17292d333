// Stand-in for the game's servers: routes each request to the asset server, the API or a web-view page.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class Settings
{
    public int Port;
    public string BuildDir = DefaultBuild();
    public string StateFile;
    public string PkgVer = "1.0";
    public string ResVer = "1.0";
    public int Maintenance;

    static string DefaultBuild()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var p = Path.Combine(dir.FullName, "data", "build");
            if (Directory.Exists(p)) return p;
        }
        return Path.Combine(AppContext.BaseDirectory, "build");
    }
}

public class GameServer : IDisposable
{
    public const string Bucket = "example-bucket";

    readonly Settings settings_;
    HttpListener listener_;
    readonly object lock_ = new object();
    Thread thread_;

    public GameServer(Settings settings)
    {
        settings_ = settings;
        Api = new ApiServer(settings);
        Pages = new WebPages(Api);
    }

    public int Port { get; private set; }
    public ApiServer Api { get; }
    public WebPages Pages { get; }

    public void Start()
    {
        for (int port = settings_.Port != 0 ? settings_.Port : 18000 + Environment.ProcessId % 1000; ; port++)
        {
            try
            {
                // 使えなかったリスナーは閉じられているので、ポートごとに作り直す
                listener_ = new HttpListener();
                listener_.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener_.Start();
                Port = port;
                break;
            }
            catch (HttpListenerException) when (settings_.Port == 0)
            {
            }
        }
        thread_ = new Thread(Serve) { IsBackground = true };
        thread_.Start();
    }

    void Serve()
    {
        while (listener_.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener_.GetContext(); }
            catch (Exception) { return; }
            lock (lock_) Handle(ctx);
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        int status = 200;
        byte[] body;
        string path = ctx.Request.Url.AbsolutePath;
        try
        {
            if (path == "/Api/abs_api" && ctx.Request.HttpMethod == "POST" && Api.FailNextCall)
            {
                Api.FailNextCall = false;
                status = 500;
                body = Encoding.UTF8.GetBytes("<html><body><h1>500 Internal Server Error</h1></body></html>");
            }
            else if (path == "/Api/abs_api" && ctx.Request.HttpMethod == "POST")
            {
                string form = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string answer = Api.Handle(Form(form, "post"));
                if (answer == null)
                {
                    // 答えの途中で切る (届いた分は続きのない JSON の 1 文字)
                    ctx.Response.ContentLength64 = 2;
                    ctx.Response.OutputStream.Write(new[] { (byte)'{' }, 0, 1);
                    ctx.Response.Abort();
                    return;
                }
                body = Encoding.UTF8.GetBytes(answer);
            }
            else if (path.StartsWith("/" + Bucket + "/"))
            {
                // /<bucket>/<resver>/Android/<file>
                var parts = path.Split('/', 5);
                string file = parts.Length == 5 && parts[3] == "Android" ? Path.Combine(settings_.BuildDir, "cdn", "Android", Uri.UnescapeDataString(parts[4])) : null;
                if (file != null && File.Exists(file) && Path.GetFullPath(file).StartsWith(Path.GetFullPath(settings_.BuildDir)))
                {
                    body = File.ReadAllBytes(file);
                }
                else
                {
                    status = 404;
                    body = Encoding.UTF8.GetBytes("not found");
                }
            }
            else
            {
                string page = Pages.Handle(path.TrimStart('/'), ctx.Request.QueryString);
                if (page == null) status = 404;
                body = Encoding.UTF8.GetBytes(page ?? "not found");
            }
        }
        catch (Exception e)
        {
            status = 500;
            body = Encoding.UTF8.GetBytes(e.ToString());
            Console.Error.WriteLine(e);
        }
        ctx.Response.StatusCode = status;
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
    }

    static string Form(string form, string key)
    {
        foreach (var kv in form.Split('&'))
        {
            int eq = kv.IndexOf('=');
            if (eq > 0 && Uri.UnescapeDataString(kv.Substring(0, eq).Replace('+', ' ')) == key)
                return Uri.UnescapeDataString(kv.Substring(eq + 1).Replace('+', ' '));
        }
        return "";
    }

    public void Dispose()
    {
        listener_.Close();
    }
}
