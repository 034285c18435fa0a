// Stand-in for the game's web server, on 127.0.0.1 at the port given: the status, the newest news
// time, the news newer than a time, uploaded files, and tank packages (the built-in news entry's
// too) packed on the fly from a folder in the format that Loading.FenZIP reads.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var port = args.Length > 0 ? args[0] : "8080";
var data = Path.Combine(AppContext.BaseDirectory, "data");
var self = $"http://127.0.0.1:{port}";
var listener = new HttpListener();
listener.Prefixes.Add(self + "/");
listener.Start();
Console.WriteLine("server on " + self);

while (true)
{
    var ctx = listener.GetContext();
    try { Serve(ctx); }
    catch (Exception e) { Console.WriteLine(e.Message); ctx.Response.StatusCode = 500; }
    ctx.Response.Close();
}

void Serve(HttpListenerContext ctx)
{
    string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimEnd();
    Console.WriteLine(ctx.Request.HttpMethod + " " + path);
    if (path == "/artanks/uploads/resource/55/titzip.zip") path = "/artanks/uploads/resource/FT17Path.zip";
    var news = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "news.json"))).AsArray();
    DateTime When(JsonNode item) => DateTime.Parse((string)item["time"], CultureInfo.InvariantCulture);
    byte[] body;
    if (path == "/status/lianwang.php") body = Encoding.UTF8.GetBytes("200");
    else if (path == "/artanks/time.php") body = Encoding.UTF8.GetBytes(news.Max(When).ToString("yyyy-MM-dd HH:mm:ss"));
    else if (path == "/artanks/info.php")
    {
        string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
        string last = form.Split('&').Select(f => f.Split('=')).Where(f => f[0] == "lasttime").Select(f => WebUtility.UrlDecode(f.ElementAtOrDefault(1) ?? "")).FirstOrDefault();
        bool isTime = DateTime.TryParse(last, CultureInfo.InvariantCulture, DateTimeStyles.None, out var since);
        var items = news.Where(n => !isTime || When(n) > since).Select(n => new JsonObject
        {
            ["ID"] = (string)n["ID"], ["IsURL"] = (string)n["IsURL"], ["ShowText"] = (string)n["ShowText"], ["rid"] = (string)n["rid"],
            ["URL"] = Absolute((string)n["URL"]), ["texture"] = Absolute((string)n["texture"]),
        });
        body = Encoding.UTF8.GetBytes(new JsonArray(items.ToArray()).ToJsonString());
    }
    else if (path.StartsWith("/artanks/uploads/") && path.EndsWith("Path.zip"))
    {
        var folder = Path.Combine(data, Path.GetFileNameWithoutExtension(path));
        if (!Directory.Exists(folder)) { ctx.Response.StatusCode = 404; return; }
        body = Pack(folder);
    }
    else if (path.StartsWith("/artanks/uploads/") && File.Exists(Path.Combine(data, "uploads", path.Substring(17))) && !path.Contains(".."))
        body = File.ReadAllBytes(Path.Combine(data, "uploads", path.Substring(17)));
    else { ctx.Response.StatusCode = 404; return; }
    ctx.Response.ContentLength64 = body.Length;
    ctx.Response.OutputStream.Write(body);
}

string Absolute(string url) => url != null && url.StartsWith("/") ? self + url : url;

// Each file: [record length][name length][name][bytes], lengths as 32-bit little-endian integers.
static byte[] Pack(string folder)
{
    var ms = new MemoryStream();
    foreach (var file in Directory.GetFiles(folder).OrderBy(f => f))
    {
        byte[] name = Encoding.UTF8.GetBytes(Path.GetFileName(file)), content = File.ReadAllBytes(file);
        ms.Write(BitConverter.GetBytes(4 + name.Length + content.Length));
        ms.Write(BitConverter.GetBytes(name.Length));
        ms.Write(name);
        ms.Write(content);
    }
    return ms.ToArray();
}
