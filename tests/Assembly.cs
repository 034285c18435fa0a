/*
 * Checks model assembly, skin cycling, narration and the parts panel. Most tests type commands
 * into the built program through App and read the printed sections; App.Sections puts the text
 * printed before the first command at [0], so o[k] holds the output of the k-th command. Each of
 * these tests starts from App.Downloaded, so the scanned tank's package is already on disk. The
 * last test drives ModelDeal and TankChange in-process instead, then clears the static tank list
 * and scan flag it changed so later in-process tests start clean.
 */
using UnityEngine;
using Vuforia;
using Xunit;

/// <summary>Work on a scanned model: assembly, skins, narration, the parts panel.</summary>
public class Assembly
{
    /// <summary>
    /// Paths by which tree and drag commands reach each spawned model under its image target.
    /// </summary>
    const string T34 = "ImageTarget T34/T34(Clone)", Qiu = "ImageTarget QiuJiEr/QiuJiEr(Clone)";
    /// <summary>
    /// The seven T34 parts of a full assembly; dragging each of them home completes the tank.
    /// </summary>
    static readonly string[] Parts = { "T34_cheshen", "T34_lunzi01", "T34_lunzi07", "T34_paotai", "T34_paoguan", "T34_lvdai", "T34_fadongji" };

    [Fact]
    public void Assembly_SnapsPartsInPlace_ThenShowsTheWholeTank_ResetStartsOver()
    {
        using var app = App.Downloaded("T34");
        // Commands 1 to 4 open the AR view, let it settle, report the T34 target found and enter
        // assembly. Command 6 drops the hull at screen point (100, 100), away from its place.
        var commands = new List<string> { "click Canvas/StartUI/Menu/ARButton/Button", "wait 1.2", "found T34", "click Canvas/EnterPanel/Zuzhuang", "tree " + T34,
            $"drag {T34}/T34_cheshen 100 100", $"tree {T34}/T34_cheshen" };
        commands.AddRange(Parts.Select(p => $"drag {T34}/{p} 960 540"));
        commands.AddRange(new[] { "tree Canvas/EnterPanel", "tree " + T34, "click Canvas/EnterPanel/Reset/Button", "tree Canvas/EnterPanel", "tree " + T34 });
        var o = App.Sections(app.Run(commands.ToArray()));
        // Before any drag, the gun part sits at the same position as Marker4.
        Assert.Contains("  T34_paoguan pos (0.50, 1.00, 0.00)\n  Marker4 pos (0.50, 1.00, 0.00)\n", o[5]);
        // A drop far from the model does not snap, so no assembly sound plays.
        Assert.DoesNotContain("zuzhuang", o[6]);
        Assert.Matches(@"T34_cheshen pos \(-36\.\d\d, -18\.\d\d, 0\.00\)", o[7]);
        // o[8] to o[14] are the seven drops at screen centre; each snaps and plays the sound.
        Assert.All(o.Skip(8).Take(7), s => Assert.Contains("[sound] 定点3D音源: play zuzhuang", s));
        // Once all seven have snapped, the panel swaps to the move, fire, reset, skin and
        // narration buttons.
        Assert.Contains("  Move\n    Button\n  Fire\n    Button\n  Reset\n    Button\n  Huangzhuang\n  YinPin\n", o[15]);
        // The finished model shows Body, with the loose parts and LineModel gone.
        Assert.DoesNotContain("T34_", o[16]);
        Assert.DoesNotContain("LineModel", o[16]);
        Assert.Contains("\n  Body\n", o[16]);
        // The Reset click fires the Back trigger; the two trees after it show the entry buttons
        // and LineModel again.
        Assert.Contains("[trigger] T34(Clone): Back", o[17]);
        Assert.Contains("EnterPanel\n  Back\n  Zuzhuang\n", o[18]);
        Assert.Contains("\n  LineModel\n", o[19]);
    }

    [Fact]
    public void SkinChange_CyclesTheInnerPartsThroughThreeSkins()
    {
        using var app = App.Downloaded("T34");
        var commands = new List<string> { "click Canvas/StartUI/Menu/ARButton/Button", "wait 1.2", "found T34", "click Canvas/EnterPanel/Zuzhuang" };
        commands.AddRange(Parts.Select(p => $"drag {T34}/{p} 960 540"));
        // Each skin click is followed by a tree of Inner3, so after four setup commands and seven
        // drags the trees land at o[13], o[15] and o[17].
        for (int i = 0; i < 3; i++) commands.AddRange(new[] { "click Canvas/EnterPanel/Huangzhuang", $"tree {T34}/Inner3" });
        var o = App.Sections(app.Run(commands.ToArray()));
        Assert.Contains("Inner3 [_MainTex skin1, _SpecGlossMap skin1_spec]", o[13]);
        Assert.Contains("Inner3 [_MainTex skin2, _SpecGlossMap skin2_spec]", o[15]);
        // The third click wraps back to skin0, so the skins cycle with period three.
        Assert.Contains("Inner3 [_MainTex skin0, _SpecGlossMap skin0_spec]", o[17]);
    }

    [Fact]
    public void Narration_PlaysOnce_BlinksEachSegmentsParts_AndRestartsFromTheFirst()
    {
        using var app = App.Downloaded("QiuJiEr");
        // The YinPin click is command 4. Trees 1.1 s and 2.1 s later catch Outer0 and then Outer1
        // lit red, and both trees after a further 3 s find them dark.
        var o = App.Sections(app.Run("click Canvas/StartUI/Menu/ARButton/Button", "wait 1.2", "found QiuJiEr", "click Canvas/EnterPanel/YinPin",
            "wait 1.1", $"tree {Qiu}/Outer0", "wait 1", $"tree {Qiu}/Outer1", "wait 3", $"tree {Qiu}/Outer0", $"tree {Qiu}/Outer1",
            "click Canvas/EnterPanel/YinPin", "wait 1.5", "click Canvas/EnterPanel/YinPin", "wait 0.7", $"tree {Qiu}/Outer1"));
        Assert.Contains("[sound] Audio: play jieshao\n", o[4]);
        const string red = "_EmissionColor RGBA(1.000, 0.000, 0.000, 1.000)", black = "_EmissionColor RGBA(0.000, 0.000, 0.000, 1.000)";
        Assert.Contains(red, o[6]);
        Assert.Contains(red, o[8]);
        Assert.Contains(black, o[10]);
        Assert.Contains(black, o[11]);
        // Clicking after the narration has ended plays it again.
        Assert.Contains("[sound] Audio: play jieshao\n", o[12]);
        // Clicking while it plays stops the clip and starts it over.
        Assert.Matches(@"\[sound\] Audio: stop\n(.*\n)*\[sound\] Audio: play jieshao\n", o[14]);
        // Outer1 is dark 0.7 s after the restart. Had playback resumed, 1.5 + 0.7 = 2.2 s would
        // fall in Outer1's red span seen at 2.1 s, so blinking restarts from the first segment.
        Assert.Contains(black, o[16]);
    }

    [Fact]
    public void PartsPanel_CountsPartsDroppedOnTheModel_AndClosesAtTheSeventh()
    {
        using var app = App.Downloaded("QiuJiEr");
        // Scroll/0 is dropped first at (100, 100), off the model, then twice at screen centre on
        // it; Scroll/1 to Scroll/6 follow with one drop each.
        var commands = new List<string> { "click Canvas/StartUI/Menu/ARButton/Button", "wait 1.2", "found QiuJiEr", "click Canvas/PZButton", "tree Canvas/PZUI",
            "drag Canvas/PZUI/Scroll/0 100 100", "tree Canvas/PZUI/Icon", "tree " + Qiu, "drag Canvas/PZUI/Scroll/0 960 540", $"tree {Qiu}/Outer0",
            "drag Canvas/PZUI/Scroll/0 960 540" };
        commands.AddRange(Enumerable.Range(1, 6).Select(i => $"drag Canvas/PZUI/Scroll/{i} 960 540"));
        commands.Add("tree Canvas/PZUI");
        var o = App.Sections(app.Run(commands.ToArray()));
        Assert.Contains("  Scroll\n    0\n", o[5]);
        Assert.Contains("bbbbbbbbbbb", o[6]);
        Assert.Contains("Icon pos (100.00, 100.00, 0.00) [image hidden]", o[7]);
        // After the panel opens and one drop misses, Outer0 has a black outline and Outer1's
        // collider is off.
        Assert.Contains("\n  Outer0 [_ASEOutlineColor RGBA(0.000, 0.000, 0.000, 1.000)]\n", o[8]);
        Assert.Contains("\n  Outer1 [collider off]\n", o[8]);
        Assert.Contains("aaaaaaaaaaaa", o[9]);
        // A hit turns Outer0's outline green.
        Assert.Contains("Outer0 [_ASEOutlineColor RGBA(0.000, 1.000, 0.000, 1.000)]", o[10]);
        // Dropping the same part again counts nothing, so no hit marker prints.
        Assert.DoesNotContain("aaaa", o[11]);
        Assert.All(o.Skip(12).Take(6), s => Assert.Contains("aaaaaaaaaaaa", s));
        // The seventh distinct part closes the panel, so the tree command finds it inactive.
        Assert.Contains("not active: Canvas/PZUI", o[18]);
    }

    [Fact]
    public void AssemblyRules_PartsSnapOnlyWithinTheirRadius_AndOnlyTheLastPartCompletes()
    {
        // Builds the scene with the T34 as tank 1 and runs 61 frames before marking its target
        // tracked. One more frame spawns the model, and Zuzhaung enters assembly.
        AR.Scene(("T34", 1));
        Loading.BackData(1).CanResolve = true;
        for (int i = 0; i < 61; i++) Host.Frame();
        AR.Root("ImageTarget T34").GetComponent<TrackableBehaviour>().SetStatus(TrackableBehaviour.Status.TRACKED);
        var deal = TankManager.instance.AllGO[1].GetComponent<ModelDeal>();
        Host.Frame();
        deal.Zuzhaung();
        Host.Frame();
        // screen x for a world x at depth 10 before the AR camera: 960 * (1 + x / (10 * tan 30° * 16/9))
        static string X(double x) => (960 * (1 + x / (10 * Math.Tan(Math.PI / 6) * 16 / 9))).ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
        // Worked value: 10·tan 30°·16/9 ≈ 10.26, so X(1) ≈ 960·1.0974 = 1053.53. A drop at the far
        // x leaves the count unchanged; the near x snaps and adds one.
        foreach (var (part, near, far) in new[] { ("T34_cheshen", 0.19, 0.21), ("T34_paoguan", 0.9, 1.1) })
        {
            int before = deal.CombinationCount;
            Host.Execute($"drag {T34}/{part} {X(far)} 540");
            Assert.Equal(before, deal.CombinationCount);
            Host.Execute($"drag {T34}/{part} {X(near)} 540");
            Assert.Equal(before + 1, deal.CombinationCount);
        }
        // Two parts snapped above; these four bring the count to six, one short, so moving and
        // skins stay locked.
        foreach (var id in new[] { 1, 2, 3, 5 }) deal.CombinationOne(id);
        Assert.Equal(6, deal.CombinationCount);
        Assert.False(EnterPanel.instance.MoveButon.interactable);
        Assert.False(EnterPanel.instance.Huangzhuang.gameObject.activeSelf);
        // The seventh completes the tank: the count returns to zero and both controls unlock.
        deal.CombinationOne(6);
        Assert.Equal(0, deal.CombinationCount);
        Assert.True(EnterPanel.instance.MoveButon.interactable);
        Assert.True(EnterPanel.instance.Huangzhuang.gameObject.activeSelf);

        var change = deal.GetComponent<TankChange>();
        var skin = change.Tankemas[0].Mata[0].GetComponent<SkinnedMeshRenderer>();
        // Gives the first skinned renderer two named materials, so a switch and a switch back can
        // be checked by name and shader.
        skin.sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "hull" }, new Material(Shader.Find("Standard")) { name = "track" } };
        change.Change(0, true);
        Assert.All(skin.materials, m => Assert.Equal("UNewShader/Custom Standard COD Tank", m.shader.name));
        change.Change(0, false);
        // Unity appends a suffix after a space to material instance names, so only the first word
        // is compared; the originals come back in order with their shader.
        Assert.Equal(new[] { "hull", "track" }, skin.materials.Select(m => m.name.Split(' ')[0]));
        Assert.All(skin.materials, m => Assert.Equal("Standard", m.shader.name));
        // Resets static state this test changed.
        Loading.TankLocalDic.Clear();
        HeiBanData.Data.SaoMiao = false;
    }
}
