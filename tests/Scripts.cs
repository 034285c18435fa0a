/*
 * Runs the project's components directly in this process, with no scene loaded, and checks each
 * one through its public calls. The engine's frame loop is advanced by hand with Host.Frame,
 * touches are injected with Host.Execute, and console output is captured with App.Printed. Each
 * test builds its own GameObjects. Singletons, the frame loop and listener volume are shared
 * across the whole process, so the tests are made to run one at a time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Jobs that need no scene: the project's classes on the engine stand-in, in this process.</summary>
public class Scripts
{
    /// <summary>
    /// Advances the engine n frames so that fades, timers and deferred destroys can progress
    /// between the assertions.
    /// </summary>
    static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }

    /// <summary>
    /// Subclass that exposes the protected listener table, so a test can check whether a name is
    /// still registered.
    /// </summary>
    class Probe : EventDispatch { public bool Has(string name) => dicEvents.ContainsKey(name); }

    [Fact]
    public void EventBus_DispatchesByNameAndByEvent_AndTheLastRemovalDropsTheName()
    {
        var got = new List<string>();
        // Dispatching by name alone hands listeners an event with no name (or no event at all), so
        // they record "a " rather than "a Gunstop".
        ListenerW a = e => got.Add("a " + e?.EventName), b = e => got.Add("b " + e?.EventName);
        Assert.Same(EventManager.Ins, EventManager.Ins);
        var bus = new Probe();
        bus.addEventListener("Gunstop", a);
        bus.addEventListener("Gunstop", b);
        bus.dispatchEvent("Gunstop");
        bus.dispatchEvent(new EventW("Gunstop"));
        bus.removeEventListener("Gunstop", a);
        bus.dispatchEvent("Gunstop");
        // Both listeners fire for the name dispatch and for the event dispatch, in the order they
        // were added; once a is removed, only b fires, giving five entries.
        Assert.Equal(new[] { "a ", "b ", "a Gunstop", "b Gunstop", "b " }, got);
        bus.removeEventListener("Gunstop", b);
        // Removing the last listener for a name deletes the name itself, not just an empty list.
        Assert.False(bus.Has("Gunstop"));
        bus.dispatchEvent("Gunstop");
        // After the name is gone, dispatching it reaches no one, so the count stays at five.
        Assert.Equal(5, got.Count);
    }

    [Fact]
    public void AudioManager_PlaysSoundsAndMusic()
    {
        var go = new GameObject("Sounds");
        var am = go.AddComponent<AudioManager>();
        Assert.Same(am, AudioManager.Instance);
        var clip = AudioClip.Create("boom", 8000, 1, 8000, false);
        var speaker = new GameObject("Speaker");
        // A range of 1.2 to 1.2 makes the pitch picked for each sound fixed, so the check on pitch
        // later is deterministic.
        am.SetPitchRange(1.2f, 1.2f);
        var shots = App.Printed(() =>
        {
            am.Play(clip);
            am.Play("dianji");
            am.Play(speaker, clip, 0.5f, 30);
            am.Play(speaker, "dianji");
            // An empty clip path is rejected with a printed error instead of playing anything.
            am.Play("");
        });
        Assert.Contains("[sound] Sounds: one-shot boom", shots);
        Assert.Contains("[sound] Sounds: one-shot dianji", shots);
        Assert.Contains("[sound] Speaker: one-shot boom", shots);
        Assert.Contains("[sound] Speaker: one-shot dianji", shots);
        Assert.Contains("Error: 无效的剪辑路径", shots);
        // Playing on another object gives that object its own fully 3D source, with spatialBlend
        // 1, which carries the pitch from the range.
        var src3d = speaker.GetComponent<AudioSource>();
        Assert.Equal(1, src3d.spatialBlend);
        Assert.Equal(1.2f, src3d.pitch);

        am.SetFadeTime(0.1f);
        am.PlayBGM(clip, 0.8f, true);
        var bgm = go.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        // With a fade, the music starts at volume 0 and rises; ten frames are enough to reach the
        // target of 0.8 at a fade time of 0.1.
        Assert.Equal(0, bgm.volume);
        Frames(10);
        Assert.Equal(0.8f, bgm.volume);
        am.PauseBGM();
        Assert.False(bgm.isPlaying);
        // A second pause resumes playback, so PauseBGM acts as a toggle.
        am.PauseBGM();
        Assert.True(bgm.isPlaying);
        am.StopBGM();
        Assert.False(bgm.isPlaying);
        // Stopping when nothing is playing only prints a warning.
        Assert.Contains("Warning: 当前没有在播放BGM!", App.Printed(() => am.StopBGM()));
        am.PlayBGM(clip, 0.6f);
        // Without the fade flag, the volume is set to the target at once.
        Assert.Equal(0.6f, bgm.volume);
        am.StopBGM(true);
        // StopBGM(true) fades the volume to 0 over the frames and then stops the source.
        Frames(10);
        Assert.Equal(0, bgm.volume);
        Assert.False(bgm.isPlaying);
        am.SetVolume(0.5f);
        Assert.Equal(0.5f, AudioListener.volume);
    }

    [Fact]
    public void UIEffects_ShrinkOutlineRadarAreaLongPressAndPointerRelay()
    {
        var button = new GameObject("Press", typeof(RectTransform));
        var ui = button.AddComponent<UI>();
        ui.Scal = 0.9f;
        Frames(1);
        // Pressing scales the object to Scal on all three axes, and releasing restores it to one.
        ui.OnPointerDown(null);
        Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), button.transform.localScale);
        ui.OnPointerUp(null);
        Assert.Equal(Vector3.one, button.transform.localScale);

        var label = new GameObject("Label", typeof(RectTransform));
        var text = label.AddComponent<UnityEngine.UI.Text>();
        var outline = label.AddComponent<BetterOutline>();
        outline.effectDistance = new Vector2(2, 2);
        text.text = "AB";
        Frames(1);
        var mesh = text.mesh;
        // Nine copies of the text, each with 12 vertices for the two glyphs at 6 vertices each:
        // eight outline copies followed by the original.
        Assert.Equal(9 * 12, mesh.Count);
        // The last copy is the text itself, with glyphs spanning x 0 to 14 and 14 to 28.
        Assert.True(mesh.Skip(8 * 12).Select(v => v.position.x).SequenceEqual(new[] { 0f, 0, 14, 14, 14, 0, 14, 14, 28, 28, 28, 14 }));
        var shifts = Enumerable.Range(0, 8).Select(i => mesh[i * 12].position - mesh[8 * 12].position).Select(d => (Math.Round(d.x, 2), Math.Round(d.y, 2))).ToHashSet();
        // The eight copies are offset by the distance of 2 along the axes and by 2/√2 ≈ 1.41 on
        // each axis along the diagonals.
        Assert.Equal(new HashSet<(double, double)> { (-1.41, -1.41), (-1.41, 1.41), (1.41, -1.41), (1.41, 1.41), (-2, 0), (2, 0), (0, -2), (0, 2) }, shifts);

        var area = new GameObject("Area", typeof(RectTransform)).AddComponent<Area>();
        var corners = new[] { new Vector3(0, 50), new Vector3(-40, -20), new Vector3(40, -20) };
        foreach (var p in corners) new GameObject("p", typeof(RectTransform)).transform.SetParent(area.transform, false);
        for (int i = 0; i < 3; i++) area.transform.GetChild(i).localPosition = corners[i];
        area.Draw();
        Frames(1);
        // Draw turns the child positions, in child order, into the vertices of the area mesh.
        Assert.Equal(corners, area.mesh.Select(v => v.position));

        var press = new GameObject("Long").AddComponent<OnImage>();
        press.Ping = 0.5f;
        // Holding for 40 frames with Ping 0.5 fires the long-press message exactly once and, in
        // the assertions below, no release message.
        var log = App.Printed(() => { press.OnPointerDown(null); Frames(40); press.OnPointerUp(null); });
        Assert.Equal(1, log.Split('\n').Count(l => l.Trim() == "长按"));
        Assert.DoesNotContain("抬起", log);
        // A release after only 10 frames counts as a short press, so only the release message
        // prints.
        log = App.Printed(() => { press.OnPointerDown(null); Frames(10); press.OnPointerUp(null); Frames(40); });
        Assert.Contains("抬起", log);
        Assert.DoesNotContain("长按", log);

        var target = new GameObject("Relay");
        var relay = EventTriggerListener.Get(target);
        Assert.Same(relay, EventTriggerListener.Get(target));
        var calls = new List<string>();
        relay.onDown = g => calls.Add("down " + g.name);
        relay.onUp = g => calls.Add("up " + g.name);
        relay.OnPointerDown(null);
        relay.OnPointerUp(null);
        // A click with no onClick handler set records nothing.
        relay.OnPointerClick(null);
        Assert.Equal(new[] { "down Relay", "up Relay" }, calls);
        EventTriggerListener.Rem(target);
        // Rem removes the listener only at the end of the frame, so it is still present until a
        // frame runs.
        Assert.True(target.GetComponent<EventTriggerListener>() != null);
        Frames(1);
        Assert.True(target.GetComponent<EventTriggerListener>() == null);
        // Once it is removed, Get attaches a new component.
        Assert.NotSame(relay, EventTriggerListener.Get(target));
    }

    [Fact]
    public void TouchControl_TurnsAtMostFiveDegreesAndScalesBetweenLimits()
    {
        var model = new GameObject("Touched").transform;
        Host.Execute("touch 100,100");
        Frames(1);
        Host.Execute("touch 300,100");
        // A 200 px drag to the right turns the model by 5 degrees about Y, and the change is
        // capped at that size, as the test name says.
        TouchControl.OneFigerRotate(model);
        Assert.Equal(Quaternion.Euler(0, -5, 0) * Vector3.forward, model.rotation * Vector3.forward);
        Host.Execute("release");

        Host.Execute("touch 100,100 200,100");
        // The first call records the starting spread of 100 px between the fingers.
        TouchControl.TwoFigerScale(model);
        Frames(1);
        Host.Execute("touch 100,100 1100,100");
        TouchControl.TwoFigerScale(model);
        // Widening the spread to 1000 px scales the model to 1.9.
        Assert.Equal(new Vector3(1.9f, 1.9f, 1.9f), model.localScale);
        Host.Execute("touch 100,100 1300,100");
        TouchControl.TwoFigerScale(model);
        // Widening further to 1200 px leaves the scale at 1.9.
        Assert.Equal(new Vector3(1.9f, 1.9f, 1.9f), model.localScale);
        Host.Execute("release");
    }
}
