/*
 * Starts the whole app through App and drives it with text commands such as click, tree and wait.
 * App.Sections splits the output into one section per command, with section 0 holding what printed
 * before the first command. The tests cover the consent panel, the start menu and the round trip
 * to the AR scene and back.
 */
using Xunit;

/// <summary>Jobs of the start: consent, the main menu, switching scenes.</summary>
public class Start
{
    [Fact]
    public void Consent_ShowsOnFirstStart_SureRemembersIt_CancelQuits()
    {
        using var app = new App();
        // first[1] and first[3] are the outputs of the two tree commands, taken before and after
        // the Sure click.
        var first = App.Sections(app.Run("tree Canvas/XieYi", "click Canvas/XieYi/Panel/Sure", "tree Canvas/XieYi"));
        Assert.Contains("XieYi\n  Panel\n", first[1]);
        Assert.DoesNotContain("Panel", first[3]);
        // Sure writes "1" to First.txt in the app's own folder, and a later run on the same app no
        // longer shows the panel.
        Assert.Equal("1", System.IO.File.ReadAllText(app.File("First.txt")));
        Assert.DoesNotContain("Panel", App.Sections(app.Run("tree Canvas/XieYi"))[1]);

        // A new App starts without First.txt, so the consent panel shows again.
        using var fresh = new App();
        var cancel = fresh.Run("click Canvas/XieYi/Panel/Cancel", "tree Canvas/XieYi");
        Assert.EndsWith("[app] quit\n", cancel);
        // Cancel quits without writing the file.
        Assert.False(System.IO.File.Exists(fresh.File("First.txt")));
    }

    [Fact]
    public void Menu_TogglesItself_OpensOnePanelAtATime_AndQuits()
    {
        using var app = new App();
        var o = App.Sections(app.Run(
            "click Canvas/StartUI/Menu/ControlButton", "click Canvas/StartUI/Menu/ControlButton",
            "click Canvas/StartUI/Menu/MessageButton/Button", "click Canvas/StartUI/Menu/FileButton/Button",
            "click Canvas/StartUI/Menu/FileButton/Button", "click Canvas/StartUI/Menu/QuitBtn/Button", "tree"));
        Assert.Contains("[play] Menu: Out\n[sound] AudioManager: one-shot dianji\n", o[1]);
        Assert.Contains("[play] Menu: In\n[sound] AudioManager: one-shot dianji\n", o[2]);
        Assert.Contains("[sound] AudioManager: one-shot dianji\n[play] MessagePancel: MessagePancelOut\n", o[3]);
        // Opening the file panel first closes the message panel that is already open.
        Assert.Contains("[play] MessagePancel: MessagePancelIn\n[play] FilePancel: FileMessageOut\n", o[4]);
        Assert.Contains("[play] FilePancel: FileMessageIn\n", o[5]);
        Assert.DoesNotContain("MessagePancel", o[5]);
        Assert.EndsWith("[app] quit\n", o[6]);
        // Seven commands give only seven sections, because the run ends at the quit and the last
        // tree prints nothing.
        Assert.Equal(7, o.Length);
    }

    [Fact]
    public void ARButton_LoadsTheARScene_AndItsBackButtonReturns()
    {
        using var app = new App();
        // o[3], o[6] and o[7] are the outputs of the three tree commands, after the AR scene loads
        // and after returning from it.
        var o = App.Sections(app.Run("click Canvas/StartUI/Menu/ARButton/Button", "wait 1", "tree Canvas/ARUI",
            "click Canvas/EnterPanel/Back", "wait 1", "tree Canvas/StartUI/Menu/ARButton", "tree Canvas/ARUI"));
        Assert.Contains("ARUI\n  Scan\n", o[3]);
        Assert.Contains("ARButton\n  Button\n", o[6]);
        Assert.Contains("no object: Canvas/ARUI", o[7]);
    }
}
