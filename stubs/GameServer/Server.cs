// Stand-in for the game's servers (not the real server's rules): an HttpListener on 127.0.0.1 that routes
// each request to a [Service] method; `/Content/…` serves the files under Data/, and any .png/.jpg a blank image.
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace GameServer;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class ServiceAttribute : Attribute
{
    public ServiceAttribute(string name, string svc = null) { Name = name; Svc = svc; }
    public string Name { get; }
    public string Svc { get; }
    public bool Prefix { get; set; }
}

public class Call
{
    public Server Server;
    public State State;
    public string Svc, Method, Path, Body, HttpMethod, Ip;
    public string[] Args = Array.Empty<string>();
    public Dictionary<string, string> Form = new(), Query = new(), Headers = new(StringComparer.OrdinalIgnoreCase);
    public string Arg(int i) => i >= 0 && i < Args.Length ? Args[i] : null;
    public string Field(string name) => Form.TryGetValue(name, out var v) || Query.TryGetValue(name, out v) ? v : null;
}

public static class Reply
{
    public static Dictionary<string, object> Status(int code, string message, IEnumerable<KeyValuePair<string, object>> fields = null)
    {
        var d = new Dictionary<string, object> { ["status"] = new Dictionary<string, object> { ["code"] = code, ["message"] = message ?? "" } };
        foreach (var f in fields ?? []) d[f.Key] = f.Value;
        return d;
    }
    public static Dictionary<string, object> Ok(params (string, object)[] fields) => Status(0, "", fields.Select(f => KeyValuePair.Create(f.Item1, f.Item2)));
    public static Dictionary<string, object> Ok(Dictionary<string, object> fields) => Status(0, "", fields);
    public static Dictionary<string, object> Fail(int code, string message) => Status(code < 0 ? code : -Math.Max(1, code), message);
}

public class Server
{
    static readonly Dictionary<string, MethodInfo> exact = new(StringComparer.OrdinalIgnoreCase);
    static readonly List<(string Prefix, MethodInfo M)> prefixes = new();
    static readonly JsonSerializerOptions json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    public static readonly string DataDir = System.IO.Path.Combine(AppContext.BaseDirectory, "Data");
    public static readonly byte[] BlankPng = MakePng();

    HttpListener listener;
    public int Port { get; private set; }
    public string Url => $"http://127.0.0.1:{Port}";
    public State State { get; } = new State();

    static Server()
    {
        foreach (var m in typeof(Server).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)))
        {
            var ps = m.GetParameters();
            if (m.ReturnType != typeof(object) || ps.Length != 1 || ps[0].ParameterType != typeof(Call)) continue;
            foreach (var a in m.GetCustomAttributes<ServiceAttribute>())
                if (a.Prefix) prefixes.Add((a.Name, m)); else exact[(a.Svc ?? "") + "|" + a.Name] = m;
        }
        prefixes.Sort((x, y) => y.Prefix.Length.CompareTo(x.Prefix.Length));
    }

    public static Server Start(int port)
    {
        var s = new Server { Port = port, listener = new HttpListener() };
        s.listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        s.listener.Start();
        _ = Task.Run(s.Loop);
        return s;
    }

    public static Server StartOnFreePort()
    {
        for (int i = 0; ; i++)
            try { return Start(FreePort()); } catch (HttpListenerException) when (i < 5) { }
    }

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    public void Stop() { try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { } }

    async Task Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch { return; }
            _ = Task.Run(() => Handle(ctx));
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        int status = 200;
        string type = "text/plain; charset=utf-8";
        byte[] data;
        try
        {
            var call = Parse(ctx.Request);
            var m = Find(call);
            object r = m?.Invoke(null, new object[] { call });
            if (r == null && Regex.IsMatch(call.Path, @"\.(png|jpe?g)$", RegexOptions.IgnoreCase)) r = BlankPng;
            switch (r)
            {
                case null: status = 404; data = Encoding.UTF8.GetBytes("Not found: " + ctx.Request.RawUrl); break;
                case string s: data = Encoding.UTF8.GetBytes(s); break;
                case byte[] b: type = "image/png"; data = b; break;
                default: type = "application/json; charset=utf-8"; data = JsonSerializer.SerializeToUtf8Bytes(r, r.GetType(), json); break;
            }
        }
        catch (Exception e)
        {
            status = 500;
            data = Encoding.UTF8.GetBytes((e is TargetInvocationException t ? t.InnerException : e).Message);
        }
        try
        {
            var res = ctx.Response;
            res.StatusCode = status;
            res.ContentType = type;
            res.ContentLength64 = data.Length;
            res.OutputStream.Write(data);
            res.Close();
        }
        catch (Exception) { }
    }

    Call Parse(HttpListenerRequest req)
    {
        string raw = req.RawUrl ?? "/";
        int q = raw.IndexOf('?');
        var segs = (q < 0 ? raw : raw[..q]).Split('/').Select(Uri.UnescapeDataString).ToArray();
        string path = string.Join("/", segs), body, ct = req.ContentType ?? "";
        using (var sr = new StreamReader(req.InputStream, Encoding.UTF8)) body = sr.ReadToEnd();
        var c = new Call
        {
            Server = this, State = State, HttpMethod = req.HttpMethod, Body = body, Ip = req.RemoteEndPoint?.Address.ToString() ?? "",
            Path = path.Length > 1 ? path.TrimEnd('/') : path,
            Query = q < 0 ? new() : Pairs(raw[(q + 1)..]),
            Form = ct.Contains("multipart/") ? Multipart(body, ct) : ct.Contains("json") || ct.Contains("xml") ? new() : Pairs(body),
        };
        foreach (string k in req.Headers.AllKeys) c.Headers[k] = req.Headers[k];
        int i = Array.FindIndex(segs, s => s.EndsWith(".svc", StringComparison.OrdinalIgnoreCase));
        if (i >= 0) { c.Svc = segs[i]; c.Method = i + 1 < segs.Length ? segs[i + 1] : ""; c.Args = segs.Skip(i + 2).ToArray(); }
        return c;
    }

    static MethodInfo Find(Call c) => c.Svc != null
        ? exact.GetValueOrDefault(c.Svc + "|" + c.Method) ?? exact.GetValueOrDefault("|" + c.Method)
        : exact.GetValueOrDefault("|" + c.Path) ?? prefixes.FirstOrDefault(p => c.Path.StartsWith(p.Prefix, StringComparison.OrdinalIgnoreCase)).M;

    static Dictionary<string, string> Pairs(string s)
    {
        var d = new Dictionary<string, string>();
        foreach (var p in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int e = p.IndexOf('=');
            d[Dec(e < 0 ? p : p[..e])] = e < 0 ? "" : Dec(p[(e + 1)..]);
        }
        return d;
    }

    static string Dec(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

    static Dictionary<string, string> Multipart(string body, string ct)
    {
        var d = new Dictionary<string, string>();
        var b = Regex.Match(ct, @"boundary=""?([^"";]+)");
        if (!b.Success) return d;
        foreach (var part in body.Split("--" + b.Groups[1].Value))
        {
            int h = part.IndexOf("\r\n\r\n");
            var n = h < 0 ? null : Regex.Match(part[..h], "name=\"([^\"]*)\"");
            if (n is not { Success: true }) continue;
            string v = part[(h + 4)..];
            d[n.Groups[1].Value] = v.EndsWith("\r\n") ? v[..^2] : v;
        }
        return d;
    }

    [Service("/Content/", Prefix = true)]
    public static object Content(Call c)
    {
        string f = System.IO.Path.GetFullPath(System.IO.Path.Combine(DataDir, c.Path["/Content/".Length..]));
        if (!f.StartsWith(DataDir) || !File.Exists(f)) return null;
        return f.EndsWith(".txt") || f.EndsWith(".xml") || f.EndsWith(".json") ? File.ReadAllText(f) : File.ReadAllBytes(f);
    }

    static byte[] MakePng()
    {
        var ms = new MemoryStream();
        ms.Write([137, 80, 78, 71, 13, 10, 26, 10]);
        void Chunk(string kind, byte[] d)
        {
            var t = Encoding.ASCII.GetBytes(kind).Concat(d).ToArray();
            ms.Write(BigEndian(d.Length));
            ms.Write(t);
            ms.Write(BigEndian((int)Crc(t)));
        }
        Chunk("IHDR", [0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0]);
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(new byte[5]);
        Chunk("IDAT", z.ToArray());
        Chunk("IEND", []);
        return ms.ToArray();
    }

    static byte[] BigEndian(int v) => [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v];

    static uint Crc(byte[] d)
    {
        uint c = 0xFFFFFFFF;
        foreach (byte b in d)
        {
            c ^= b;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        return ~c;
    }
}
