/*
 * Each test joins commands into a script, plays it with Scene.Play, then checks the printed show
 * lines and the components that play left in the scene. Clean4 and Meditation build common script
 * parts, Alpha reads a sprite's alpha, and Children lists a parent's direct children by name
 * prefix. Several tests touch state outside the scene, such as Localization.language, PlayerPrefs
 * and files in the working directory. They therefore rely on tests running one at a time, and they
 * restore or clear that state themselves.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scenes wine, eeg, lines, tutorial and capture of the start, played from their commands.
public class OtherScenesTests
{
    /// <summary>
    /// Connects with poor signal 0 but sends no battery event.
    /// </summary>
    const string Clean4 = "ThinkGear AccessoryConnect true\nThinkGear Receive UpdatePoorSignalEvent4_0 0\n";

    static float Alpha(string name)
    {
        return Scene.Get<UISprite>(name).alpha;
    }

    static string Meditation(int value)
    {
        return "ThinkGear Receive UpdateMeditationEvent4_0 " + value + "\n";
    }

    [Fact]
    public void WineRound()
    {
        // The logo and start button start hidden, and the start button appears only after the
        // headset connects. Holding meditation 80 shows winTip after 5.6 seconds. After 5.5 more
        // seconds winTip fades and the back button appears; ClickBack then hides it and restores
        // the start button.
        string output = Scene.Play("wine", "wait 3.6\nshow logo\nshow startButton\n" + Clean4 + "wait 1.5\nshow startButton\n"
            + "Wine ClickStart\n" + Meditation(80) + "wait 5.6\nshow winTip\nshow backButton\nwait 5.5\nshow winTip\nshow backButton\nWine ClickBack\nwait 1\n");
        Assert.Contains("logo active sprite= fill=1 alpha=0\nstartButton active sprite= fill=1 alpha=0\nstartButton active sprite= fill=1 alpha=1\n", output);
        Assert.Contains("winTip active sprite= fill=1 alpha=1\nbackButton inactive", output);
        Assert.Contains("winTip active sprite= fill=1 alpha=0\nbackButton active", output);
        Assert.False(Scene.Active("backButton"));
        Assert.Equal(1, Alpha("startButton"));
    }

    [Fact]
    public void WineNextRoundCountsAfresh()
    {
        // No new meditation event is sent after ClickStart, so 80 still holds. Counting starts
        // over from the second ClickStart and reaches 2 in 1.5 seconds, with winTip hidden.
        Scene.Play("wine", "wait 3.6\n" + Clean4 + "wait 1.5\nWine ClickStart\n" + Meditation(80) + "wait 11\nWine ClickBack\nwait 1\nWine ClickStart\nwait 1.5\n");
        Assert.Equal(2, Scene.Get<Wine>("Wine").medTime);
        Assert.Equal(0, Alpha("winTip"));
    }

    [Fact]
    public void WineCountRestartsOnALowSample()
    {
        // Meditation goes 80 for 2.5 seconds, then 70 for 1 second, then 80 for 2 seconds. Only
        // the last 2 seconds count, so medTime is 2 and no win shows.
        Scene.Play("wine", "wait 3.6\n" + Clean4 + "wait 1.5\nWine ClickStart\n" + Meditation(80) + "wait 2.5\n" + Meditation(70) + "wait 1\n"
            + Meditation(80) + "wait 2\n");
        Assert.Equal(2, Scene.Get<Wine>("Wine").medTime);
        Assert.Equal(0, Alpha("winTip"));
    }

    [Fact]
    public void WineWonInDemo()
    {
        // In demo mode, the button labelled 80 alone supplies meditation high enough to win within
        // 10 seconds.
        Scene.Play("wine", "set ThinkGear ThinkGearManager.isDemo true\nwait 3.6\ngui 80\nWine ClickStart\nwait 10\n");
        Assert.True(Scene.Active("backButton"));
    }

    /// <summary>
    /// Opens detection and shows both result sprites before the headset connects; the shared prefix
    /// ends with the connect.
    /// </summary>
    const string Connected = "wait 0.1\nEEGCurveManager clickEEG\nwait 0.1\nshow failSprite\nshow successSprite\nThinkGear AccessoryConnect true\n";

    [Fact]
    public void EegDetection()
    {
        // Poor signal 50 and a raw value of 2000 are sent, then 1.5 seconds pass before the
        // sprites, wave and signal value are shown.
        string output = Scene.Play("eeg", Connected + "ThinkGear Receive UpdatePoorSignalEvent4_0 50\nThinkGear Receive UpdateRawdataEvent4_0 2000\nwait 1.5\n"
            + "show successSprite\nshow failSprite\nshow jm2\nshow Vector line\nshow sgValue\n");
        Assert.Contains("failSprite active\nsuccessSprite active\n", output);
        Assert.Contains("successSprite active\nfailSprite inactive\njm2 active clip=\nVector line active material=lineMaterial", output);
        Assert.Contains("sgValue active text=\"50\"", output);
        // Raw 2000 is clamped to 902: 902 * 0.01 * 5 pixels above the screen's middle.
        EEGCurveManager eeg = Scene.Get<EEGCurveManager>("EEGCurveManager");
        // 384 is half of the 768-pixel screen height, so 384 + 45.1 is the newest point.
        Assert.Equal(384 + 45.1f, eeg.linepoints[eeg.segments].y, 2);
        // The curve spans x from 128 to 896, the middle three quarters of 1024.
        Assert.Equal(128, eeg.linepoints[0].x, 2);
        Assert.Equal(896, eeg.linepoints[eeg.segments].x, 2);

        // Replace turns "Delta 100" into "UpdateDeltaEvent4_0 100", giving one event per band.
        string bands = string.Concat(new[] { "Delta 100", "Theta 60", "LowAlpha 10", "HighAlpha 10", "LowBeta 5", "HighBeta 5", "LowGamma 10", "HighGamma 10" }
            .Select(b => "ThinkGear Receive Update" + b.Replace(" ", "Event4_0 ") + "\n"));
        // Attention 80 leads meditation 20, which should tint the brain red. The later disconnect
        // hides the animations, and Disable prints "hidden".
        output = Scene.Play("eeg", Connected + Clean4 + "ThinkGear Receive UpdateAttentionEvent4_0 80\n" + Meditation(20)
            + bands + "wait 4\nshow AllSprite\nshow jm4\nshow jm_5_1\nThinkGear AccessoryConnect false\nwait 2.5\nshow jm2\nshow jm4\nshow Vector line\n"
            + "EEGCurveManager Disable\n");
        // Bar 4 shows high alpha's share: 10 * 3 of 130.
        Assert.Contains("AllSprite active", output);
        // Matches treats the text as a pattern, so a fill with more digits after 0.23 also passes.
        Assert.Matches("sprite4 active sprite= fill=0.23", output);
        Assert.Contains("jm4 active material=brainM", output);
        // The tint is read from the material after the play; only the red and blue channels are
        // compared.
        Color tint = Scene.Get<EEGCurveManager>("EEGCurveManager").brainM.GetColor("_TintColor");
        Assert.True(tint.r > tint.b);
        Assert.Contains("jm_5_1 active material=jm_5_1 queue=2000 offset=(0, -0.4)", output);
        Assert.Contains("jm2 inactive clip=\njm4 inactive", output);
        Assert.EndsWith("hidden\n", output);
        // After the disconnect, both result sprites show again and the detection object is
        // inactive.
        Assert.True(Scene.Active("successSprite") && Scene.Active("failSprite"));
        Assert.False(Scene.Active("detection"));
    }

    [Fact]
    public void EegReconnectRunsOneCurve()
    {
        // Connects, disconnects and reconnects before sending raw 500, which is then given only
        // 0.1 seconds.
        Scene.Play("eeg", Connected + "ThinkGear Receive UpdatePoorSignalEvent4_0 50\nwait 0.5\nThinkGear AccessoryConnect false\nwait 0.1\n"
            + "ThinkGear AccessoryConnect true\nwait 0.5\nThinkGear Receive UpdateRawdataEvent4_0 500\nwait 0.1\n");
        EEGCurveManager eeg = Scene.Get<EEGCurveManager>("EEGCurveManager");
        // One shift a frame: five frames take in at most five points of the new reading.
        Assert.InRange(eeg.linepoints.Count(p => p.y > 384), 4, 5);
    }

    [Fact]
    public void BrainTintsBlueWhenMeditationLeads()
    {
        // Meditation 80 leads attention 20 for 9 seconds, the opposite of EegDetection, so blue
        // should exceed red.
        Scene.Play("eeg", "wait 0.1\nEEGCurveManager clickEEG\n" + Clean4 + "ThinkGear Receive UpdateAttentionEvent4_0 20\n" + Meditation(80) + "wait 9\n");
        Color tint = Scene.Get<EEGCurveManager>("EEGCurveManager").brainM.GetColor("_TintColor");
        Assert.True(tint.b > tint.r);
    }

    static string[] Children(string parent, string prefix)
    {
        // Only direct children are listed. A child with a Label gives its text, and any other
        // child gives its own name.
        Transform t = Scene.Named(parent).transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).Where(g => g.name.StartsWith(prefix))
            .Select(g => g.transform.Find("Label") == null ? g.name : g.transform.Find("Label").GetComponent<UILabel>().text).ToArray();
    }

    [Fact]
    public void ChartOfTheReadings()
    {
        // After 5.5 seconds with no data, the readings arrive and the chart is read 1 second
        // later. It should show marks at 0 and 5 seconds, seven segments per line, and labels with
        // the new values.
        Scene.Play("lines", "wait 5.5\n" + Clean4 + "ThinkGear Receive UpdateAttentionEvent4_0 55\n" + Meditation(45) + "wait 1\n");
        Assert.Equal(new[] { "00:00:00", "00:00:05" }, Children("medLines", "timeObject"));
        Assert.Equal(7, Children("medLines", "Vector zMttLine").Length);
        Assert.Equal(7, Children("attLines", "Vector zAttLine").Length);
        Assert.Equal("专注力:55", Scene.Get<UILabel>("attLabel").text);
        Assert.Equal("放松度:45", Scene.Get<UILabel>("MedLabel").text);
    }

    [Fact]
    public void ChartKeepsFiveMinutes()
    {
        // After 310 seconds with no headset, the chart keeps 300 segments per line and 60 time
        // marks, the last at 00:05:05, and attention reads 0.
        Scene.Play("lines", "wait 310\n");
        string[] marks = Children("medLines", "timeObject");
        Assert.Equal(60, marks.Length);
        Assert.Equal("00:05:05", marks.Last());
        Assert.Equal(300, Children("medLines", "Vector zMttLine").Length);
        Assert.Equal(300, Children("attLines", "Vector zAttLine").Length);
        Assert.Equal("专注力:0", Scene.Get<UILabel>("attLabel").text);
    }

    [Fact]
    public void ChartInEnglishWithDemoValues()
    {
        // The language is global, so finally sets it back to Chinese even if the play throws;
        // other tests expect the Chinese labels.
        Localization.language = "English";
        try
        {
            Scene.Play("lines", "set Lines Lines.isDemo true\nwait 1.5\n");
        }
        finally
        {
            Localization.language = "Chinese";
        }
        // Demo values are expected in 10-29 or 70-99, with the English prefix.
        Assert.Matches("^ATT:([1-2][0-9]|[7-9][0-9])$", Scene.Get<UILabel>("attLabel").text);
        Assert.Matches("^MED:([1-2][0-9]|[7-9][0-9])$", Scene.Get<UILabel>("MedLabel").text);
    }

    [Fact]
    public void ChartPauseAndPlay()
    {
        // Pause comes at 2.5 seconds and lasts 3 seconds; the play button shows while paused, and
        // the pause button shows again after Play.
        string output = Scene.Play("lines", "wait 2.5\nLines Pause\nwait 3\nshow play\nshow pause\nLines Play\nwait 0.5\nshow pause\n");
        Assert.Contains("play active\npause inactive\npause active\n", output);
        // One a second before the pause, none after it, one as Play starts again.
        Assert.Equal(4, Children("medLines", "Vector zMttLine").Length);
    }

    [Fact]
    public void ChartHistogramAndHelp()
    {
        // Histogram swaps the chart lines for the histogram and back. ShowHelp then opens help,
        // and NextHelp moves to the second texture.
        string output = Scene.Play("lines", "wait 0.5\nLines Histogram\nshow histogramGameObject\nshow medLines\nLines Histogram\nshow histogramGameObject\n"
            + "Lines ShowHelp\nshow help\nLines NextHelp\n");
        Assert.Contains("histogramGameObject active\nmedLines inactive", output);
        Assert.Contains("histogramGameObject inactive\nhelp active\n", output);
        Lines lines = Scene.Get<Lines>("Lines");
        Assert.Same(lines.helpT2, lines.helpM.mainTexture);
        Assert.True(Scene.Active("attLines"));

        // After two NextHelp presses and CloseHelp, the help material holds helpT1 and help is
        // hidden.
        Scene.Play("lines", "wait 0.5\nLines ShowHelp\nLines NextHelp\nLines NextHelp\nLines CloseHelp\n");
        lines = Scene.Get<Lines>("Lines");
        Assert.Same(lines.helpT1, lines.helpM.mainTexture);
        Assert.False(Scene.Active("help"));
    }

    [Fact]
    public void ChartLinks()
    {
        // The question mark is escaped because Matches reads the text as a pattern.
        string output = Scene.Play("lines", "wait 0.5\nLines Elrorix\nLines TianMao\nLines JD\n");
        Assert.Matches("OpenURL http://www.brainwave-vendor.example\nOpenURL http://detail.tmall.com/item.htm\\?.*\nOpenURL http://item.jd.com/", output);
    }

    [Fact]
    public void PanTheChart()
    {
        // With the horizontal axis at 1, one drag shows the back button. OnBack then returns "c"
        // to x 0 within 0.5 seconds and hides the button again.
        string output = Scene.Play("lines", "wait 0.1\naxis Horizontal 1\nMoveLines OnDrag\nshow back\n"
            + "MoveLines OnDrag\nMoveLines OnDrag\nshow back\nMoveLines OnBack\nwait 0.5\n");
        Assert.Contains("back inactive\nback active\n", output);
        Assert.Equal(0, Scene.Named("c").transform.localPosition.x);
        Assert.False(Scene.Active("back"));
    }

    [Fact]
    public void PanNeverPassesZero()
    {
        // A drag in the negative direction leaves x at 0; two positive drags reach -40, so each
        // moves x by -20.
        Scene.Play("lines", "wait 0.1\naxis Horizontal -1\nMoveLines OnDrag\n");
        Assert.Equal(0, Scene.Named("c").transform.localPosition.x);
        Scene.Play("lines", "wait 0.1\naxis Horizontal 1\nMoveLines OnDrag\nMoveLines OnDrag\n");
        Assert.Equal(-40, Scene.Named("c").transform.localPosition.x, 3);
    }

    [Theory]
    [InlineData(0.7f, -5, 2)]
    [InlineData(0.7f, 5, 1)]
    [InlineData(0.96f, 5, 2)]
    public void TutorialSnapsByDragDirection(float value, int dragX, int page)
    {
        // For example, value 0.7 with drag -5 snaps to page 2 (value 1), 0.7 with drag 5 snaps to
        // page 1 (0.5), and 0.96 with drag 5 stays on page 2.
        Scene.Play("tutorial", "wait 0.1\nset draggablePanelScrollBarTrain UIScrollBar.value " + value + "\ntouchPanelOfTrain OnDrag " + dragX + ",0\n"
            + "touchPanelOfTrain OnPress false\nwait 0.5\n");
        // Exactly the toggle for the chosen page is checked.
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == page), Enumerable.Range(0, 3).Select(i => Scene.Get<UIToggle>("checkboxTrains" + i).isChecked));
        Assert.Equal(page * 0.5f, Scene.Get<UIScrollBar>("draggablePanelScrollBarTrain").value);
    }

    [Fact]
    public void TutorialNext()
    {
        // Next stores 1 in the preference and removes the Tutorial object.
        Scene.Play("tutorial", "wait 0.1\nTutorial Next\nwait 0.1\n");
        Assert.Equal(1, PlayerPrefs.GetInt("parent_isshow_tutorial"));
        Assert.Null(Scene.Named("Tutorial"));
    }

    [Fact]
    public void CaptureScene()
    {
        // The old screenshot is deleted first, so reading the file proves the capture wrote a new
        // one; File.Delete does nothing when the file is absent.
        string file = Path.Combine(Directory.GetCurrentDirectory(), "Screenshot.png");
        File.Delete(file);
        string output = Scene.Play("capture", "wait 0.04\nCatchScreen Pic\nwait 1\n");
        byte[] png = File.ReadAllBytes(file);
        // The first four bytes of the PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        // By the PNG layout, width is the big-endian field at bytes 16-19 and height the one at
        // 20-23. These expressions read the low two bytes of each, enough for 1024 and 768.
        Assert.Equal(1024, (png[18] << 8) | png[19]);
        Assert.Equal(768, (png[22] << 8) | png[23]);
        Assert.Contains("截屏了一张照片: " + file, output);
        // The output must start with these printed lines, including two of "90".
        Assert.StartsWith("myList[0] = 123\nmyList[0] = 0\n90\n90\n", output);
        // There are 52 lines of "90" in all, the same count that scales the texture offset checked
        // below at 0.02 each.
        Assert.Equal(52, output.Split('\n').Count(l => l == "90"));
        // The render queue and the offset are read from the shared materials after the play.
        Assert.Equal(3000, Scene.Get<MeshRenderer>("SZUIRenderQueue").sharedMaterial.renderQueue);
        Assert.Equal(52 * 0.02f, Scene.Get<MeshRenderer>("ScrollingUVs").sharedMaterial.GetTextureOffset("_MainTex").x, 3);
    }
}
