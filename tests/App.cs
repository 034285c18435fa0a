using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

/// <summary>Runs the built start program as a child process, with its own data folder, against the
/// server stand-in on a free loopback port; gives back what it printed.</summary>
public sealed class App : IDisposable
{
    static readonly string Root = FindRoot();
    static readonly string Config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
    public readonly string Data = Directory.CreateTempSubdirectory("tankdata").FullName;
    public readonly string Server;
    Process server;

    public App(bool withServer = true)
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        Server = "http://127.0.0.1:" + port;
        if (!withServer) return;
        server = Start("stubs/server", "server.dll", port.ToString(), null);
        server.StandardOutput.ReadLine();
    }

    static string FindRoot()
    {
        var d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!System.IO.File.Exists(Path.Combine(d.FullName, "src", "Assembly-CSharp.csproj"))) d = d.Parent;
        return d.FullName;
    }

    Process Start(string project, string dll, string args, Dictionary<string, string> env)
    {
        var psi = new ProcessStartInfo("dotnet", $"{Path.Combine(Root, project, "bin", Config, "net10.0", dll)} {args}")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
        };
        foreach (var kv in env ?? new()) psi.Environment[kv.Key] = kv.Value;
        return Process.Start(psi);
    }

    /// <summary>Starts the program, types the commands, and returns all it printed once it ends.</summary>
    public string Run(params string[] commands)
    {
        using var p = Start("example", "example.dll", "", new() { ["TANK_DATA"] = Data, ["TANK_SERVER"] = Server });
        var output = p.StandardOutput.ReadToEndAsync();
        foreach (var c in commands) p.StandardInput.WriteLine(c);
        p.StandardInput.Close();
        if (!p.WaitForExit(120_000)) p.Kill(true);
        return output.Result;
    }

    /// <summary>An app whose data folder holds these tanks' packages, as a download leaves them.</summary>
    public static App Downloaded(params string[] tanks)
    {
        var app = new App();
        foreach (var t in tanks)
        {
            Directory.CreateDirectory(app.File("AB", t + "Path"));
            System.IO.File.WriteAllText(app.File("AB", t + "Path", t + ".tag"), t + "\n");
        }
        return app;
    }

    /// <summary>What an in-process call prints.</summary>
    public static string Printed(Action act)
    {
        var old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { act(); } finally { Console.SetOut(old); }
        return w.ToString();
    }

    /// <summary>What each command printed, the command's own line first; [0] is what came before the first.</summary>
    public static string[] Sections(string output) => System.Text.RegularExpressions.Regex.Split(output, "(?m)^> ");

    public string File(params string[] path) => Path.Combine(new[] { Data }.Concat(path).ToArray());

    public void StopServer()
    {
        if (server == null) return;
        server.Kill(true);
        server.WaitForExit();
        server.Dispose();
        server = null;
    }

    public void Dispose()
    {
        StopServer();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
