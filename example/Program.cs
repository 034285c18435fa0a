// The start: what the engine's player and editor would do. It builds the two scenes and the tank
// prefabs with the values the inspector would hold, then hands over to the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static class Program
{
    /// <summary>
    /// Builds a silent clip of seconds × 8000 samples at 8000 Hz, mono, so its length comes back as
    /// the given seconds; Clip("start_move", 3) makes 24000 samples, which is 3 s.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
    /// <summary>
    /// SetClips reads this array by position, so this order (fire, start_move, stay_move, stop,
    /// zuzhuang, xuanzhuan) has to match the indices used there.
    /// </summary>
    static readonly AudioClip[] clips =
    {
        Clip("fire", 1), Clip("start_move", 3), Clip("stay_move", 2), Clip("stop", 1), Clip("zuzhuang", 1), Clip("xuanzhuan", 1),
    };

    public static void Main()
    {
        // UTF-8 output lets the Chinese names used in this code print correctly on the console.
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        // When TANK_DATA is set it replaces the data folder; when it is unset, the existing
        // persistentDataPath stays.
        Application.persistentDataPath = Environment.GetEnvironmentVariable("TANK_DATA") ?? Application.persistentDataPath;
        // TANK_SERVER picks the download server, with a local default; UIShowType gets the same
        // address on the next line, so both use one server.
        Loading.Server = Environment.GetEnvironmentVariable("TANK_SERVER") ?? "http://127.0.0.1:8080";
        UIShowType.DownloadServer = Loading.Server;
        // Register has to come first, because Build names "MainScene" and that scene only exists
        // once Register has added it.
        Register();
        Host.Build("MainScene");
        // Console.In is handed to Host.Run, so the loop takes its input from standard input.
        Host.Run(Console.In);
    }

    /// <summary>Registers the tank prefabs and the two scenes, as the player's build holds them.</summary>
    public static void Register()
    {
        // The holder is made inactive so every tank under it stays out of the active hierarchy,
        // and DontDestroyOnLoad keeps the holder and its prefabs alive when the scene changes.
        var prefabs = new GameObject("TankPrefabs");
        prefabs.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(prefabs);
        // One prefab per entry in the "数据" asset, each named after its AbName; ARSence builds its
        // image targets from the same list, so targets and prefabs share names.
        foreach (var data in Resources.Load<MyData>("数据").ddata) Host.RegisterPrefab(Tank(data.AbName, prefabs.transform));
        // Scenes are registered as builder methods keyed by name, not as built objects.
        Host.RegisterScene("MainScene", MainScene);
        Host.RegisterScene("ARSence", ARSence);
    }

    // ---- building helpers ----

    static GameObject Go(string name, Transform parent, bool ui = true)
    {
        // UI objects get a RectTransform at creation, as Unity UI needs; ui false gives a plain
        // Transform for scene objects such as cameras and tanks.
        var g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // With worldPositionStays false, the new object keeps its default local position, rotation
        // and scale relative to the parent; a null parent leaves it at the root.
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }
    static T Add<T>(string name, Transform parent, bool ui = true) where T : Component => Go(name, parent, ui).AddComponent<T>();
    static Button Btn(string name, Transform parent)
    {
        var g = Go(name, parent);
        // The Image is added before the Button so the button has a graphic on its own object.
        g.AddComponent<Image>();
        return g.AddComponent<Button>();
    }
    static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }
    static Transform Bar(string name, Transform parent)
    {
        var bar = Go(name, parent).transform;
        // Ten Image children named "0" to "9" under one holder; UIFile's Move, Fire and Defend
        // bars are built this way.
        for (int i = 0; i < 10; i++) Add<Image>(i.ToString(), bar);
        return bar;
    }
    static void SetClips(TankManager tm)
    {
        tm.FireClip = clips[0]; tm.StartMoveClip = clips[1]; tm.StayMoveClip = clips[2];
        tm.StopClip = clips[3]; tm.ZuzhuangClip = clips[4]; tm.XuanzhuanClip = clips[5];
    }

    // ---- parts both scenes share ----

    static void Dialog<T>(T ui, out GameObject panel, out Button yes, out Button no, string yesName) where T : Component
    {
        // Builds a Panel under the component's object with a Text and two buttons, the first named
        // by yesName and the second "Cancel"; the out parameters let callers write the panel and
        // buttons straight into the component's own fields.
        panel = Go("Panel", ui.transform);
        Txt("Text", panel.transform);
        yes = Btn(yesName, panel.transform);
        no = Btn("Cancel", panel.transform);
    }

    static void SureDown(Transform canvas, bool showFilePancel)
    {
        var s = Add<SureDownUI>("SureDownUI", canvas);
        Dialog(s, out s.SurePancel, out s.SureButon, out s.ConsoleButon, "Sure");
        // MainScene passes true and ARSence false; this flag is the only difference between the
        // two dialogs.
        s.ShowFilePancel = showFilePancel;
    }

    static void Progress(Transform canvas)
    {
        var p = Add<LoadingProgress>("LoadingProgress", canvas);
        // The panel sits under the LoadingProgress object and holds its Text.
        p.showGo = Go("Panel", p.transform);
        Txt("Text", p.showGo.transform);
    }

    static GameObject Enter(Transform parent, bool backScene)
    {
        var e = Add<EnterPanel>("EnterPanel", parent);
        var t = e.transform;
        e.MessGO = Txt("Info", t, "坦克信息").gameObject;
        e.BackButon = Btn("Back", t);
        // Move, Fire and Reset each get a holder named for the action, with a child called
        // "Button"; Back, Zuzhuang, Huangzhuang and YinPin are buttons placed directly under the
        // panel.
        e.MoveButon = Btn("Button", Go("Move", t).transform);
        e.FireButon = Btn("Button", Go("Fire", t).transform);
        e.ResectButon = Btn("Button", Go("Reset", t).transform);
        e.Zuzhuang = Btn("Zuzhuang", t);
        e.Huangzhuang = Btn("Huangzhuang", t);
        e.YinPin = Btn("YinPin", t);
        e.image = Add<Image>("Loading", t);
        // The Loading image and its Fill child both start disabled.
        e.image.enabled = false;
        Add<Image>("Fill", e.image.transform).enabled = false;
        // This is false in MainScene and true in ARSence.
        e.BackScene = backScene;
        return e.gameObject;
    }

    static void Compare(Transform parent, Transform prefabs)
    {
        // The comparison panel gets an Animation, left and right text fields for name, fire, move
        // and defense, and a list parent whose entries come from DataPrefab.
        var r = Add<RightDeal>("RightDeal", parent);
        r.gameObject.AddComponent<Animation>();
        var t = r.transform;
        r.ControlButton = Btn("ControlButton", t);
        r.DataParent = Go("List", t).transform;
        r.LeftName = Txt("LeftName", t); r.RightName = Txt("RightName", t);
        r.LeftFireText = Txt("LeftFireText", t); r.RightFireText = Txt("RightFireText", t);
        r.LeftMoveText = Txt("LeftMoveText", t); r.RightMoveText = Txt("RightMoveText", t);
        r.LeftDefenseText = Txt("LeftDefenseText", t); r.RightDefenseText = Txt("RightDefenseText", t);
        r.SelfColor = new Color(1, 1, 1); r.SelfBian = new Color(0, 0, 0); r.OtherColor = new Color(1, 0.8f, 0); r.OtherBian = new Color(0.5f, 0, 0);

        // The TankData entry template is parented under the inactive prefabs holder, so the
        // template itself never shows.
        var entry = Go("TankData", prefabs).AddComponent<TankDataImage>();
        entry.image1 = Add<Image>("Image", entry.transform);
        entry.NameText = Txt("Name", entry.transform);
        entry.line = entry.NameText.gameObject.AddComponent<BetterOutline>();
        entry.HideImage = Add<Image>("Hide", entry.transform);
        r.DataPrefab = entry.gameObject;

        var radar = Add<SetLengthData>("Radar", parent);
        var rt = radar.transform;
        radar.PointCenter = Go("Center", rt).transform;
        // The three corners lie 100 units from the centre at 90°, 210° and 330°: 100·cos 30° ≈ 87
        // and 100·sin 30° = 50 give (0, 100), (-87, -50) and (87, -50).
        radar.UpPoint = Go("Up", rt).transform; radar.UpPoint.localPosition = new Vector3(0, 100, 0);
        radar.LeftPoint = Go("Left", rt).transform; radar.LeftPoint.localPosition = new Vector3(-87, -50, 0);
        radar.RightPoint = Go("Right", rt).transform; radar.RightPoint.localPosition = new Vector3(87, -50, 0);
        foreach (var side in new[] { "LeftArea", "RightArea" })
        {
            var area = Add<Area>(side, rt).transform;
            // Each area gets three empty children, "0" to "2"; the first pass fills LeftControl
            // and the second fills RightControl.
            for (int i = 0; i < 3; i++) Go(i.ToString(), area);
            if (side == "LeftArea") radar.LeftControl = area; else radar.RightControl = area;
        }
    }

    // ---- MainScene ----

    static void MainScene()
    {
        var cam = Go("Main Camera", null, false).AddComponent<Camera>();
        // Both scenes place their camera 10 units back on z, with no rotation.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        var modelRoot = Go("ModelRoot", null, false);
        Go("AudioManager", null, false).AddComponent<AudioManager>();
        Go("SenceManager", null, false).AddComponent<SenceManager>();
        var tm = Go("TankManager", null, false).AddComponent<TankManager>();
        // TankManager gets the camera and uses the empty ModelRoot object as CreatParent.
        tm.cam = cam; tm.CreatParent = modelRoot;
        SetClips(tm);

        var canvas = Go("Canvas", null);
        var c = canvas.transform;
        var turn = canvas.AddComponent<MyUITurn>();
        var show = canvas.AddComponent<UIShowType>();
        var move = canvas.AddComponent<MoveTexture>();
        // An inactive holder for the MessageEntry, FileEntry and TankData templates, so none of
        // them shows until it is copied.
        var prefabs = Go("Prefabs", c);
        prefabs.SetActive(false);

        var start = Go("StartUI", c);
        turn.StartUI = start;
        move.ShowImage = Add<Image>("NewMessage", start.transform).gameObject;
        move.ShowImage.SetActive(false);
        var menu = Add<StartButtonMessage>("Menu", start.transform);
        menu.gameObject.AddComponent<Animation>();
        var on = new Dictionary<string, GameObject>();
        // Each of the four holders under Menu holds a "Button"; all but QuitBtn also get an "On"
        // image, kept by name for AllImageS.
        foreach (var b in new[] { "ARButton", "MessageButton", "FileButton", "QuitBtn" })
        {
            var holder = Go(b, menu.transform).transform;
            Btn("Button", holder);
            if (b != "QuitBtn") { on[b] = Add<Image>("On", holder).gameObject; }
        }
        Btn("ControlButton", menu.transform);
        // AllImageS lists the On images in the order Message, AR, File, which is not the order
        // they were created in.
        menu.AllImageS = new[] { on["MessageButton"], on["ARButton"], on["FileButton"] };

        var messages = Go("MessagePancel", c);
        show.MessagePancelAnim = messages.AddComponent<Animation>();
        show.MessageParent = Go("Content", messages.transform).transform;
        // The entry carries both an Image and the UIMessage, chained off the same object.
        var message = Go("MessageEntry", prefabs.transform).AddComponent<Image>().gameObject.AddComponent<UIMessage>();
        message.Scal = 0.9f;
        message.TextBackImage = Add<Image>("Back", message.transform);
        message.TextShow = Txt("Text", message.transform);
        message.OldColor = new Color(1, 1, 1); message.NewColor = new Color(1, 0.8f, 0);
        show.MessagePrefab = message.gameObject;

        var files = Add<FilePancel>("FilePancel", c);
        files.gameObject.AddComponent<Animation>();
        files.scro = files.gameObject.AddComponent<ScrollRect>();
        files.FileParent = Go("Content", files.transform).transform;
        show.FilePancel = files.gameObject;
        // The file panel is also handed to TankManager, so the canvas and the manager reach the
        // same instance.
        tm.filePanel = files;
        var file = Go("FileEntry", prefabs.transform).AddComponent<UIFile>();
        file.TextImage = Add<Image>("Image", file.transform);
        file.NameText = Txt("Name", file.transform);
        file.BrowseButton = Btn("Browse", file.transform);
        file.DelectButton = Btn("Delete", file.transform);
        // Each of the three stat bars has the ten images that Bar makes.
        file.MoveData = Bar("Move", file.transform);
        file.FireData = Bar("Fire", file.transform);
        file.DefendData = Bar("Defend", file.transform);
        file.Suo = Add<Image>("Lock", file.transform).gameObject;
        files.FilePrefab = file.gameObject;

        var delete = Add<DeleteUI>("DeleteUI", c);
        Dialog(delete, out delete.DeletePancel, out delete.DeleteButon, out delete.ConsoleButon, "Delete");
        // The delete dialog is reached through the file panel.
        files.DeleteUI = delete.gameObject;
        SureDown(c, true);
        var xieyi = Add<StartXieYi>("XieYi", c);
        // The panel is discarded with out _; StartXieYi keeps only its two buttons.
        Dialog(xieyi, out _, out xieyi.Sure, out xieyi.Consol, "Sure");
        Progress(c);

        var sence = Go("SenceUI", c);
        // SenceUI is the only entry in MyUITurn's array in this scene.
        turn.SenceUI = new[] { sence };
        Enter(sence.transform, false);
        Compare(sence.transform, prefabs.transform);
    }

    // ---- ARSence ----

    static void ARSence()
    {
        var cam = Go("ARCamera", null, false).AddComponent<Camera>();
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.gameObject.AddComponent<test>();
        var cube = Go("DragCube", null, false);
        // The BoxCollider lets Physics.Raycast hit the cube; DragObject uses the same AR camera,
        // and the cube starts 3 units to the right of the origin.
        cube.AddComponent<BoxCollider>();
        cube.AddComponent<DragObject>().cam = cam;
        cube.transform.localPosition = new Vector3(3, 0, 0);
        Go("SenceManager", null, false).AddComponent<SenceManager>();
        var tm = Go("TankManager", null, false).AddComponent<TankManager>();
        // Unlike in MainScene, this TankManager has SenceData true and GoFind false, and gets no
        // filePanel or CreatParent.
        tm.SenceData = true; tm.GoFind = false; tm.cam = cam;
        SetClips(tm);
        foreach (var data in Resources.Load<MyData>("数据").ddata)
        {
            // Each data entry gets an image target named after its AbName, with that AbName as
            // TrackableName and the entry's Id on its ARTarget.
            var target = Go("ImageTarget " + data.AbName, null, false);
            target.AddComponent<ImageTargetBehaviour>().TrackableName = data.AbName;
            target.AddComponent<DefaultTrackableEventHandler>().CanFind = true;
            target.AddComponent<ARTarget>().ModelId = data.Id;
        }

        var c = Go("Canvas", null).transform;
        var prefabs = Go("Prefabs", c);
        prefabs.SetActive(false);
        var ar = Add<ARUI>("ARUI", c);
        ar.ScanImage = Add<Image>("Scan", ar.transform);
        // Here the enter panel, comparison panel and dialogs go straight onto the canvas instead
        // of under a SenceUI object.
        Enter(c, true);
        Compare(c, prefabs.transform);
        SureDown(c, false);
        Progress(c);

        var pz = Add<PZUI>("PZUI", c);
        var scroll = Go("Scroll", pz.transform);
        pz.ScrollRecta = scroll.AddComponent<ScrollRect>();
        // Seven buttons named "0" to "6" in the scroll area; Chai1Btn gets "0", and so on up to
        // Chai7Btn with "6".
        var parts = Enumerable.Range(0, 7).Select(i => Btn(i.ToString(), scroll.transform)).ToArray();
        pz.Chai1Btn = parts[0]; pz.Chai2Btn = parts[1]; pz.Chai3Btn = parts[2]; pz.Chai4Btn = parts[3];
        pz.Chai5Btn = parts[4]; pz.Chai6Btn = parts[5]; pz.Chai7Btn = parts[6];
        pz.ImageIcon = Add<Image>("Icon", pz.transform);
        pz.ImageIcon.enabled = false;
        // Seven blank 64×64 sprites, pivoted at the centre, with textures named part0 to part6,
        // one for each part button.
        pz.Icons = Enumerable.Range(0, 7).Select(i => Sprite.Create(new Texture2D(64, 64) { name = "part" + i }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f))).ToList();
        pz.came = cam;
        var pzButton = Btn("PZButton", c);
        // Clicking PZButton first activates the PZUI object and then calls Init, so Init runs on
        // an active object.
        pzButton.onClick.AddListener(() => { pz.gameObject.SetActive(true); pz.Init(); });
    }

    // ---- the tank prefab: blank placeholder art with what the scripts reach ----

    static readonly string[] T34Parts = { "T34_cheshen", "T34_lunzi01", "T34_lunzi07", "T34_paotai", "T34_paoguan", "T34_lvdai", "T34_fadongji" };

    static GameObject Tank(string name, Transform parent)
    {
        // The root is a plain object, not UI, and its name is the AbName passed in.
        var root = Go(name, parent, false);
        var t = root.transform;
        // Every material of this tank uses this one shader, looked up by name; Mat and Tex make a
        // fresh material or a 4×4 texture on each call, named as given.
        var shader = Shader.Find("UNewShader/Custom Standard COD Tank");
        Material Mat(string n) => new Material(shader) { name = n };
        Texture Tex(string n) => new Texture2D(4, 4) { name = n };

        var effect = root.AddComponent<Parent_Effect>();
        // Each effect is a child named n, holding a "Particle" grandchild that carries the
        // ParticleSystem.
        Transform Effect(string n) { var e = Go(n, t, false); Go("Particle", e.transform, false).AddComponent<ParticleSystem>(); return e.transform; }
        effect.Fire = Effect("Fire"); effect.Exhaust01 = Effect("Exhaust01"); effect.Exhaust = Effect("Exhaust");
        effect.Road = Effect("Road"); effect.Fire尾气 = Effect("Fire尾气");
        effect.MinScal = new Vector3(0.5f, 0.5f, 0.5f); effect.MaxScal = new Vector3(2, 2, 2);
        effect.LimitShaft = Vec.X;

        // The Animator reports "Stay" as its current clip.
        root.AddComponent<Animator>().currentClip = "Stay";
        var deal = root.AddComponent<ModelDeal>();
        // ModelDeal and Parent_Effect point at each other, so each can reach the other.
        effect.modelDeal = deal;
        deal.Parent_E = effect;
        deal.TimeControl = true;
        // ModelDeal starts with TimeControl on and FireCount at 1.
        deal.FireCount = 1;

        var bullet = Go("Bullet", t, false);
        bullet.AddComponent<Animator>();
        var shell = Go("Shell", bullet.transform, false).AddComponent<MeshRenderer>();
        // The shell renderer gets its own material, and the Bullet lists that renderer in Other.
        shell.sharedMaterials = new[] { Mat("shell") };
        var b = bullet.AddComponent<Bullet>();
        b.Other = new Renderer[] { shell };
        b.ModelDeal = deal;
        deal.Bullet = bullet.transform;

        // Both arrays have seven slots, one per part, filled by the loop below.
        deal.tranS = new Transform[7];
        deal.tranSve = new GameObject[7];
        var change = root.AddComponent<TankChange>();
        change.ColorXian = new Color(0, 0, 0); change.ColorXian2 = new Color(0, 1, 0); change.ColorModel = new Color(1, 1, 1);
        change.Tankemas = new List<Tankema>();
        change.Tankemas2 = new List<Tankema>();
        for (int i = 0; i < 7; i++)
        {
            // A T34 uses the fixed part names in T34Parts; any other tank gets name_part0 to
            // name_part6.
            var part = Go(name == "T34" ? T34Parts[i] : name + "_part" + i, t, false);
            // Each part has a BoxCollider so rays can hit it.
            part.AddComponent<BoxCollider>();
            deal.tranS[i] = part.transform;
            var marker = Go("Marker" + i, t, false);
            // Markers run along x from -1.5 to 1.5 in steps of 0.5, at height 1: part 0 sits at
            // -1.5, part 3 at 0 and part 6 at 1.5.
            marker.transform.localPosition = new Vector3(-1.5f + 0.5f * i, 1, 0);
            deal.tranSve[i] = marker;
            // Each part gets an outer skin, added to Tankemas, and an inner skin, added to
            // Tankemas2, so both lists end up seven long; every skin has its own material, a
            // MeshCollider and a Tankema with one texture in each of its six texture lists.
            foreach (var (list, side) in new[] { (change.Tankemas, "Outer"), (change.Tankemas2, "Inner") })
            {
                var skin = Go(side + i, t, false);
                skin.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { Mat(side + i) };
                skin.AddComponent<MeshCollider>();
                var k = new Tankema { Mata = new List<GameObject> { skin } };
                k.TieTuold = new List<Texture> { Tex("skin0") }; k.TieTuold1 = new List<Texture> { Tex("skin0_spec") };
                k.TieTu1 = new List<Texture> { Tex("skin1") }; k.TieTu11 = new List<Texture> { Tex("skin1_spec") };
                k.TieTu2 = new List<Texture> { Tex("skin2") }; k.TieTu21 = new List<Texture> { Tex("skin2_spec") };
                list.Add(k);
            }
        }
        // Paokou is the outer skin of the part at index 4, the one named T34_paoguan on a T34.
        change.Paokou = change.Tankemas[4].Mata[0];
        deal.LineModel = Go("LineModel", t, false);
        // AllHide holds a single Body object.
        deal.AllHide = new[] { Go("Body", t, false) };
        deal.Yuyin = Go("Yuyin", t, false);

        var jieshao = root.AddComponent<ARTKJieShaoAudio>();
        jieshao.Audio = Go("Audio", t, false).AddComponent<AudioSource>();
        // The intro clip is 3 seconds long and does not start by itself on awake.
        jieshao.Audio.clip = Clip("jieshao", 3);
        jieshao.Audio.playOnAwake = false;
        // Two pause entries, each with Tingdun and TingdunTime of 1 and no mesh renderers; they
        // hold the outer skin renderer of part 0 and part 1 respectively, and GetComponent finds
        // the SkinnedMeshRenderer added in the loop above.
        jieshao.AuidoTingduns = Enumerable.Range(0, 2).Select(i => new AuidoTingdun
        {
            Tingdun = 1, TingdunTime = 1,
            MeshRenderer = new List<MeshRenderer>(),
            SkinnedMeshRenderer = new List<SkinnedMeshRenderer> { change.Tankemas[i].Mata[0].GetComponent<SkinnedMeshRenderer>() },
        }).ToList();
        return root;
    }
}
