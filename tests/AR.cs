/*
 * Checks the AR scene. The first three tests run scripted sessions through an App from
 * App.Downloaded with QiuJiEr, using clicks, waits, tracker finds and losses, tree dumps,
 * messages, keys and a drag, and search the output that App.Sections splits. The last test builds
 * the scene in this process with Scene and drives trackable status, validation and the singletons
 * directly. Statics such as Loading.TankLocalDic and HeiBanData.Data.SaoMiao are shared by the
 * process, so that test puts them back at its end.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Xunit;

/// <summary>The AR scene: scanning, move and fire, the debug keys.</summary>
public class AR
{
    [Fact]
    public void Scan_ShowsADownloadedTank_OffersTheOthersForDownload()
    {
        using var app = App.Downloaded("QiuJiEr");
        // Each o[n] asserted below holds the output of the n-th command in this script, counting
        // from one. So o[5] is the tree after a find made 0.2 seconds after entering, and it shows
        // no tank, while o[8] is the tree after the find that follows a further second.
        var o = App.Sections(app.Run("wait 2", "click Canvas/StartUI/Menu/ARButton/Button", "wait 0.2", "found QiuJiEr", "tree ImageTarget QiuJiEr",
            "wait 1", "found QiuJiEr", "tree ImageTarget QiuJiEr", "tree Canvas/ARUI", "tree Canvas/EnterPanel",
            "lost QiuJiEr", "tree ImageTarget QiuJiEr", "tree Canvas/ARUI", "found QiuJiEr", "tree ImageTarget QiuJiEr", "lost QiuJiEr",
            "found T34", "tree Canvas/SureDownUI", "click Canvas/SureDownUI/Panel/Cancel", "tree Canvas/ARUI", "found T34", "tree Canvas/SureDownUI",
            "lost T34", "found T34", "click Canvas/SureDownUI/Panel/Sure", "wait 1", "tree ImageTarget T34", "found T34", "tree ImageTarget T34", "tree Canvas/EnterPanel"));
        Assert.DoesNotContain("QiuJiEr(Clone)", o[5]);
        Assert.Contains("ImageTarget QiuJiEr scale (0.25, 0.25, 0.25)\n  QiuJiEr(Clone)\n", o[8]);
        Assert.DoesNotContain("Scan", o[9]);
        Assert.Contains("  Move\n    Button\n  Fire\n    Button\n", o[10]);
        Assert.DoesNotContain("Zuzhuang", o[10]);
        Assert.DoesNotContain("QiuJiEr(Clone)", o[12]);
        Assert.Contains("ARUI\n  Scan\n", o[13]);
        Assert.Contains("QiuJiEr(Clone)", o[15]);
        Assert.Contains("SureDownUI\n  Panel\n", o[18]);
        Assert.Contains("ARUI\n  Scan\n", o[20]);
        // A second find of T34 right after Cancel leaves the panel shut; only losing and finding
        // it again brings it back, and Sure then writes T34.tag.
        Assert.DoesNotContain("Panel", o[22]);
        Assert.True(System.IO.File.Exists(app.File("AB", "T34Path", "T34.tag")));
        Assert.DoesNotContain("T34(Clone)", o[27]);
        Assert.Contains("ImageTarget T34 scale (0.25, 0.25, 0.25)\n  T34(Clone)\n", o[29]);
        Assert.Contains("  Zuzhuang\n", o[30]);
        Assert.DoesNotContain("Move", o[30]);
    }

    [Fact]
    public void MoveAndFire_RunTheAnimationsEffectsAndSounds()
    {
        using var app = App.Downloaded("QiuJiEr");
        const string tank = "ImageTarget QiuJiEr/QiuJiEr(Clone)";
        var o = App.Sections(app.Run("click Canvas/StartUI/Menu/ARButton/Button", "wait 1.2", "found QiuJiEr",
            "click Canvas/EnterPanel/Move/Button", "tree " + tank, "wait 3.5", $"send {tank} AnimSetMove", "click Canvas/EnterPanel/Fire/Button",
            $"send {tank} AnimSetFireShow", "tree " + tank, "wait 3", $"tree {tank}/Bullet",
            $"send {tank} AnimStopMove", $"send {tank} AnimEffectBack", "tree " + tank));
        Assert.Contains("[trigger] QiuJiEr(Clone): Move\n[sound] QiuJiEr(Clone): play start_move\n", o[4]);
        foreach (var effect in new[] { "Exhaust01", "Exhaust", "Road" }) Assert.Contains($"\n  {effect} layer 9\n", o[5]);
        Assert.Contains("[sound] QiuJiEr(Clone): play stay_move (loop)", o[6]);
        Assert.DoesNotContain("[sound]", o[7]);
        Assert.Contains("[sound] 定点3D音源: play xuanzhuan\n[trigger] QiuJiEr(Clone): Fire00\n", o[8]);
        Assert.Contains("[time] scale 0.1\n[sound] AudioManager: one-shot fire\n[sound] New Game Object: one-shot fire\n[trigger] Bullet: Fire\n", o[9]);
        Assert.Contains("\n  Fire layer 9\n", o[10]);
        // The shell starts at the tank's origin with only a small z offset, and it is gone from
        // Bullet once the three-second wait has ended.
        Assert.Matches(@"\n  Bullet pos \(0\.00, 0\.00, 0\.0\d\)\n    Shell\n", o[10]);
        Assert.Contains("进入正常位置\n[time] scale 1\n", o[11]);
        Assert.Contains("\nBullet\n", o[12]);
        Assert.DoesNotContain("Shell", o[12]);
        Assert.Contains("[sound] QiuJiEr(Clone): play stop\n", o[13]);
        Assert.Contains("[sound] QiuJiEr(Clone): stop\n", o[14]);
        Assert.DoesNotContain("Road", o[15]);
        Assert.DoesNotContain("Exhaust01", o[15]);
    }

    [Fact]
    public void DebugKeys_DriveTheCameraTimeAndShell_AndTheCubeFollowsADrag()
    {
        using var app = App.Downloaded("QiuJiEr");
        var o = App.Sections(app.Run("click Canvas/StartUI/Menu/ARButton/Button", "wait 1.2", "found QiuJiEr",
            "key K", "key G", "key T", "key A", "drag DragCube 1200 540", "tree DragCube",
            "send DragCube OnMouseEnter", "send DragCube OnMouseDrag", "tree DragCube"));
        Assert.Contains("[camera] init CAMERA_DEFAULT\n[camera] started\n", o[4]);
        Assert.Contains("[camera] stopped\n[camera] deinit\n", o[5]);
        Assert.Contains("[time] scale 0.2\n", o[6]);
        Assert.Contains("[sound] New Game Object: one-shot fire\n[trigger] Bullet: Fire\n", o[7]);
        // The drag leaves DragCube at x 2.57, and the OnMouseEnter and OnMouseDrag messages sent
        // afterwards do not move it.
        Assert.Contains("\nDragCube pos (2.57, 0.00, 0.00)\n", o[9]);
        Assert.Contains("\nDragCube pos (2.57, 0.00, 0.00)\n", o[12]);
    }

    // ---- rules ----

    internal static GameObject Root(string name) =>
        ((List<GameObject>)typeof(Host).GetField("roots", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
            .Last(g => g.name == name && g);

    /// <summary>The AR scene built in this process, scanning on, with these tanks downloaded.</summary>
    internal static void Scene(params (string name, int id)[] downloaded)
    {
        var dir = Directory.CreateTempSubdirectory("ar").FullName;
        Application.persistentDataPath = dir;
        Loading.Server = "http://127.0.0.1:1"; // the scene's status ping goes to a closed local port
        Program.Register();
        Loading.LoadTanKeData();
        // The dictionary is cleared after LoadTanKeData and refilled from the arguments, so only
        // the tanks passed in count as downloaded, whatever earlier tests or the load left there.
        Loading.TankLocalDic.Clear();
        foreach (var (name, id) in downloaded)
        {
            Directory.CreateDirectory(Path.Combine(dir, "AB", name + "Path"));
            // The tag file under AB/<name>Path, holding the name and a newline, matches the layout
            // the first test expects a download to write.
            System.IO.File.WriteAllText(Path.Combine(dir, "AB", name + "Path", name + ".tag"), name + "\n");
            Loading.TankLocalDic[id] = Loading.BackData(id);
        }
        HeiBanData.Data.SaoMiao = true;
        SceneManager.LoadSceneAsync("ARSence");
        // Six frames let the asynchronous load finish, as the next line checks.
        for (int i = 0; i < 6; i++) Host.Frame();
        Assert.Equal("ARSence", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ScanRules_ValidationBranchesAndWhenAFindCounts()
    {
        // Only QiuJiEr, id 2, is downloaded; T34 is id 1 and 99 matches no tank, which the checks
        // below rely on.
        Scene(("QiuJiEr", 2));
        var tm = TankManager.instance;

        var qiu = Root("ImageTarget QiuJiEr");
        var handler = qiu.GetComponent<DefaultTrackableEventHandler>();
        var tracker = qiu.GetComponent<TrackableBehaviour>();
        // The first TRACKED leaves CanFind on. After 61 frames, CanFind stays on for DETECTED
        // while GoFind is set, but goes off for EXTENDED_TRACKED once GoFind is clear, and the
        // tank with id 2 exists by then.
        tracker.SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.True(handler.CanFind);
        for (int i = 0; i < 61; i++) Host.Frame();
        tm.GoFind = true;
        tracker.SetStatus(TrackableBehaviour.Status.DETECTED);
        Assert.True(handler.CanFind);
        tm.GoFind = false;
        tracker.SetStatus(TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.False(handler.CanFind);
        Assert.True(tm.AllGO.ContainsKey(2));
        Assert.DoesNotContain("1111", App.Printed(() => tracker.SetStatus(TrackableBehaviour.Status.TRACKED)));
        tracker.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        Assert.True(handler.CanFind);

        tm.GoFind = true;
        ARUI.instance.SetScanImageShow(true);
        qiu.GetComponent<ARTarget>().ValidationModel();
        Assert.False(tm.GoFind);
        Assert.False(ARUI.instance.ScanImage.gameObject.activeSelf);
        Assert.False(EnterPanel.instance.MoveButon.transform.parent.gameObject.activeSelf);

        // Validating T34, which is not downloaded, opens the download panel for id 1 without
        // making the tank; the panel is shut again so that the unknown id's check, which expects
        // it shut, starts clean.
        Root("ImageTarget T34").GetComponent<ARTarget>().ValidationModel();
        Assert.True(SureDownUI.instance.SurePancel.activeSelf);
        Assert.Equal(1, SureDownUI.instance.date.Id);
        Assert.False(tm.AllGO.ContainsKey(1));
        SureDownUI.instance.SurePancel.SetActive(false);

        // An id with no tank data prints the error, is not recorded in HasModel and opens no
        // panel.
        var unknown = Root("ImageTarget Mark").GetComponent<ARTarget>();
        unknown.ModelId = 99;
        Assert.Contains("数据有误", App.Printed(unknown.ValidationModel));
        Assert.False(tm.HasModel.ContainsKey(99) || SureDownUI.instance.SurePancel.activeSelf);
        tm.CreatSet(2);
        Assert.Equal(new Vector3(0.25f, 0.25f, 0.25f), qiu.transform.localScale);

        // Bar and fill are taken before Back, while EnterPanel.instance is this scene's; after six
        // frames MainScene is active, the bar reads full and the child's fill lies between 0.5 and
        // 0.95.
        var bar = EnterPanel.instance.image;
        var fill = bar.transform.GetChild(0).GetComponent<Image>();
        Host.Execute("click Canvas/EnterPanel/Back");
        for (int i = 0; i < 6; i++) Host.Frame();
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, bar.fillAmount);
        Assert.InRange(fill.fillAmount, 0.5f, 0.95f);
        // Puts back the shared statics, with no downloaded tanks and scanning off, for later tests
        // in the process.
        Loading.TankLocalDic.Clear();
        HeiBanData.Data.SaoMiao = false;
    }
}
