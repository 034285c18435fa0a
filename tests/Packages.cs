/*
 * Checks the tank package list, downloads, deletion, the model viewer, touch control and the
 * comparison panel by driving the built program through App. It then checks unpacking, rescanning
 * and deletion in-process. The helpers read App's tree printouts: Entries cuts the package list
 * into entries, Red counts a rating bar's lit cells, and Yaw recovers a turn angle. The in-process
 * part builds its UI by hand through Inactive and FilePrefab and empties the static tank list at
 * the end.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Tank packages and the virtual view: list, download, unpack, delete, view, touch, compare.</summary>
public class Packages
{
    /// <summary>
    /// Splits at each entry header at two-space indent and drops the text before the first header.
    /// </summary>
    static string[] Entries(string tree) => tree.Split("\n  FileEntry(Clone)").Skip(1).ToArray();

    /// <summary>
    /// Takes the six-space-indented lines under the named bar and counts those coloured full red; a
    /// bar rated 4 has four red cells of ten.
    /// </summary>
    static int Red(string entry, string bar) =>
        Regex.Match(entry, $"\n    {bar}\n((      .*\n)+)").Groups[1].Value.Split('\n').Count(l => l.Contains("color RGBA(1.000, 0.000, 0.000"));

    /// <summary>
    /// Gives the turn about the vertical axis in degrees, from the first printed quaternion (x, y,
    /// z, w), as 2·atan2(y, w). For example, y = 0.2588 and w = 0.9659 give 30°. Returns 0 when no
    /// rotation is printed.
    /// </summary>
    static double Yaw(string tree)
    {
        var m = Regex.Match(tree, @"rot \(([-\d.]+), ([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
        return m.Success ? 2 * Math.Atan2(double.Parse(m.Groups[2].Value), double.Parse(m.Groups[4].Value)) * 180 / Math.PI : 0;
    }

    [Fact]
    public void TankList_ShowsEveryTankWithRatings_DownloadedFirstAndUnlocked()
    {
        using var app = App.Downloaded("QiuJiEr");
        var entries = Entries(App.Sections(app.Run("click Canvas/StartUI/Menu/FileButton/Button", "tree Canvas/FilePancel/Content"))[2]);
        // The only downloaded tank comes first without a lock; every other entry carries one.
        Assert.Equal(8, entries.Length);
        Assert.Contains("Name \"丘吉尔坦克\"", entries[0]);
        Assert.DoesNotContain("Lock", entries[0]);
        Assert.All(entries.Skip(1), e => Assert.Contains("    Lock", e.Split('\n')));
        Assert.Equal((4, 6, 8), (Red(entries[0], "Move"), Red(entries[0], "Fire"), Red(entries[0], "Defend")));
        var tiger = entries.Single(e => e.Contains("虎王坦克"));
        Assert.Equal((5, 9, 9), (Red(tiger, "Move"), Red(tiger, "Fire"), Red(tiger, "Defend")));
    }

    [Fact]
    public void Download_FromANewsEntry_UnpacksAndUnlocks_CancelFetchesNothing_TheBuiltInEntryFetchesTheFT17()
    {
        using var cancel = new App();
        // Cancelling hides the prompt and writes neither the zip nor the unpacked folder.
        var c = App.Sections(cancel.Run("wait 2", "click Canvas/MessagePancel/Content/2", "click Canvas/SureDownUI/Panel/Cancel", "tree Canvas/SureDownUI", "wait 0.5"));
        Assert.DoesNotContain("Panel", c[4]);
        Assert.False(Directory.Exists(cancel.File("ZIP")) || Directory.Exists(cancel.File("AB", "T34Path")));

        using var failed = new App(withServer: false);
        // With nothing listening, confirming unpacks nothing and never switches to the package
        // panel.
        var f = failed.Run("wait 1", "click Canvas/StartUI/Menu/MessageButton/Button", "click Canvas/MessagePancel/Content/0", "click Canvas/SureDownUI/Panel/Sure", "wait 1");
        Assert.DoesNotContain("FileMessageOut", f);
        Assert.False(Directory.Exists(failed.File("AB", "FT17Path")));

        using var app = new App();
        // Progress text shows right after confirming; after 1.5 s the package panel slides in with
        // the T34 first and unlocked.
        var o = App.Sections(app.Run("wait 2", "click Canvas/MessagePancel/Content/2", "tree Canvas/SureDownUI", "click Canvas/SureDownUI/Panel/Sure",
            "tree Canvas/LoadingProgress", "wait 1.5", "tree Canvas/FilePancel/Content/0"));
        Assert.Contains("SureDownUI\n  Panel\n", o[3]);
        Assert.Contains("Text \"下载进度：", o[5]);
        Assert.Contains("[play] FilePancel: FileMessageOut", o[6]);
        Assert.Contains("Name \"T-34坦克\"", o[7]);
        Assert.DoesNotContain("Lock", o[7]);
        // The zip stays under ZIP, and its contents land in the tank's folder under AB.
        Assert.True(System.IO.File.Exists(app.File("ZIP", "T34Path.zip")));
        Assert.Equal("T34\n", System.IO.File.ReadAllText(app.File("AB", "T34Path", "T34.tag")));

        // In the same data folder, news entry 4 fetches the FT17, which entry 0 of the package
        // list then shows on layer 9 when browsed.
        var builtIn = App.Sections(app.Run("wait 1", "click Canvas/StartUI/Menu/MessageButton/Button", "click Canvas/MessagePancel/Content/4",
            "click Canvas/SureDownUI/Panel/Sure", "wait 1.5", "click Canvas/FilePancel/Content/0/Browse", "wait 0.2", "tree ModelRoot"));
        Assert.Equal("FT17\n", System.IO.File.ReadAllText(app.File("AB", "FT17Path", "FT17.tag")));
        Assert.Contains("\n  FT17(Clone) layer 9", builtIn[8]);
        Assert.DoesNotContain("Exception", string.Concat(builtIn));
    }

    [Fact]
    public void Delete_RemovesThePackageAndItsEntry_CancelKeepsIt()
    {
        using var app = App.Downloaded("T34");
        // Delete then cancel, delete then confirm, then close and reopen the list to rebuild it.
        var o = App.Sections(app.Run("click Canvas/StartUI/Menu/FileButton/Button",
            "click Canvas/FilePancel/Content/0/Delete", "tree Canvas/DeleteUI", "click Canvas/DeleteUI/Panel/Cancel", "tree Canvas/FilePancel/Content/0/Name",
            "click Canvas/FilePancel/Content/0/Delete", "click Canvas/DeleteUI/Panel/Delete", "tree Canvas/FilePancel/Content",
            "click Canvas/StartUI/Menu/FileButton/Button", "click Canvas/StartUI/Menu/FileButton/Button", "tree Canvas/FilePancel/Content"));
        Assert.Contains("DeleteUI\n  Panel\n", o[3]);
        Assert.Contains("Name \"T-34坦克\"", o[5]);
        Assert.Equal(7, Entries(o[8]).Length);
        Assert.DoesNotContain("T-34坦克", o[8]);
        var again = Entries(o[11]);
        // The rebuilt list has all eight again, every one locked, since the folder is gone.
        Assert.Equal(8, again.Length);
        Assert.All(again, e => Assert.Contains("    Lock", e.Split('\n')));
        Assert.False(Directory.Exists(app.File("AB", "T34Path")));
    }

    [Fact]
    public void View_ShowsTheModel_BackHidesIt_BrowsingAgainShowsTheSameOne()
    {
        using var app = App.Downloaded("T34");
        var o = App.Sections(app.Run("click Canvas/StartUI/Menu/FileButton/Button", "click Canvas/FilePancel/Content/0/Browse", "wait 0.2",
            "tree ModelRoot", "tree Canvas/StartUI", "tree Canvas/SenceUI/EnterPanel/Info",
            "click Canvas/SenceUI/EnterPanel/Back", "tree ModelRoot", "tree Canvas/StartUI/Menu/ARButton",
            "click Canvas/FilePancel/Content/0/Browse", "wait 0.2", "tree ModelRoot"));
        Assert.Contains("\n  T34(Clone) layer 9", o[4]);
        // Every line under ModelRoot, the clone and all its children, is on layer 9.
        Assert.DoesNotContain(o[4].Split('\n').Where(l => l.StartsWith("  ")), l => !l.Contains(" layer 9"));
        Assert.Contains("not active: Canvas/StartUI", o[5]);
        Assert.Contains("Info \"坦克信息\"", o[6]);
        Assert.Contains("ModelRoot\n", o[8]);
        Assert.DoesNotContain("T34(Clone)", o[8]);
        Assert.Contains("ARButton\n  Button\n", o[9]);
        // Browsing again yields exactly one clone.
        Assert.Single(Regex.Matches(o[12], "T34\\(Clone\\)"));
    }

    [Fact]
    public void Touch_SpinsTheModel_ASwipeTurnsIt_APinchScalesItWithinLimits()
    {
        using var app = App.Downloaded("T34");
        // Two trees 0.5 s apart measure the idle spin. A one-finger move from x 500 to 700, held
        // for 0.5 s, measures the turn. Two-finger spreads of 100, 200 and then 10 pixels test
        // scaling.
        var o = App.Sections(app.Run("click Canvas/StartUI/Menu/FileButton/Button", "click Canvas/FilePancel/Content/0/Browse", "wait 0.2",
            "tree ModelRoot/T34(Clone)", "wait 0.5", "tree ModelRoot/T34(Clone)",
            "touch 500,500", "touch 700,500", "tree ModelRoot/T34(Clone)", "wait 0.5", "tree ModelRoot/T34(Clone)", "release",
            "touch 500,500 600,500", "touch 500,500 700,500", "tree ModelRoot/T34(Clone)", "touch 500,500 510,500", "tree ModelRoot/T34(Clone)"));
        // The idle spin turns the model 29 to 35 degrees negative over 0.5 s; with the finger held
        // after the swipe, it turns 44 to 52.
        Assert.InRange(Yaw(o[6]) - Yaw(o[4]), -35, -29);
        Assert.InRange(Yaw(o[11]) - Yaw(o[9]), -52, -44);
        Assert.Contains("scale (2.00, 2.00, 2.00)", o[15].Split('\n')[1]);
        Assert.Contains("scale (0.50, 0.50, 0.50)", o[17].Split('\n')[1]);
    }

    [Fact]
    public void Comparison_ListsEachTankOnce_AndPutsTheChosenOneOnTheRight()
    {
        using var app = App.Downloaded("T34");
        var o = App.Sections(app.Run("click Canvas/StartUI/Menu/FileButton/Button", "click Canvas/FilePancel/Content/0/Browse", "wait 0.2",
            "click Canvas/SenceUI/RightDeal/ControlButton", "tree Canvas/SenceUI/RightDeal", "tree Canvas/SenceUI/Radar/LeftArea",
            "click Canvas/SenceUI/RightDeal/List/1", "tree Canvas/SenceUI/RightDeal/RightName", "tree Canvas/SenceUI/Radar/RightArea",
            "click Canvas/SenceUI/RightDeal/List/0", "tree Canvas/SenceUI/RightDeal/RightName",
            "click Canvas/SenceUI/RightDeal/ControlButton", "click Canvas/SenceUI/RightDeal/ControlButton", "tree Canvas/SenceUI/RightDeal/List"));
        Assert.Contains("[play] RightDeal: MessGOut", o[4]);
        Assert.Equal(8, Regex.Matches(o[5], "TankData\\(Clone\\)").Count);
        Assert.Contains("LeftName \"T-34坦克\"", o[5]);
        // Radar points sit on three axes at x = ±length·0.87 and y = −length·0.5, except the top
        // one. The left lengths 70, 62 and 75 give (0, 70), (−53.94, −31.00) and (65.25, −37.50).
        Assert.Contains("0 pos (0.00, 70.00, 0.00)\n  1 pos (-53.94, -31.00, 0.00)\n  2 pos (65.25, -37.50, 0.00)", o[6]);
        Assert.Contains("RightName \"丘吉尔坦克\"", o[8]);
        // Right lengths 55, 35 and 85 give these points the same way.
        Assert.Contains("0 pos (0.00, 55.00, 0.00)\n  1 pos (-30.45, -17.50, 0.00)\n  2 pos (73.95, -42.50, 0.00)", o[9]);
        // Picking List/0 leaves the right side on the tank chosen before.
        Assert.Contains("RightName \"丘吉尔坦克\"", o[11]);
        Assert.Equal(8, Regex.Matches(o[14], "TankData\\(Clone\\)").Count);
    }

    // ---- rules ----

    static T Inactive<T>(string name, Action<T> set) where T : Component
    {
        // Unity holds back Awake and OnEnable on an inactive object until it is activated. So set
        // fills the fields before those run, and reactivating starts the component.
        var g = new GameObject(name, typeof(RectTransform));
        g.SetActive(false);
        var c = g.AddComponent<T>();
        set(c);
        g.SetActive(true);
        return c;
    }

    static GameObject FilePrefab()
    {
        var root = new GameObject("FilePrefab", typeof(RectTransform));
        root.SetActive(false);
        var f = root.AddComponent<UIFile>();
        Transform Child(string n, Transform p) { var g = new GameObject(n, typeof(RectTransform)); g.transform.SetParent(p, false); return g.transform; }
        f.TextImage = Child("Image", root.transform).gameObject.AddComponent<Image>();
        f.NameText = Child("Name", root.transform).gameObject.AddComponent<Text>();
        f.BrowseButton = Child("Browse", root.transform).gameObject.AddComponent<Button>();
        f.DelectButton = Child("Delete", root.transform).gameObject.AddComponent<Button>();
        foreach (var bar in new[] { "Move", "Fire", "Defend" })
        {
            var b = Child(bar, root.transform);
            for (int i = 0; i < 10; i++) Child(i.ToString(), b).gameObject.AddComponent<Image>();
            if (bar == "Move") f.MoveData = b; else if (bar == "Fire") f.FireData = b; else f.DefendData = b;
        }
        // An inactive holder keeps the template from running while its own active flag stays on.
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        root.transform.SetParent(holder.transform, false);
        root.SetActive(true);
        return root;
    }

    static void Record(MemoryStream ms, string name, string content)
    {
        // Writes a 4-byte total counting the name-length field, name and content, then the name
        // length, UTF-8 name and content, in machine byte order. For T34.tag with T34\n this gives
        // 4 + 7 + 4 = 15, then 7.
        byte[] n = Encoding.UTF8.GetBytes(name), c = Encoding.UTF8.GetBytes(content);
        ms.Write(BitConverter.GetBytes(4 + n.Length + c.Length));
        ms.Write(BitConverter.GetBytes(n.Length));
        ms.Write(n);
        ms.Write(c);
    }

    [Fact]
    public void PackageRules_UnpackDeleteAndRescan()
    {
        var dir = Directory.CreateTempSubdirectory("packages").FullName;
        Application.persistentDataPath = dir;
        Inactive<LoadingProgress>("Progress", p =>
        {
            p.showGo = new GameObject("Panel", typeof(RectTransform));
            p.showGo.AddComponent<Text>();
        });
        var ms = new MemoryStream();
        Record(ms, "T34.tag", "T34\n");
        // A record whose name climbs out of the target folder; the test asserts nothing lands in
        // AB from it.
        Record(ms, "../escape.txt", "out");
        Record(ms, "T34.bytes", "model");
        System.IO.File.WriteAllBytes(Path.Combine(dir, "T34Path.zip"), ms.ToArray());
        var ab = Path.Combine(dir, "AB", "T34Path");
        Loading.FenZIP(Path.Combine(dir, "T34Path.zip"), ab);
        Assert.Equal("T34\n", System.IO.File.ReadAllText(Path.Combine(ab, "T34.tag")));
        Assert.Equal("model", System.IO.File.ReadAllText(Path.Combine(ab, "T34.bytes")));
        Assert.False(System.IO.File.Exists(Path.Combine(dir, "AB", "escape.txt")));

        Loading.LoadTanKeData();
        var files = Inactive<FilePancel>("Files", f =>
        {
            f.FilePrefab = FilePrefab();
            f.FileParent = new GameObject("Content", typeof(RectTransform)).transform;
        });
        // Fields are set before activation; the next frame runs the manager's start-up.
        var tm = Inactive<TankManager>("Tanks", t => { t.SenceData = true; t.filePanel = files; });
        tm.ABPath = Path.Combine(dir, "AB") + "/";
        Host.Frame();
        Loading.TankLocalDic.Clear();
        tm.LoadAll();
        Assert.Equal(new[] { 1 }, tm.LocalTank.Keys);
        Directory.Delete(ab, true);
        Directory.CreateDirectory(Path.Combine(dir, "AB", "QiuJiErPath"));
        // With the T34 folder swapped for an empty QiuJiEr one, the keys stay {1}. Adding an M1A1
        // folder then brings in 2 and 3 while 1 remains.
        tm.LoadAll();
        Assert.Equal(new[] { 1 }, tm.LocalTank.Keys);
        Directory.CreateDirectory(Path.Combine(dir, "AB", "M1A1Path"));
        tm.LoadAll();
        Assert.Equal(new[] { 1, 2, 3 }, tm.LocalTank.Keys.OrderBy(k => k));
        // One entry per tank, and each AllImage key matches its entry's id.
        Assert.Equal(8, files.FileParent.childCount);
        Assert.All(files.AllImage, e => Assert.Equal(e.Key, e.Value.GetComponent<UIFile>().MyData.Id));
        files.scro = files.gameObject.AddComponent<ScrollRect>();
        files.TurnScroll(files.FileParent.GetChild(0).GetComponent<UIFile>().MyData.Id);
        Assert.Equal(1, files.scro.verticalNormalizedPosition);

        // Deleting tank 2 drops it from all three dictionaries and removes its folder, but not
        // M1A1's.
        Loading.DeleteDir(Loading.BackData(2));
        Assert.False(tm.LocalTank.ContainsKey(2) || Loading.TankLocalDic.ContainsKey(2) || files.AllImage.ContainsKey(2));
        Assert.False(Directory.Exists(Path.Combine(dir, "AB", "QiuJiErPath")));
        Assert.True(Directory.Exists(Path.Combine(dir, "AB", "M1A1Path")));
        Directory.Delete(Path.Combine(dir, "AB"), true);
        tm.LoadAll();
        Loading.TankLocalDic.Clear();
    }
}
