using UnityEngine;


public class EditTest : MonoBehaviour {
    public UILabel wenan;
    public MainUI mainUISprites;

    /// <summary>
    /// Indices start at 0 but are incremented before use, so the first press shows element 1; an
    /// empty array throws.
    /// </summary>
    private int f1 = 0;
    private int f2 = 0;
    private int f3 = 0;
    private int f4 = 0;
    private int f5 = 0;

    /// <summary>
    /// 关机动画中陪伴端自己说话。
    /// </summary>
    public void nextword1()
    {
        f1++;
        // Wraps at the array length; a one-element array always shows element 0.
        if (f1 == mainUISprites.kiddinglabel1.Length)
        {
            f1 = 0;
        }
        wenan.text = mainUISprites.kiddinglabel1[f1];
    }
    /// <summary>
    /// 关机动画中陪伴端说中间的理性疗法。
    /// </summary>
    public void nextword2()
    {
        f2++;
        if (f2 == mainUISprites.kiddinglabel2.Length)
        {
            f2 = 0;
        }
        wenan.text = mainUISprites.kiddinglabel2[f2];
    }
    /// <summary>
    /// 关机动画中感受端想的话括号里的内容。
    /// </summary>
    public void nextword3()
    {
        f3++;
        if (f3 == mainUISprites.kiddinglabel3.Length)
        {
            f3 = 0;
        }
        wenan.text = mainUISprites.kiddinglabel3[f3];
    }
    /// <summary>
    /// 关机动画中感受端说的内容。
    /// </summary>
    public void nextword4()
    {
        f4++;
        if (f4 == mainUISprites.kiddinglabel4.Length)
        {
            f4 = 0;
        }
        wenan.text = mainUISprites.kiddinglabel4[f4];
    }
    /// <summary>
    /// Cycles kiddinglabel5 the same way as nextword1.
    /// </summary>
    public void nextword5()
    {
        f5++;
        if (f5 == mainUISprites.kiddinglabel5.Length)
        {
            f5 = 0;
        }
        wenan.text = mainUISprites.kiddinglabel5[f5];
    }
    /// <summary>
    /// Debug buttons 1 to 5, 30 px square, stacked 40 px apart at the top-left corner.
    /// </summary>
    void OnGUI()
    {
        if(GUI.Button(new Rect(0, 0, 30, 30), "1"))
        {
            nextword1();
        }
        if (GUI.Button(new Rect(0, 40, 30, 30),"2"))
        {
            nextword2();
        }
        if (GUI.Button(new Rect(0, 80, 30, 30), "3"))
        {
            nextword3();
        }
        if (GUI.Button(new Rect(0, 120, 30, 30), "4"))
        {
            nextword4();
        }
        if (GUI.Button(new Rect(0, 160, 30, 30), "5"))
        {
            nextword5();
        }
    }
}
