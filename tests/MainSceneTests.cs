/*
 * Drives the main scene through command scripts played by Scene.Play, then checks what the script
 * printed and the components left in the scene. The constants and the Reading and Held builders
 * are joined into one script: connect a headset, send readings, walk to the test button, hold it,
 * and release. After each play, Main, Score and AssertBand read the result panel from the scene
 * that play left behind. The score is expected in a range, or checked against its band, rather
 * than as one exact number.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// The main scene of the start, played from its commands.
public class MainSceneTests
{
    /// <summary>
    /// A 4.0 headset connects and reports battery 15 and poor signal 0; FourPointZeroHeadset
    /// expects these to show as battery fill 0.15 and signal sprite s4.
    /// </summary>
    const string Connect4 = "ThinkGear AccessoryConnect true\nThinkGear Receive UpdateBatteryCapacityEvent4_0 15\nThinkGear Receive UpdatePoorSignalEvent4_0 0\n";
    /// <summary>
    /// Ends with the test button pressed after a 3 second wait, so readings and waits appended
    /// after it fall inside the held period.
    /// </summary>
    const string ToTheButton = "MainUI StartButtonClick\nMainUI OpenDoor\nwait 3\nMainUI StartTestBottuon\n";
    /// <summary>
    /// The one-second wait after release gives the scene time to move to the result panel before a
    /// test reads it.
    /// </summary>
    const string Release = "MainUI ReleaseTestButton\nwait 1\n";

    /// <summary>
    /// Uses the 4.0 event names with the 4_0 suffix; the 3.0 headset test sends the names without
    /// it.
    /// </summary>
    static string Reading(int attention, int meditation)
    {
        return "ThinkGear Receive UpdateAttentionEvent4_0 " + attention + "\nThinkGear Receive UpdateMeditationEvent4_0 " + meditation + "\n";
    }

    /// <summary>One reading a second while the finger is held, from the given series.</summary>
    static string Held(int[] attention, int[] meditation)
    {
        // The script starts by pressing the button, so every reading below is sent while it is
        // held.
        var commands = new StringBuilder(ToTheButton);
        // The meditation array is indexed by the same i, so it must be at least as long as the
        // attention array. Twelve pairs give twelve readings over twelve held seconds.
        for (int i = 0; i < attention.Length; i++)
        {
            commands.Append(Reading(attention[i], meditation[i])).Append("wait 1\n");
        }
        // Release goes last, so the hold lasts one second per reading pair.
        return commands.Append(Release).ToString();
    }

    static MainUI Main()
    {
        // Reads the MainUI component, which holds the comment arrays and audio clips that
        // AssertBand compares against.
        return Scene.Get<MainUI>("MainUI");
    }

    static int Score()
    {
        // int.Parse throws if the finalScore label is not a whole number, so a missing score fails
        // the test there.
        return int.Parse(Scene.Get<UILabel>("finalScore").text);
    }

    /// <summary>The comment, face, background and clip all come from the score's band.</summary>
    static void AssertBand(int score)
    {
        // The bands run from the top. For example, 85 passes score > 80 and takes kiddinglabel5;
        // 60 fails that test, passes score >= 60 and takes kiddinglabel4; 41 falls to the third
        // arm and 20 to the last. The two top bands share one background, and the three lower
        // bands share another background and the xushengAudio clip.
        MainUI main = Main();
        var (comments, face, background, clip) =
            score > 80 ? (main.kiddinglabel5, "90-100fen", "60-100dfbj", main.kissAudio)
            : score >= 60 ? (main.kiddinglabel4, "70-80fen", "60-100dfbj", main.huanhuAudio)
            : score > 40 ? (main.kiddinglabel3, "50-60fen", "0-59dfbj", main.xushengAudio)
            : score > 20 ? (main.kiddinglabel2, "30-40fen", "0-59dfbj", main.xushengAudio)
            : (main.kiddinglabel1, "0-20fen", "0-59dfbj", main.xushengAudio);
        // The comment only has to be one entry of the band's array, because the scene may pick any
        // of them.
        Assert.Contains(Scene.Get<UILabel>("finalWord").text, comments);
        Assert.Equal(face, Scene.Get<UISprite>("finalFace").spriteName);
        Assert.Equal(background, Scene.Get<UITexture>("finalScoreBG").mainTexture.name);
        // Assert.Same checks that the AudioSource holds that exact clip object, not just one with
        // the same name.
        Assert.Same(clip, Scene.Get<UnityEngine.AudioSource>("ResultAudio").clip);
    }

    [Fact]
    public void StartScreen()
    {
        // The short wait lets the scene start before the panels are checked.
        Scene.Play("main", "wait 0.1\n");
        Assert.True(Scene.Active("startPanel"));
        foreach (string hidden in new[] { "gamePanel", "resultPanel", "loadingPanel", "heroPanel", "mianzePanel" })
        {
            Assert.False(Scene.Active(hidden), hidden);
        }
        foreach (string tip in new[] { "tippanel", "fingerTippanel", "randomScoreTip" })
        {
            Assert.True(Scene.Active(tip), tip);
        }
        Assert.Contains(Scene.Get<UILabel>("startAskLabel").text, Main().askLabel);
    }

    [Fact]
    public void FourPointZeroHeadset()
    {
        // The script shows the signal and battery, disconnects, shows the battery again, then
        // sends the three connect commands so the calls they print can be checked.
        string output = Scene.Play("main", "wait 0.1\n" + Connect4 + Reading(65, 40) + "wait 1.5\nshow signal2\nshow signal_battary\n"
            + "ThinkGear AccessoryConnect false\nwait 0.1\nshow signal_battary\nThinkGear ConnectRaw\nThinkGear ConnectStart\nThinkGear ConnectEnd\n");
        Assert.Contains("signal2 active sprite=s4", output);
        // The battery event value 15 becomes fill 0.15.
        Assert.Contains("signal_battary active\n  filled_battary active sprite= fill=0.15 alpha=1 color=RGBA(0.92941177, 0.08627451, 0.3137255, 1)", output);
        // After the disconnect, the battery indicator is hidden.
        Assert.Contains("signal_battary inactive", output);
        Assert.Contains("currentActivity.Blue3Connect()", output);
        Assert.Contains("currentActivity.ConnectStart()", output);
        Assert.Contains("currentActivity.ConnectEnd()", output);
        // Once disconnected, the attention getter reads 0 even though 65 was received earlier.
        Assert.Equal(0, Scene.Get<ThinkGearManager>("ThinkGear").GetAttention());
    }

    [Fact]
    public void FourPointZeroReadingsReachTheGetters()
    {
        Scene.Play("main", "wait 0.1\n" + Connect4 + Reading(65, 40) + "wait 3\n");
        Assert.Equal(65, Scene.Get<ThinkGearManager>("ThinkGear").GetAttention());
        Assert.Equal(40, Scene.Get<ThinkGearManager>("ThinkGear").GetMeditation());
        Assert.Equal(0, Scene.Get<ThinkGearManager>("ThinkGear").GetWave_quality());
    }

    [Fact]
    public void ThreePointZeroHeadsetHasNoBattery()
    {
        // Battery -1 marks a 3.0 headset, whose readings use the unsuffixed event names. The
        // getters still report them, but the battery indicator stays hidden.
        Scene.Play("main", "wait 0.1\nThinkGear AccessoryConnect true\nThinkGear Receive UpdateBatteryCapacityEvent4_0 -1\nwait 1\n"
            + "ThinkGear Receive UpdatePoorSignalEvent 0\nThinkGear Receive UpdateAttentionEvent 65\nThinkGear Receive UpdateMeditationEvent 40\nwait 3\n");
        Assert.Equal(65, Scene.Get<ThinkGearManager>("ThinkGear").GetAttention());
        Assert.Equal(40, Scene.Get<ThinkGearManager>("ThinkGear").GetMeditation());
        Assert.Equal(0, Scene.Get<ThinkGearManager>("ThinkGear").GetWave_quality());
        Assert.Equal(-1, Scene.Get<ThinkGearManager>("ThinkGear").GetBatteryCapacity4_0());
        Assert.False(Scene.Active("signal_battary"));
    }

    [Fact]
    public void SignalSpriteStepsWithPoorSignal()
    {
        var commands = new StringBuilder("wait 0.1\nThinkGear AccessoryConnect true\nwait 1\n");
        // Poor signal values from 200 down to 0 should step the signal sprite from s1 up to s4,
        // one sprite per value.
        foreach (int signal in new[] { 200, 150, 50, 0 })
        {
            commands.Append("ThinkGear Receive UpdatePoorSignalEvent4_0 " + signal + "\nwait 0.1\nshow signal2\n");
        }
        string[] sprites = Scene.Play("main", commands.ToString()).Split('\n').Where(l => l.StartsWith("signal2")).ToArray();
        // In a line such as "signal2 active sprite=s3", field 2 is "sprite=s3", and Substring(7)
        // drops "sprite=".
        Assert.Equal(new[] { "s1", "s2", "s3", "s4" }, sprites.Select(l => l.Split(' ')[2].Substring(7)));
    }

    [Fact]
    public void TestToResult()
    {
        // The line count is taken before the play so the test can check that exactly one line is
        // appended; a missing file counts as zero lines.
        string data = Path.Combine(Directory.GetCurrentDirectory(), "testData.txt");
        int lines = File.Exists(data) ? File.ReadAllLines(data).Length : 0;
        // Attention 65 and meditation 40 stay constant while the button is held for 4 plus 8
        // seconds, that is 12 seconds.
        string output = Scene.Play("main", "wait 0.1\n" + Connect4 + Reading(65, 40) + ToTheButton
            + "wait 4\nshow heroPanel\nshow Redbackground\nwait 8\n" + Release);
        Assert.Contains("FaceAnimation active clip=Nomal", output);
        Assert.Contains("heartbeat active speed=1.2", output);
        Assert.Contains("Redbackground inactive", output);
        // The amplitude is read from EEG1 after the play ends.
        Assert.Equal(0.7f, Scene.Get<LineWave>("EEG1").amp, 3);
        Assert.True(Scene.Active("resultPanel"));
        Assert.False(Scene.Active("loadingPanel"));
        // No spread in either reading: each part scores 40 and its own random 0-9.
        int score = Score();
        Assert.InRange(score, 80, 98);
        AssertBand(score);
        string[] written = File.ReadAllLines(data);
        Assert.Equal(lines + 1, written.Length);
        // Twelve held seconds at attention 65 give 12 samples, a sum of 12 × 65 = 780 and an
        // average of 65.
        Assert.Contains("样本数：12,总和：780,平均值：65", written.Last());
    }

    [Fact]
    public void FaceHeartbeatAndRedBackgroundFollowAttention()
    {
        // Meditation stays at 20 while attention goes 85, 30, 10. Each step should switch the face
        // clip, heartbeat speed and the child object shown, and only attention 30 turns the red
        // background on.
        string output = Scene.Play("main", "wait 0.1\n" + Connect4 + Reading(85, 20) + ToTheButton + "wait 1\nshow heroPanel\nshow Redbackground\n"
            + Reading(30, 20) + "wait 3\nshow heroPanel\nshow Redbackground\n" + Reading(10, 20) + "wait 3\nshow heroPanel\n");
        Assert.Contains("FaceAnimation active clip=Deyi\n  heartbeat active speed=1\n  yyObj active\n  hanObj inactive\n  jzObj inactive\nRedbackground inactive", output);
        Assert.Contains("FaceAnimation active clip=Jiaozao\n  heartbeat active speed=1.6\n  yyObj inactive\n  hanObj active\n  jzObj inactive\nRedbackground active", output);
        Assert.Contains("FaceAnimation active clip=Kongju\n  heartbeat active speed=2\n  yyObj inactive\n  hanObj inactive\n  jzObj active", output);
        // Checks the red background's fade duration, read after the play.
        Assert.Equal(0.2f, Scene.Get<TweenAlpha>("Redbackground").duration, 3);
    }

    [Theory]
    [InlineData(0, 100, 0, 100, 0)]
    [InlineData(40, 60, 50, 50, 70)]
    [InlineData(50, 50, 20, 80, 40)]
    public void ScoreBandsFromTheSpread(int attLow, int attHigh, int medLow, int medHigh, int floor)
    {
        // Alternates low and high over twelve readings. For example, the row 40, 60, 50, 50, 70
        // spreads attention but not meditation, and expects a floor of 70.
        int[] att = Enumerable.Range(0, 12).Select(i => i % 2 == 0 ? attLow : attHigh).ToArray();
        int[] med = Enumerable.Range(0, 12).Select(i => i % 2 == 0 ? medLow : medHigh).ToArray();
        Scene.Play("main", "wait 0.1\n" + Connect4 + Held(att, med));
        int score = Score();
        // Allows 0 to 18 above the floor, room for two random parts of 0 to 9 each.
        Assert.InRange(score - floor, 0, 18);
        AssertBand(score);
    }

    [Fact]
    public void AllReadingsZeroScoreZero()
    {
        // Only zeros are received. The assertion expects exactly "0", so no random addition shows
        // in this case.
        Scene.Play("main", "wait 0.1\n" + Connect4 + Reading(0, 0) + ToTheButton + "wait 12\n" + Release);
        Assert.Equal("0", Scene.Get<UILabel>("finalScore").text);
    }

    [Fact]
    public void TooShortThenANewTest()
    {
        // Releasing after 5 seconds brings up the failure tip. OK closes it, and the later show
        // prints "(no such object)". The button is then pressed again and held for a full 12
        // seconds.
        string output = Scene.Play("main", "wait 0.1\n" + Connect4 + Reading(65, 40) + ToTheButton + "wait 5\nMainUI ReleaseTestButton\nwait 0.1\nshow Tip(Clone)\n"
            + "Tip(Clone) OnBtOk\nwait 0.1\nshow Tip(Clone)\nMainUI StartTestBottuon\nwait 12\n" + Release);
        Assert.Contains("Tip(Clone) active\n  title active text=\"测试失败\"", output);
        // The failure tip hides its cancel button, so OK is its only choice.
        Assert.Contains("btCancel inactive", output);
        Assert.Contains("(no such object)", output);
        Assert.True(Scene.Active("resultPanel"));
        Assert.InRange(Score(), 80, 98);
    }

    [Fact]
    public void NoHeadsetScoresRandomSamples()
    {
        // No headset is connected, so the scene scores random samples and flags the random tip.
        Scene.Play("main", "wait 0.1\n" + ToTheButton + "wait 12\n" + Release);
        Assert.True(Scene.Active("resultPanel"));
        Assert.True(Main().isShowRandomtip);
        Assert.True(Scene.Active("randomScoreTip"));
        AssertBand(Score());
    }

    [Fact]
    public void AgainOrQuit()
    {
        // The first PlayAgain is answered OK and returns to the game panels. The second is
        // cancelled, which prints quit and closes the tip.
        string output = Scene.Play("main", "wait 0.1\n" + ToTheButton + "wait 12\n" + Release + "MainUI PlayAgain\nshow Tip(Clone)\nTip(Clone) OnBtOk\nwait 0.1\n"
            + "show resultPanel\nMainUI PlayAgain\nTip(Clone) OnBtCancel\nwait 0.1\nshow Tip(Clone)\n");
        Assert.Contains("content active text=\"重新测试一遍？\"", output);
        Assert.Contains("resultPanel inactive", output);
        Assert.True(Scene.Active("gamePanel"));
        Assert.True(Scene.Active("heroPanel"));
        // The output ends with quit, followed by the show that no longer finds the tip.
        Assert.EndsWith("quit\n(no such object)\n", output);
    }

    [Fact]
    public void EscapeAsksToQuit()
    {
        // Escape followed by cancel closes the tip. Escape followed by OK prints quit, and after
        // that OpenMianzePanel does not leave mianzePanel active.
        string output = Scene.Play("main", "wait 0.1\nkey Escape\nshow Tip(Clone)\nTip(Clone) OnBtCancel\nwait 0.1\nshow Tip(Clone)\n"
            + "key Escape\nTip(Clone) OnBtOk\nMainUI OpenMianzePanel\n");
        Assert.Contains("content active text=\" 退出游戏？\"", output);
        Assert.Contains("(no such object)", output);
        Assert.EndsWith("quit\n", output);
        Assert.False(Scene.Active("mianzePanel"));
    }

    [Fact]
    public void Panels()
    {
        // Each show prints its object's state right after the command before it, so the expected
        // text below follows this order line by line.
        string output = Scene.Play("main", "wait 0.1\nMainUI OpenTipPanel\nshow buyPanel\nshow fingerTippanel\nMainUI CloseBuyPanel\nshow buyPanel\n"
            + "MainUI OpenMianzePanel\nshow mianzePanel\nMainUI ClosenMianzePanel\nshow mianzePanel\nMainUI OnShareClick\n");
        Assert.Contains("buyPanel active\nfingerTippanel inactive\nbuyPanel inactive\nmianzePanel active\nmianzePanel inactive\n", output);
        Assert.True(Scene.Active("sharePanel"));
    }

    [Fact]
    public void Links()
    {
        string output = Scene.Play("main", "wait 0.1\nMainUI Elrorix\nMainUI JD\n");
        // Each link command prints one OpenURL line, in the order the commands were sent.
        Assert.Contains("OpenURL https://api.vendor.example/api/v2/polygraph/bugShow\nOpenURL http://item.jd.com/1", output);
    }

    [Fact]
    public void ShareTheScreen()
    {
        // The screenshot fills the share panel. Both share buttons then send it, and cancel closes
        // the panel.
        string output = Scene.Play("main", "wait 0.1\nWeChatShare OnScreenShot\nwait 0.1\nshow panelShare\nshow erweima\nshow comeformLabel\nshow btShare\n"
            + "WeChatShare OnBtFriend\nWeChatShare OnBtTimeline\nWeChatShare OnBtCancel\n");
        // The captured texture is 1024x768 and the share button hides while the panel is open.
        Assert.Contains("panelShare active\n  uitexture active texture= 1024x768 alpha=1\nerweima active\ncomeformLabel active\nbtShare inactive\n", output);
        // The pattern needs a byte count that starts with a nonzero digit, so an empty PNG fails.
        Assert.Matches("ShareToWXSession PNG of [1-9][0-9]* bytes", output);
        Assert.Matches("ShareToWXTimeline PNG of [1-9][0-9]* bytes", output);
        Assert.False(Scene.Active("panelShare"));
        Assert.False(Scene.Active("erweima"));
        Assert.True(Scene.Active("btShare"));
        // Cancel also clears the shared texture.
        Assert.Null(Scene.Get<UITexture>("uitexture").mainTexture);
    }

    [Fact]
    public void CommentButtonsCycle()
    {
        // Each "gui N" line presses the comment button for band N. Three presses of band 1 should
        // show entries 1, 2 and 0 in turn; band 3 then shows its entry 1.
        string output = Scene.Play("main", "wait 0.1\ngui 1\nshow wenan\ngui 1\nshow wenan\ngui 1\nshow wenan\ngui 3\nshow wenan\n");
        MainUI main = Main();
        // Field 1 of a split on double quotes is the label's quoted text.
        string[] shown = output.Split('\n').Where(l => l.StartsWith("wenan")).ToArray();
        Assert.Equal(new[] { main.kiddinglabel1[1], main.kiddinglabel1[2], main.kiddinglabel1[0], main.kiddinglabel3[1] },
            shown.Select(l => l.Split('"')[1]));
    }

    [Fact]
    public void DemoButtonsHold()
    {
        // Sets the demo flag before the scene runs; the button labelled 80 should then hold both
        // readings at 80 with signal quality 0.
        Scene.Play("main", "set ThinkGear ThinkGearManager.isDemo true\nwait 1.5\ngui 80\nwait 5\n");
        Assert.True(Scene.Get<ThinkGearManager>("ThinkGear").IsHeadsetConnected());
        Assert.Equal(0, Scene.Get<ThinkGearManager>("ThinkGear").GetWave_quality());
        Assert.Equal(80, Scene.Get<ThinkGearManager>("ThinkGear").GetAttention());
        Assert.Equal(80, Scene.Get<ThinkGearManager>("ThinkGear").GetMeditation());
    }

    [Fact]
    public void FourPointZeroDemoButtonsHold()
    {
        // "4.0   10" is the label of the 4.0 demo button as the command gives it, spaces included;
        // it holds both readings at 10 with a full-signal sprite.
        string output = Scene.Play("main", "set ThinkGear ThinkGearManager.isDemo4_0 true\nwait 1.5\ngui 4.0   10\nwait 2\nshow signal2\n");
        Assert.Contains("signal2 active sprite=s4", output);
        Assert.True(Scene.Get<ThinkGearManager>("ThinkGear").IsHeadsetConnected());
        Assert.Equal(10, Scene.Get<ThinkGearManager>("ThinkGear").GetAttention());
        Assert.Equal(10, Scene.Get<ThinkGearManager>("ThinkGear").GetMeditation());
    }
}
