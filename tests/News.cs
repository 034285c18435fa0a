/*
 * Checks the news feed in four runs of the program that share one data folder, so each run sees
 * what earlier ones saved; the last run happens after the server is stopped. Then checks Loading's
 * name, time and saved-news parsing in-process against a temporary data folder.
 */
using UnityEngine;
using Xunit;

/// <summary>The news feed: fetched, saved, listed and opened.</summary>
public class News
{
    /// <summary>
    /// Gives the index of the entry holding the text by counting entry headers up to its line, less
    /// one. With the text in the third entry, three headers precede it, giving 2.
    /// </summary>
    static int Entry(string tree, string text) =>
        tree.Split('\n').TakeWhile(l => !l.Contains(text)).Count(l => l.Trim() == "MessageEntry(Clone)") - 1;

    [Fact]
    public void News_AreFetchedSavedListedAndOpened()
    {
        using var app = new App();
        var first = App.Sections(app.Run("wait 2", "tree Canvas/StartUI/NewMessage", "click Canvas/StartUI/Menu/MessageButton/Button", "tree Canvas/MessagePancel"));
        Assert.Contains("NewMessage\n", first[2]);
        foreach (var text in new[] { "坦克的历史", "T-34坦克上线", "丘吉尔坦克上线", "雷诺FT17坦克上线", "身份证背面可以扫描出一个坦克" })
            Assert.Contains($"      Back\n      Text \"{text}\" color RGBA(1.000, 0.800, 0.000, 1.000)\n", first[4]);
        // The first run stores the server's time and saves four of the five listed entries, each
        // as a folder with text.txt and Texture.png.
        Assert.Equal("2026-12-05 10:00:00", System.IO.File.ReadAllText(app.File("Time.txt")));
        var saved = Directory.GetDirectories(app.File("News"));
        Assert.Equal(4, saved.Length);
        var t34 = saved.Single(d => System.IO.File.ReadAllLines(Path.Combine(d, "text.txt"))[3] == "T-34坦克上线");
        Assert.Equal(new[] { "2", "0", app.Server + "/artanks/uploads/resource/T34Path.zip", "T-34坦克上线", "1" }, System.IO.File.ReadAllLines(Path.Combine(t34, "text.txt")));
        var png = new Texture2D(1, 1);
        Assert.True(png.LoadImage(System.IO.File.ReadAllBytes(Path.Combine(t34, "Texture.png"))));
        Assert.Equal((66, 30), (png.width, png.height));

        var second = App.Sections(app.Run("wait 1", "tree Canvas/MessagePancel"))[2];
        // A rerun lists the four saved entries with their back image hidden and saves no
        // duplicates.
        Assert.Equal(4, second.Split('\n').Count(l => l.Contains("Back [image hidden]")));
        Assert.Equal(4, Directory.GetDirectories(app.File("News")).Length);
        int web = Entry(second, "坦克的历史"), tank = Entry(second, "T-34坦克上线");

        var open = App.Sections(app.Run("wait 1", $"click Canvas/MessagePancel/Content/{web}", $"click Canvas/MessagePancel/Content/{tank}", "tree Canvas/SureDownUI"));
        Assert.Contains("[url] https://www.example.com/tanks/history\n", open[2]);
        Assert.Contains("SureDownUI\n  Panel\n", open[4]);

        Directory.CreateDirectory(app.File("AB", "T34Path"));
        System.IO.File.WriteAllText(app.File("AB", "T34Path", "T34.tag"), "T34\n");
        // With the package on disk, the same entry opens the package panel instead of asking to
        // download.
        Assert.Contains("[play] FilePancel: FileMessageOut\n", App.Sections(app.Run("wait 1", $"click Canvas/MessagePancel/Content/{tank}"))[2]);

        app.StopServer();
        // With the server gone, saved news still lists and nothing throws.
        var offline = app.Run("wait 1", "tree Canvas/MessagePancel");
        Assert.Contains("Text \"T-34坦克上线\"", offline);
        Assert.DoesNotContain("Exception", offline);
    }

    [Fact]
    public void Loading_NamesTimesAndZipAddressesFromNews()
    {
        Assert.Equal("T34", Loading.BackName(@"C:\data\AB\T34Path"));
        Assert.Equal("QiuJiEr", Loading.BackName("/data/AB/QiuJiErPath"));

        var dir = Directory.CreateTempSubdirectory("news").FullName;
        Application.persistentDataPath = dir;
        // With no Time.txt, a fixed fallback string comes back.
        Assert.Equal("sdf", Loading.BackTime());
        System.IO.File.WriteAllText(Path.Combine(dir, "Time.txt"), "2026-12-05 10:00:00");
        Assert.Equal("2026-12-05 10:00:00", Loading.BackTime());

        Directory.CreateDirectory(Path.Combine(dir, "News", "0"));
        Directory.CreateDirectory(Path.Combine(dir, "News", "1"));
        Directory.CreateDirectory(Path.Combine(dir, "News", "2"));
        System.IO.File.WriteAllLines(Path.Combine(dir, "News", "0", "text.txt"), new[] { "7", "0", "http://host/QiuJiErPath.zip", "丘吉尔", "2" });
        System.IO.File.WriteAllLines(Path.Combine(dir, "News", "1", "text.txt"), new[] { "8", "2", "http://host/page", "网页", "1" });
        System.IO.File.WriteAllLines(Path.Combine(dir, "News", "2", "text.txt"), new[] { "9", "0", "http://host/M1A1Path.zip", "第一行\n第二行", "3" });
        Loading.LoadTanKeData();
        Loading.TankDataDic[1].ZIPNameURL = null;
        Loading.Data.Clear();
        // LoadingLocal is a coroutine; draining its enumerator runs it to the end without frames.
        for (var e = Loading.LoadingLocal(); e.MoveNext();) { }
        Assert.Equal(3, Loading.Data.Count);
        Assert.Equal("http://host/QiuJiErPath.zip", Loading.TankDataDic[2].ZIPNameURL);
        // Entry 0 gives tank 2 its zip address. Entry 1, with 2 on its second line and a page
        // address, leaves tank 1 unset.
        Assert.Null(Loading.TankDataDic[1].ZIPNameURL);
        var twoLines = Loading.Data.Single(d => d.ID == 9);
        // WriteAllLines splits the embedded newline, so the file has six lines. The shown text
        // still keeps both lines, and the model id is taken from the last line.
        Assert.Equal(("第一行\n第二行", 3), (twoLines.ShowText, twoLines.ModelID));
        Loading.BackThreeMessage();
        // A second call still returns three, so repeated calls don't accumulate.
        Assert.Equal(3, Loading.BackThreeMessage().Length);
        Loading.Data.Clear();

        var entry = new GameObject("MessageEntry", typeof(RectTransform)).AddComponent<UIMessage>();
        entry.imageData = new ImageData { IsURL = true, URL = "http://host/page" };
        Assert.Contains("[url] http://host/page", App.Printed(() => entry.ClickOpenURL()));
    }
}
