using UnityEngine;

/// <summary>
/// The dialog of the prefab "Prefabs/Tip": a title, a content text, and an OK and a Cancel button
/// that send their methods to their targets.
/// </summary>
public class TipManager : MonoBehaviour {

    public UILabel title;
    public UILabel content;
    public UILabel okLabel;
    public UILabel cancelLabel;
    public GameObject btCancel;

    GameObject okTarget;
    GameObject cancelTarget;
    string okMethod;
    string cancelMethod;

    /// <summary>
    /// A question with two buttons; tipType is taken as callers give it and not used.
    /// </summary>
    public void Init(string content, int tipType, string okText, string cancelText, GameObject okTarget, GameObject cancelTarget, string okMethod, string cancelMethod, bool showCancel)
    {
        this.content.text = content;
        okLabel.text = okText;
        cancelLabel.text = cancelText;
        this.okTarget = okTarget;
        this.cancelTarget = cancelTarget;
        this.okMethod = okMethod;
        this.cancelMethod = cancelMethod;
        btCancel.SetActive(showCancel);
    }

    /// <summary>
    /// A message; OK with no target closes the dialog. An empty okText keeps the prefab's label.
    /// </summary>
    public void Init(string title, string content, string okText, bool showCancel)
    {
        this.title.text = title;
        this.content.text = content;
        if (!string.IsNullOrEmpty(okText))
        {
            okLabel.text = okText;
        }
        btCancel.SetActive(showCancel);
    }

    void OnBtOk()
    {
        Answer(okTarget, okMethod);
    }

    void OnBtCancel()
    {
        Answer(cancelTarget, cancelMethod);
    }

    void Answer(GameObject target, string method)
    {
        if (target != null)
        {
            target.SendMessage(method);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
