/*
 * Debug screen that cycles the wenan label through five text arrays held on MainUI, one button per
 * array, where each nextword method advances its own index and wraps to 0 at the array's end.
 */
using UnityEngine;


public class EditTest : MonoBehaviour {
    public UILabel wenan;
    public MainUI mainUISprites;

    /// <summary>
    /// Each array keeps its own position, so pressing one button never moves the others.
    /// </summary>
    private int index1 = 0;
    private int index2 = 0;
    private int index3 = 0;
    private int index4 = 0;
    private int index5 = 0;

    /// <summary>
    /// 关机动画中陪伴端自己说话。
    /// </summary>
    public void nextword1()
    {
        // The index rises before the text is shown, so the first press shows element 1, not 0, of
        // an array with at least two entries.
        index1++;
        if (index1 == mainUISprites.kiddinglabel1.Length)
        {
            index1 = 0;
        }
        wenan.text = mainUISprites.kiddinglabel1[index1];
    }
    /// <summary>
    /// 关机动画中陪伴端说中间的理性疗法。
    /// </summary>
    public void nextword2()
    {
        index2++;
        if (index2 == mainUISprites.kiddinglabel2.Length)
        {
            index2 = 0;
        }
        wenan.text = mainUISprites.kiddinglabel2[index2];
    }
    /// <summary>
    /// 关机动画中感受端想的话括号里的内容。
    /// </summary>
    public void nextword3()
    {
        index3++;
        if (index3 == mainUISprites.kiddinglabel3.Length)
        {
            index3 = 0;
        }
        wenan.text = mainUISprites.kiddinglabel3[index3];
    }
    /// <summary>
    /// 关机动画中感受端说的内容。
    /// </summary>
    public void nextword4()
    {
        index4++;
        if (index4 == mainUISprites.kiddinglabel4.Length)
        {
            index4 = 0;
        }
        wenan.text = mainUISprites.kiddinglabel4[index4];
    }
    public void nextword5()
    {
        index5++;
        if (index5 == mainUISprites.kiddinglabel5.Length)
        {
            index5 = 0;
        }
        wenan.text = mainUISprites.kiddinglabel5[index5];
    }
    void OnGUI()
    {
        // Buttons are 30 by 30 pixels stacked down the left edge every 40 pixels, leaving a
        // 10-pixel gap between them.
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
