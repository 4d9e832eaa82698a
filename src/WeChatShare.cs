/*
 * Captures the screen into a texture and offers it for sharing through UnityThinkGear's session
 * and timeline calls. SaveScreen hides the share button, signal picture and tips, and shows
 * erweima and comeformLabel. It then reads the finished frame and displays it in panelShare.
 * OnBtFriend and OnBtTimeline encode the capture as PNG and then Base64 before passing the string
 * on, so they need a capture to exist first. OnBtCancel drops the textures and restores the hidden
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
public class WeChat
{

}

public class WeChatShare : MonoBehaviour
{

    public enum ShareType
    {
        WXTimeLine,
        WXSceneSession,
        Null
    }

    public Texture2D textureToShare;
    public Texture2D textureThumb;
    public Texture2D textureNews;
    public UITexture uitexture;
    public GameObject panelShare;
    public GameObject btShare;
    public GameObject btCancel;
    public GameObject btSet;
    public GameObject erweima;
    public GameObject tipPanel;

    public GameObject signalPic;
    public GameObject randomScoreTip;

    public GameObject comeformLabel;
    private ShareType selectShareType = ShareType.Null;

    private Camera thinkgear;
    public MainUI ControlSprites;
    // Use this for initialization
    void Start()
    {
        comeformLabel.SetActive(false);
    }

    void OnScreenShot()
    {
        StartCoroutine(SaveScreen());
    }
    IEnumerator SaveScreen()
    {
        btShare.SetActive(false);

        erweima.SetActive(true);
        signalPic.SetActive(false);
        randomScoreTip.SetActive(false);
        comeformLabel.SetActive(true);
        if (tipPanel != null)
        {
            tipPanel.SetActive(false);
        }
        // The texture matches the screen size in RGB24 without mipmaps, so the full-screen Rect
        // below fits it exactly.
        textureToShare = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // ReadPixels must run after the frame is rendered, or it would copy an incomplete image.
        yield return new WaitForEndOfFrame();

        textureToShare.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        textureToShare.Apply();
        ShowSharePanel();

        Resources.UnloadUnusedAssets();
    }
    void ShowSharePanel()
    {
        uitexture.mainTexture = textureToShare;
        panelShare.SetActive(true);
    }
    void OnBtSave()
    {

    }

    void OnBtFriend()
    {
        selectShareType = ShareType.WXSceneSession;
        // PNG bytes are turned into a Base64 string because the share call takes a string.
        string str = System.Convert.ToBase64String(textureToShare.EncodeToPNG());
        UnityThinkGear.ShareToWXSession(str);
    }
    void OnBtTimeline()
    {
        selectShareType = ShareType.WXTimeLine;
        string str = System.Convert.ToBase64String(textureToShare.EncodeToPNG());
        UnityThinkGear.ShareToWXTimeline(str);
    }
    void OnBtCancel()
    {
        uitexture.mainTexture = null;
        textureToShare = null;
        textureThumb = null;

        btShare.SetActive(true);
        erweima.SetActive(false);
        signalPic.SetActive(true);
        randomScoreTip.SetActive(true);
        comeformLabel.SetActive(false);
        // MainUI sets isShowRandomtip for a run with no headset or a zero attention mean. That
        // flag, not the line above, decides whether the notice stays visible.
        if (ControlSprites.isShowRandomtip)
        {
            randomScoreTip.SetActive(true);
        }
        else
        {
            randomScoreTip.SetActive(false);
        }
        if (tipPanel != null)
        {
            tipPanel.SetActive(true);
        }
        panelShare.SetActive(false);
    }
    void ShowShareResult()
    {
        OnBtCancel();
    }

}
