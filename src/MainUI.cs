/*
 * Runs a timed press-and-hold test. The player opens the doors and holds the scan button while two
 * coroutines run: Test samples attention and meditation, and AnimationPlay drives the face,
 * heartbeat and wave lines. Values come from ThinkGearManager when the headset is connected and
 * are random otherwise. ReleaseTestButton sets testBroken and stops both coroutines by name. With
 * at least scoreCount samples, TestResult scores how widely each list spreads, appends a line to
 * testData.txt, shows the result panel and clears the lists. With fewer samples, the lists are
 * cleared and a failure tip is shown if no tip is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public class MainUI : MonoBehaviour {

    /// <summary>
    /// Found in Start with FindObjectOfType. It supplies the attention readings used for samples
    /// and face bands, while connection state and the meditation behind wave amplitude are read
    /// from ThinkGearManager.instance.
    /// </summary>
    public ThinkGearManager TGAManager;
    public LineWave EEG1, EEG2, EEG3;
    public Animation FaceAnimation;

    public GameObject startPanel, gamePanel, resultPanel, loadingPanel;
    public UILabel finalScore;
    public UILabel finalWord;
    public UISprite finalFace;
    public UITexture finalScoreBG;


    public GameObject leftDoor, rightDoor;
    public GameObject yyObj, hanObj, jzObj;
    public GameObject btOpenDoor, btScan;
    public GameObject shouzhiTip, shouzhiTip_door;

    public GameObject tx;

    public UISprite zhiwen;
    public UILabel signlabel;
    public Animator heartbeat;

    public GameObject sharePanel;
    public GameObject heroPanel;
    public GameObject mianzePanel;
    public string[] kiddinglabel1;
    public string[] kiddinglabel2;
    public string[] kiddinglabel3;
    public string[] kiddinglabel4;
    public string[] kiddinglabel5;
    public string[] askLabel;
    /// <summary>
    /// Minimum sample count for a valid test and the divisor of the ten-second sampling window. At
    /// 10, one sample is taken per second; at 20, one every 0.5 s, and 20 samples are needed.
    /// </summary>
    public float scoreCount = 10f;
    int zhayanNum;
    public GameObject Redbackground;
    public TweenAlpha RedBgplay;
    public GameObject buyPanel;
    public GameObject tippanel;
    public GameObject fingerTippanel;
    public GameObject timeTipLabel;

    public GameObject timeoutTipLabel;

    public GameObject startAskLabel;

    /// <summary>
    /// attList and medList grow together, one entry each per Testing call, so they always have the
    /// same count when scored.
    /// </summary>
    public List<int> attList = new List<int>(); //记录
    public List<int> medList = new List<int>(); //记录
    /// <summary>
    /// Stop flag for both sampling loops. ReleaseTestButton sets it and only ClearScoreList clears
    /// it.
    /// </summary>
    bool testBroken = false;
    /// <summary>
    /// tip and tip_quit hold the open dialogs. Each Instantiate is guarded by a null check, so at
    /// most one of each is open.
    /// </summary>
    GameObject tip;
    GameObject tip_quit;

    public GameObject randomScoreTip;
    /// <summary>
    /// Set when a run happens without a headset or the attention mean comes out as 0. TestResult
    /// applies it to randomScoreTip, and WeChatShare reads it when restoring its screen.
    /// </summary>
    public bool isShowRandomtip = false;

    int eye_blinkNum;
    public AudioSource ResultAudio;
    public AudioClip kissAudio;
    public AudioClip xushengAudio;
    public AudioClip huanhuAudio;
    public AudioClip ptAudio;
    public AudioClip kongjuAudio;
    public AudioSource xintiaoAudio;

    private void Start()
    {
        TGAManager = FindObjectOfType<ThinkGearManager>();
        // With no ThinkGearManager in the scene, Start returns here. Every panel keeps its scene
        // state and no connection polling starts.
        if (TGAManager == null)
        {
            Debug.Log("场景中没有ＴＧＡ");
            return;
        }
        heroPanel.SetActive(false);
        startPanel.SetActive(true);
        gamePanel.SetActive(false);
        resultPanel.SetActive(false);
        loadingPanel.SetActive(false);
        mianzePanel.SetActive(false);
        btOpenDoor.SetActive(false);
        tx.SetActive(false);
        randomScoreTip.SetActive(false);
        btScan.GetComponent<UISprite>().spriteName = "zhiwen_an";
        btScan.GetComponent<BoxCollider>().enabled = false;
        shouzhiTip.SetActive(false);
        Redbackground.SetActive(false);
        // Integer Random.Range excludes the upper bound, so this picks index 0 to 9 and askLabel
        // needs at least ten entries.
        startAskLabel.GetComponent<UILabel>().text = askLabel[Random.Range(0, 10)];
        buyPanel.SetActive(false);
        EEG1.gameObject.SetActive(false);
        EEG2.gameObject.SetActive(false);
        EEG3.gameObject.SetActive(false);
        timeTipLabel.SetActive(false);
        timeoutTipLabel.SetActive(false);
        startAskLabel.SetActive(false);
        print("111111111111111111111111111111111111");
        UnityThinkGear.SetRemoveMind("0");
        // With no headset, the tip panels and the random-score notice are shown, because Testing
        // and AnimationPlay will then use random values.
        if (!ThinkGearManager.instance.bAndroidHeadsetConnected)
        {
            tippanel.SetActive(true);
            fingerTippanel.SetActive(true);
            randomScoreTip.SetActive(true);

        }
        else
        {
            tippanel.SetActive(false);
            randomScoreTip.SetActive(false);
        }
        StartCoroutine(isConnected());
    }
    /// <summary>
    /// Polls every two seconds until the headset reports connected. It then hides the random-score
    /// notice, destroys tippanel and ends, so nothing later can use tippanel.
    /// </summary>
    private IEnumerator isConnected()
    {
        while (true)
        {
            if (!ThinkGearManager.instance.bAndroidHeadsetConnected)
            {
                tippanel.SetActive(true);
                randomScoreTip.SetActive(true);
            }
            else
            {
                randomScoreTip.SetActive(false);
                Destroy(tippanel);
                break;
            }
            yield return new WaitForSeconds(2f);
        }
    }

    // Update is called once per frame
    void Update() {

        //监测Ａｎｄｒｏｉｄ返回键，退出游戏
        if (Input.GetKey(KeyCode.Escape))
        {
            // GetKey is true on every frame the key is held, so this check keeps the repeated
            // frames from opening more dialogs.
            if (tip_quit == null)
            {
                tip_quit = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                // The confirm and cancel handlers are passed as the strings QuitGame and Cancel
                // with this gameObject as target, so those strings must keep matching the method
                // names.
                tip_quit.GetComponent<TipManager>().Init(" 退出游戏？", 0, "确定", "退出", gameObject, gameObject, "QuitGame", "Cancel", true);
            }
        }

    }
    void QuitGame()
    {
        Debug.Log("quit");
        Application.Quit();
    }
    void Cancel()
    {
        if (tip_quit != null)
        {
            Destroy(tip_quit);
        }

    }




    /// <summary>
    /// 点击开始按钮
    /// </summary>
    public void StartButtonClick()
    {
        startPanel.SetActive(false);
        gamePanel.SetActive(true);
        btOpenDoor.SetActive(true);
        shouzhiTip_door.SetActive(true);

        if (ThinkGearManager.instance.bAndroidHeadsetConnected)
        {
            buyPanel.SetActive(false);
        }
        else
        {
            buyPanel.SetActive(false);
        }

    }
    public void CloseBuyPanel()
    {
        buyPanel.SetActive(false);
    }
    public void OpenTipPanel()
    {
        buyPanel.SetActive(true);
        fingerTippanel.SetActive(false);
    }
    public void OpenMianzePanel()
    {
        mianzePanel.SetActive(true);
    }
    public void ClosenMianzePanel()
    {
        mianzePanel.SetActive(false);
    }

    /// <summary>
    /// 点击开门按钮
    /// </summary>
    public void OpenDoor()
    {
        heroPanel.SetActive(true);

        // Resetting before enabling makes each open replay the door slide from its start,
        // including after Again.
        leftDoor.GetComponent<TweenPosition>().ResetToBeginning();
        rightDoor.GetComponent<TweenPosition>().ResetToBeginning();
        leftDoor.GetComponent<TweenPosition>().enabled = true;
        rightDoor.GetComponent<TweenPosition>().enabled = true;
        shouzhiTip_door.SetActive(false);
        leftDoor.GetComponent<AudioSource>().Play();

        btOpenDoor.SetActive(false);
        // The scan button only becomes pressable after the two-second wait in OpenDoorFinished.
        StartCoroutine(OpenDoorFinished());
    }

    IEnumerator OpenDoorFinished()
    {
        yield return new WaitForSeconds(2f);
        btScan.SetActive(true);
        btScan.GetComponent<BoxCollider>().enabled = true;//激活测量

        timeTipLabel.SetActive(true);
        shouzhiTip.SetActive(true);
        // Checking isPlaying stops the heartbeat loop from restarting if it is already playing.
        if (!xintiaoAudio.isPlaying)
        {
            xintiaoAudio.Play();
        }
    }


    /// <summary>
    /// 点击开始测试按钮
    /// </summary>
    public void StartTestBottuon()
    {
        btScan.GetComponent<UISprite>().spriteName = "zhiwen_liang";
        shouzhiTip.SetActive(false);
        tx.SetActive(true);
        timeTipLabel.SetActive(false);
        print("按下开始测试。");
        // Both coroutines are started by string so that ReleaseTestButton can stop them with
        // StopCoroutine and the same strings. Unity's string StopCoroutine does not stop
        // coroutines started from an IEnumerator.
        StartCoroutine("Test");
        StartCoroutine("AnimationPlay");
    }
    /// <summary>
    /// 手指离开按钮，终止测试
    /// </summary>
    public void ReleaseTestButton()
    {


        testBroken = true;
        StopCoroutine("Test");
        StopCoroutine("AnimationPlay");

        EEG1.gameObject.SetActive(false);
        EEG2.gameObject.SetActive(false);
        EEG3.gameObject.SetActive(false);
        timeTipLabel.SetActive(true);
        startAskLabel.SetActive(false);
        xintiaoAudio.pitch = 1f;
        Redbackground.SetActive(false);
        timeoutTipLabel.SetActive(false);
        LittleObj(false, false, false);//关闭所有copy obj
        FaceAnimation.CrossFade("Nomal", 0.2f);
        heartbeat.speed = 1f;
        zhiwen.spriteName = "zhiwen_an";
        btScan.GetComponent<UISprite>().spriteName = "zhiwen_an";
        tx.SetActive(false);


        //开始统计测试结果


        if (attList.Count >= scoreCount)
        {
            Debug.Log("测试结束。");
            // TestResult reads both lists before it clears them, so they must stay filled at this
            // point.
            StartCoroutine(TestResult());
            xintiaoAudio.Stop();
            Redbackground.SetActive(false);
            print("ceshi _ing");
        }
        else
        {
            Debug.Log(attList.Count);
            // The lists, and with them testBroken, are reset only when no tip is already open.
            if (tip == null)
            {
                ClearScoreList();
                tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
                tip.GetComponent<TipManager>().Init("测试失败", "至少按压10秒并保持设备已连接", string.Empty, false);
            }



        }
    }
    /// <summary>
    /// 开启分享
    /// </summary>
    public void OnShareClick()
    {
        sharePanel.SetActive(true);
    }

    /// <summary>
    /// 重新开始按钮
    /// </summary>
    public void PlayAgain()
    {

        if (tip == null)
        {
            tip = Instantiate(Resources.Load("Prefabs/Tip")) as GameObject;
            // Again and Quit are handed to the tip as strings, the same way as the quit dialog in
            // Update.
            tip.GetComponent<TipManager>().Init("重新测试一遍？", 0, "确定", "退出", gameObject, gameObject, "Again", "Quit", true);
        }

    }
    /// <summary>
    /// Returns to the game panel without reopening the doors. btScan stays as ReleaseTestButton
    /// left it, and TestResult has already cleared the lists.
    /// </summary>
    void Again()
    {
        Destroy(tip);
        gamePanel.SetActive(true);
        heroPanel.SetActive(true);
        resultPanel.SetActive(false);
        if (!xintiaoAudio.isPlaying)
        {
            xintiaoAudio.Play();
        }
    }
    void Quit()
    {
        // Only closes the tip; the application keeps running.
        Destroy(tip);
        Debug.Log("quit");
    }

    //##################功能方法##########################

    /// <summary>
    /// 测试协程
    /// </summary>
    /// <returns></returns>
    IEnumerator Test()
    {
        // Reset so that only the current run decides whether the no-headset notice appears.
        isShowRandomtip = false;
        yield return new WaitForSeconds(0.5f);

        startAskLabel.SetActive(true);
        // Interval that spreads scoreCount samples over ten seconds: 10 / 10 gives one second.
        float addScoreTime = 10f / scoreCount;

        while (!testBroken)
        {
            // A run with no headset is marked here, so the result screen shows the random-score
            // notice.
            if (!isShowRandomtip && !ThinkGearManager.instance.bAndroidHeadsetConnected)//激活
            {
                isShowRandomtip = true;
            }

            EEG1.gameObject.SetActive(true);
            EEG2.gameObject.SetActive(true);
            EEG3.gameObject.SetActive(true);
            // A sample is taken before each wait. The first comes 0.5 s after the press and, at
            // the default rate, the tenth at about 9.5 s.
            Testing();

            yield return new WaitForSeconds(addScoreTime);
            if (attList.Count > 6)//每次测量完成，要变成空白
            {
                startAskLabel.SetActive(false);
            }

            // From 25 samples, about 25 seconds at the default rate, a timeout hint appears, but
            // sampling continues until release.
            if (attList.Count >= 25)
            {
                timeoutTipLabel.SetActive(true);
            }

        }

    }

    /// <summary>
    /// With no headset, both lists receive random integers from 0 to 99, because the upper bound of
    /// 100 is excluded.
    /// </summary>
    void Testing()
    {
        if (ThinkGearManager.instance.bAndroidHeadsetConnected)
        {

            attList.Add(TGAManager.GetAttention());
            medList.Add(TGAManager.GetMeditation());
            Debug.Log("TGAManager.GetAttention():  " + TGAManager.GetAttention());
        }
        else
        {

            attList.Add(Random.Range(0, 100));
            medList.Add(Random.Range(0, 100));
        }
    }



    /// <summary>
    /// Every three seconds it sets the wave amplitude and picks one of five face, heartbeat and
    /// red-background bands. It reads live values itself, so what it shows can differ from the
    /// stored samples.
    /// </summary>
    IEnumerator AnimationPlay()
    {
        while (!testBroken)
        {
            if (ThinkGearManager.instance.bAndroidHeadsetConnected)
            {
                // Amplitude falls as meditation rises: 1.1 - 50 * 0.01 = 0.6. Meditation from 0 to
                // 100 maps to amplitudes from 1.1 down to 0.1.
                EEG1.amp = 1.1f - ThinkGearManager.instance.GetMeditation() * 0.01f;
                EEG2.amp = 1.1f - ThinkGearManager.instance.GetMeditation() * 0.01f;
                EEG3.amp = 1.1f - ThinkGearManager.instance.GetMeditation() * 0.01f;

                // The face and models change only while the face object is active; the amplitude
                // is set either way.
                if (FaceAnimation.gameObject.activeSelf)
                {
                    // Bands are 20 points wide: 80+ Deyi with yyObj, 60-79 Nomal, 40-59 Xinxu with
                    // the red background, 20-39 Jiaozao with hanObj, 0-19 Kongju with jzObj. Lower
                    // bands raise heartbeat speed and pitch and shorten RedBgplay. For example, 15
                    // gives speed 2 and a 0.2 s tween. A negative value matches no branch.
                    if (TGAManager.GetAttention() >= 80)
                    {
                        LittleObj(false, true, false);
                        FaceAnimation.CrossFade("Deyi", 0.2f);
                        heartbeat.speed = 1f;
                        xintiaoAudio.pitch = 1f;
                        Redbackground.SetActive(false);
                    }
                    else if (TGAManager.GetAttention() < 80 && TGAManager.GetAttention() >= 60)
                    {
                        LittleObj(false, false, false);
                        FaceAnimation.CrossFade("Nomal", 0.2f);
                        heartbeat.speed = 1.2f;
                        xintiaoAudio.pitch = 1.2f;
                        Redbackground.SetActive(false);
                    }
                    else if (TGAManager.GetAttention() < 60 && TGAManager.GetAttention() >= 40)
                    {
                        LittleObj(false, false, false);
                        FaceAnimation.CrossFade("Xinxu", 0.2f);
                        heartbeat.speed = 1.4f;
                        xintiaoAudio.pitch = 1.4f;
                        Redbackground.SetActive(true);
                        RedBgplay.duration = 0.7f;
                    }
                    else if (TGAManager.GetAttention() < 40 && TGAManager.GetAttention() >= 20)
                    {
                        LittleObj(false, false, true);
                        FaceAnimation.CrossFade("Jiaozao", 0.2f);
                        heartbeat.speed = 1.6f;
                        xintiaoAudio.pitch = 1.5f;
                        Redbackground.SetActive(true);
                        RedBgplay.duration = 0.4f;
                    }
                    else if (TGAManager.GetAttention() < 20 && TGAManager.GetAttention() >= 0)
                    {
                        LittleObj(true, false, false);
                        FaceAnimation.CrossFade("Kongju", 0.2f);
                        heartbeat.speed = 2f;
                        xintiaoAudio.pitch = 2f;
                        Redbackground.SetActive(true);
                        RedBgplay.duration = 0.2f;
                    }
                }
            }
            else
            {
                // With no headset, one random value a in 0..1 drives both the amplitude (1.1 - a)
                // and the band, using the attention thresholds divided by 100. For example, a =
                // 0.35 gives amplitude 0.75 and Jiaozao.
                float a = Random.Range(0f, 1f);
                EEG1.amp = 1.1f - a;
                EEG2.amp = 1.1f - a;
                EEG3.amp = 1.1f - a;
                if (FaceAnimation.gameObject.activeSelf)
                {
                    if (a >= 0.8f)
                    {
                        LittleObj(false, true, false);
                        FaceAnimation.CrossFade("Deyi", 0.2f);
                        heartbeat.speed = 1f;
                        xintiaoAudio.pitch = 1f;
                        Redbackground.SetActive(false);
                    }
                    else if (a < 0.8f && a >= 0.6f)
                    {
                        LittleObj(false, false, false);
                        FaceAnimation.CrossFade("Nomal", 0.2f);
                        heartbeat.speed = 1.2f;
                        xintiaoAudio.pitch = 1.2f;
                        Redbackground.SetActive(false);
                    }
                    else if (a < 0.6f && a >= 0.4f)
                    {
                        LittleObj(false, false, false);
                        FaceAnimation.CrossFade("Xinxu", 0.2f);
                        heartbeat.speed = 1.4f;
                        xintiaoAudio.pitch = 1.4f;
                        Redbackground.SetActive(true);
                        RedBgplay.duration = 0.7f;
                    }
                    else if (a < 0.4f && a >= 0.2f)
                    {
                        LittleObj(false, false, true);
                        FaceAnimation.CrossFade("Jiaozao", 0.2f);
                        heartbeat.speed = 1.6f;
                        xintiaoAudio.pitch = 1.5f;
                        Redbackground.SetActive(true);
                        RedBgplay.duration = 0.4f;
                    }
                    else if (a < 0.2f && a >= 0f)
                    {
                        LittleObj(true, false, false);
                        FaceAnimation.CrossFade("Kongju", 0.2f);
                        heartbeat.speed = 2f;
                        xintiaoAudio.pitch = 2f;
                        Redbackground.SetActive(true);
                        RedBgplay.duration = 0.2f;
                    }
                }
            }

            yield return new WaitForSeconds(3f);
        }
    }




    /// <summary>
    /// 控制小模型显示 控据 悠然 惊张
    /// </summary>
    /// <param name="jz"></param>
    /// <param name="yy"></param>
    /// <param name="han"></param>
    void LittleObj(bool jz, bool yy, bool han)
    {
        jzObj.SetActive(jz);
        yyObj.SetActive(yy);
        hanObj.SetActive(han);
    }

    /// <summary>
    /// Cycles the label through one, two and three dots every half second. It keeps cycling until
    /// TestResult stops it by name.
    /// </summary>
    IEnumerator ShowDot()
    {
        for (int i = 0; i < 9; )
        {

            signlabel.text = ".";
            yield return new WaitForSeconds(0.5f);
            signlabel.text = "..";
            yield return new WaitForSeconds(0.5f);
            signlabel.text = "...";
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 测量结果
    /// </summary>
    /// <returns></returns>
    IEnumerator TestResult()
    {
        Debug.Log("测试结果统计中....");
        heroPanel.SetActive(false);
        gamePanel.SetActive(false);
        loadingPanel.SetActive(true);
        StartCoroutine("ShowDot");
        // Waiting one frame lets the loading panel appear before the statistics and the file write
        // run.
        yield return 0;

        Debug.Log("ceshi  over");
        Debug.Log(attList.Count);
        // ReleaseTestButton starts this only with at least scoreCount samples, so neither list is
        // empty and the divisions below are never by zero.
        int sumScore = 0;
        float MN = 0;
        float sumAgvPow2 = 0;
        float SD = 0;
        //专注度
        foreach (int i in attList)
        {
            Debug.Log(i);
            sumScore += i;
        }

        // MN is the mean and SD the population standard deviation, dividing by Count rather than
        // Count - 1. Samples 40, 50 and 60 give MN 50, variance 200/3 ≈ 66.7 and SD ≈ 8.2.
        MN = (float)sumScore / attList.Count;
        foreach (int i in attList)
        {
            sumAgvPow2 += (MN - i) * (MN - i);
        }

        sumAgvPow2 = sumAgvPow2 / attList.Count;
        SD = Mathf.Sqrt(sumAgvPow2);

        //冥想度
        int sumScore_med = 0;
        float MN_med = 0;
        float sumAgvPow2_med = 0;
        float SD_med = 0;
        foreach (int i in medList)
        {
            sumScore_med += i;
        }

        // Meditation uses the same mean and population deviation as attention, over medList.
        MN_med = (float)sumScore_med / medList.Count;
        foreach (int i in medList)
        {
            sumAgvPow2_med += (MN_med - i) * (MN_med - i);
        }

        sumAgvPow2_med = sumAgvPow2_med / medList.Count;
        SD_med = Mathf.Sqrt(sumAgvPow2_med);


        Debug.Log(System.DateTime.Now.ToString("f") + ",样本数：" + attList.Count + ",总和：" + sumScore + ",平均值：" + MN + "方差：" + sumAgvPow2 + ",标准差" + SD + ",眨眼" + zhayanNum);
        // Appends one UTF-8 line of attention statistics per finished test to testData.txt. The
        // file sits under dataPath in the editor and under persistentDataPath in a build.
        string file = Application.isEditor ? Application.dataPath + "/testData.txt" : Application.persistentDataPath + "/testData.txt";
        StreamWriter sw = new StreamWriter(file, true, Encoding.UTF8);
        sw.WriteLine(System.DateTime.Now.ToString("f") + ",样本数：" + attList.Count + ",总和：" + sumScore + ",平均值：" + MN + "方差：" + sumAgvPow2 + ",标准差" + SD + ",眨眼" + zhayanNum);
        sw.Close();

        int score_final = 0;
        int random = Random.Range(0, 10);
        int sub;

        // Lower spread scores higher. SD below 10 gives 40-49, 10 to under 15 gives 30-39, 15 to
        // under 20 gives 20-29, and 20 to 26 inclusive gives 10-19. Anything else, including above
        // 26, gives 0-9.
        if (SD < 10)
        {
            sub = 40 + random;
        }
        else if (SD >= 10 && SD < 15)
        {
            sub = 30 + random;
        }
        else if (SD >= 15 && SD < 20)
        {
            sub = 20 + random;
        }
        else if (SD >= 20 && SD <= 26)
        {
            sub = 10 + random;
        }
        else
        {
            sub = random;
        }



        //SD_meditation 5个等级

        int random_med = Random.Range(0, 10);
        int sub_med = 0;
        if (SD_med < 10)
        {
            sub_med = 40 + random_med; ;
        }
        else if (SD_med >= 10 && SD_med < 15)
        {
            sub_med = 30 + random_med;
        }
        else if (SD_med >= 15 && SD_med < 20)
        {
            sub_med = 20 + random_med;
        }
        else if (SD_med >= 20 && SD_med <= 26)
        {
            sub_med = 10 + random_med;
        }
        else
        {
            sub_med = random_med;
        }

        //结果最终分数
        score_final = sub + sub_med;




        // Every band passes attention's mean, and that value only decides whether the score shows
        // as 0.
        if (score_final > 80 && score_final <= 100)
        {
            showresult(kiddinglabel5[Random.Range(0, kiddinglabel5.Length)], score_final, "90-100fen", "60-100dfbj", MN);
        }
        else if (score_final >= 60 && score_final <= 80)
        {
            showresult(kiddinglabel4[Random.Range(0, kiddinglabel4.Length)], score_final, "70-80fen", "60-100dfbj", MN);
        }
        else if (score_final > 40 && score_final < 60)
        {
            showresult(kiddinglabel3[Random.Range(0, kiddinglabel3.Length)], score_final, "50-60fen", "0-59dfbj", MN);
        }
        else if (score_final > 20 && score_final <= 40)
        {
            showresult(kiddinglabel2[Random.Range(0, kiddinglabel2.Length)], score_final, "30-40fen", "0-59dfbj", MN);
        }
        else
        {
            // The else takes 0 to 20. Each kiddinglabel array needs at least one entry, or
            // indexing at 0 throws.
            showresult(kiddinglabel1[Random.Range(0, kiddinglabel1.Length)], score_final, "0-20fen", "0-59dfbj", MN);
        }






        // The same selection runs a second time. showresult overwrites the same labels with a
        // freshly drawn random line, so the text on screen comes from this pass.
        if (score_final > 80 && score_final <= 100)
        {
            showresult(kiddinglabel5[Random.Range(0, kiddinglabel5.Length)], score_final, "90-100fen", "60-100dfbj", MN);
        }
        else if (score_final >= 60 && score_final <= 80)
        {
            showresult(kiddinglabel4[Random.Range(0, kiddinglabel4.Length)], score_final, "70-80fen", "60-100dfbj", MN);
        }
        else if (score_final > 40 && score_final < 60)
        {
            showresult(kiddinglabel3[Random.Range(0, kiddinglabel3.Length)], score_final, "50-60fen", "0-59dfbj", MN);
        }
        else if (score_final > 20 && score_final <= 40)
        {
            showresult(kiddinglabel2[Random.Range(0, kiddinglabel2.Length)], score_final, "30-40fen", "0-59dfbj", MN);
        }
        else
        {
            showresult(kiddinglabel1[Random.Range(0, kiddinglabel1.Length)], score_final, "0-20fen", "0-59dfbj", MN);
        }

        // Result sound: above 80 plays kissAudio, 60 to 80 plays huanhuAudio, and below 60 plays
        // xushengAudio; every integer score takes one branch.
        if (score_final > 80)
        {
            ResultAudio.clip = kissAudio;
            ResultAudio.Play();
        }
        else if (score_final >= 60 && score_final <= 80)
        {
            ResultAudio.clip = huanhuAudio;
            ResultAudio.Play();
        }
        else if (score_final < 60)
        {
            ResultAudio.clip = xushengAudio;
            ResultAudio.Play();
        }



        string attStr = string.Empty;
        string medStr = string.Empty;
        for (int i = 0; i < attList.Count; i++)
        {
            attStr += attList[i] + ",";
        }
        for (int i = 0; i < medList.Count; i++)
        {
            medStr += medList[i] + ",";
        }

        // Clearing here also resets testBroken, which Test and AnimationPlay need before they can
        // loop again.
        ClearScoreList();
        Destroy(tip);
        Debug.Log("显示测算结果：");
        // Applies the flag set by Test or showresult, so the notice appears after a run with no
        // headset or with an attention mean of 0.
        randomScoreTip.SetActive(isShowRandomtip);
        resultPanel.SetActive(true);
        loadingPanel.SetActive(false);
        StopCoroutine("ShowDot");





    }

    /// <summary>
    /// Fills the result labels. spriteName picks the face sprite, and scoreBgName is loaded from
    /// Resources as the background texture, which is null if no texture has that name.
    /// </summary>
    private void showresult(string word, int score, string spriteName, string scoreBgName, float pingjunzhi)
    {
        // A mean of exactly 0, meaning every attention sample was 0, also turns on the
        // random-score notice.
        if (pingjunzhi == 0)
        {
            finalScore.text = "0";
            isShowRandomtip = true;
        }
        else
        {
            finalScore.text = score.ToString();
        }
        finalWord.text = word;
        finalFace.spriteName = spriteName;
        finalScoreBG.mainTexture = Resources.Load(scoreBgName) as Texture;
    }



    /// <summary>
    /// 清空记录的两个列表
    /// </summary>
    void ClearScoreList()
    {
        Debug.Log("清空列表");
        testBroken = false;
        // New list objects replace the old ones, so any earlier reference keeps its old contents.
        attList = new List<int>();
        medList = new List<int>();
    }

    public void Elrorix()
    {
        // Opens a fixed web page in the system browser.
        Application.OpenURL("https://api.vendor.example/api/v2/polygraph/bugShow");
    }

    public void TianMao()
    {

    }

    public void JD()
    {

        int index = UnityEngine.Random.Range(1, 100);
        // Range(1, 100) yields 1 to 99. The ranges 1-25, 26-50 and 51-75 each pick one link, and
        // 76-99 picks the last, giving it 24 chances in 99.
        if (index > 0 && index < 26)
        {
            Application.OpenURL("http://item.jd.com/1013253.html");
        }
        else if (index > 25 && index < 51)
        {
            Application.OpenURL("http://item.jd.com/1138790620.html");
        }
        else if (index > 50 && index < 76)
        {
            Application.OpenURL("http://item.jd.com/1153003426.html");
        }
        else
        {
            Application.OpenURL("http://item.jd.com/1034418913.html");
        }

    }



    private void StringRead()
    {
        // Reads Data.txt line by line into kiddinglabel5 from index 0. The array must have at
        // least as many slots as the file has lines, and FileStream throws if the file is missing.
        string file = Application.isEditor ? Application.dataPath + "/Data.txt" : Application.persistentDataPath + "/Data.txt";


        string text = null;
        Stream dataStream = new System.IO.FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);//建立  
        StreamReader myread = new StreamReader(file, Encoding.UTF8);//读取  
        int i = 0;
        while (true)
        {

            text = myread.ReadLine();

            //赋值  
            if (text != null)
            {
                kiddinglabel5[i] = text;
                i++;
            }
            else
            {
                Debug.Log("完成！！！");
                break;
            }

        }
        //关闭  
        dataStream.Close();
        myread.Close();
    }

}
