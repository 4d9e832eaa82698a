/*
 * Builds one named scene from scratch: it creates objects by name, adds their components, then
 * attaches each game script. Each script's empty public fields are filled by reflection with the
 * object, component or asset found under the field's name. Objects are made on first mention and
 * reused afterwards. An object a script refers to must therefore be set up, or aliased in named,
 * before Script runs for that script.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The scenes as the editor held them: each script on an object named after it, each inspector
/// field pointing at an object named after the field that holds what the scripts look up, and the
/// assets registered for Resources.Load. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Maps each name to its object for the scene being built; an entry added by hand makes a field
    /// of that name point at an existing object.
    /// </summary>
    static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keeps assets by name, so every field and renderer that names the same asset shares one
    /// instance.
    /// </summary>
    static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    /// <summary>The inspector's arrays of objects: how many each holds.</summary>
    static readonly Dictionary<string, int> counts = new Dictionary<string, int>
    {
        { "attLineScale", 6 }, { "medLineScale", 6 }, { "checkboxTrains", 3 },
    };

    /// <summary>The inspector's texts.</summary>
    static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>
    {
        { "askLabel", new[] { "你最近在想谁？", "你说过谎吗？", "你今天开心吗？", "你有秘密吗？", "你会原谅朋友吗？",
            "你害怕孤独吗？", "你相信运气吗？", "你喜欢现在的工作吗？", "你昨晚睡得好吗？", "你还记得初恋吗？" } },
        { "kiddinglabel1", new[] { "心乱如麻，先深呼吸。", "紧张得像第一次上台。", "心思全写在脸上。" } },
        { "kiddinglabel2", new[] { "有点慌，再放松些。", "心跳出卖了你。", "还需要多加练习。" } },
        { "kiddinglabel3", new[] { "表现平平，还算镇定。", "有一点波动，问题不大。", "中规中矩。" } },
        { "kiddinglabel4", new[] { "很稳，几乎看不出破绽。", "心态不错，继续保持。", "冷静得让人佩服。" } },
        { "kiddinglabel5", new[] { "淡定如山，毫无波澜。", "你是真正的高手。", "心如止水。" } },
    };

    /// <summary>Builds the scene inactive; Program.Run activates and plays it.</summary>
    public static bool Build(string scene)
    {
        // Clearing both caches after Engine.Reset keeps a second build from reusing the objects or
        // assets of the first.
        Engine.Reset();
        named.Clear();
        assets.Clear();
        switch (scene)
        {
            case "main": MainScene(); return true;
            case "wine": Wine(); return true;
            case "eeg": Eeg(); return true;
            case "lines": Lines(); return true;
            case "tutorial": Tutorial(); return true;
            case "capture": Capture(); return true;
        }
        return false;
    }

    static void MainScene()
    {
        // The Tip prefab is built first because it clears named when done, so its title, content
        // and button objects are not reused for the main scene's fields of those names.
        Tip();
        ThinkGear();
        Under("resultPanel", "finalScore", "finalWord", "finalFace", "finalScoreBG", "ResultAudio");
        Under("gamePanel", "leftDoor", "rightDoor", "btOpenDoor", "btScan", "shouzhiTip", "shouzhiTip_door", "tx", "zhiwen",
            "timeTipLabel", "timeoutTipLabel", "startAskLabel", "EEG1", "EEG2", "EEG3", "Redbackground", "xintiaoAudio");
        Under("heroPanel", "FaceAnimation", "heartbeat", "yyObj", "hanObj", "jzObj");
        Under("loadingPanel", "signlabel");
        Under("panelShare", "uitexture");
        Obj("btScan", null, typeof(UISprite), typeof(BoxCollider));
        Obj("startAskLabel", null, typeof(UILabel));
        foreach (string door in new[] { "leftDoor", "rightDoor" })
        {
            // The door tweens are disabled at once, so the doors stay still until something starts
            // the tweens.
            Obj(door, null, typeof(TweenPosition), typeof(AudioSource)).GetComponent<TweenPosition>().enabled = false;
        }
        // RedBgplay is the same object as Redbackground, so a field of either name gets the sprite
        // with the alpha tween.
        named["RedBgplay"] = Obj("Redbackground", null, typeof(UISprite), typeof(TweenAlpha));
        // Both aliases lead to the MainUI object, so fields named mainUISprites or ControlSprites
        // point at it.
        named["mainUISprites"] = named["ControlSprites"] = Script<MainUI>("MainUI").gameObject;
        Script<WeChatShare>("WeChatShare");
        Script<EditTest>("EditTest");
        Script<MessengerHelper>("MessengerHelper");
        // Obj makes any of these that no script field has made yet, and each then starts inactive.
        foreach (string hidden in new[] { "sharePanel", "panelShare", "erweima" })
        {
            Obj(hidden).SetActive(false);
        }
        foreach (string background in new[] { "60-100dfbj", "0-59dfbj" })
        {
            Engine.Register(background, Asset(background, typeof(Texture2D)));
        }
    }

    /// <summary>The prefab "Prefabs/Tip": TipManager, a title, a content, an OK and a Cancel button.</summary>
    static void Tip()
    {
        Under("Tip", "title", "content", "btOk", "btCancel");
        // The labels are made under their buttons before Script runs, so okLabel and cancelLabel
        // get these children rather than new root objects.
        Obj("okLabel", "btOk");
        Obj("cancelLabel", "btCancel");
        TipManager tip = Script<TipManager>("Tip");
        tip.title.text = "提示";
        tip.okLabel.text = "确定";
        tip.cancelLabel.text = "取消";
        Engine.Register("Prefabs/Tip", tip.gameObject);
        // The Tip objects stay in the engine but lose their names here, so later lookups of the
        // same names make new objects.
        named.Clear();
    }

    static void ThinkGear()
    {
        Under("ThinkGear", "signal1", "signal2", "signal_battary", "tsOfWornIncorrect");
        Obj("filled_battary", "signal_battary");
        Script<ThinkGearManager>("ThinkGear");
        // The controller shares the ThinkGear object, so the command "ThinkGear Receive
        // UpdateAttentionEvent 80" reaches it with "UpdateAttentionEvent 80" as one text argument.
        Obj("ThinkGear", null, typeof(ThinkGearController));
    }

    static void Wine()
    {
        ThinkGear();
        foreach (string widget in new[] { "startButton", "winTip", "backButton", "logo" })
        {
            Obj(widget, null, typeof(UISprite));
        }
        // The start button and the win tip begin fully transparent, and the back button starts
        // inactive.
        Obj("startButton").GetComponent<UISprite>().alpha = 0;
        Obj("winTip").GetComponent<UISprite>().alpha = 0;
        Obj("backButton").SetActive(false);
        Script<Wine>("Wine");
    }

    static void Eeg()
    {
        ThinkGear();
        // With an orthographic size of 1, one world unit spans half the screen height, so the zero
        // lines at x = -1 and 1 lie that far either side of centre.
        Obj("ca", null, typeof(Camera)).GetComponent<Camera>().orthographicSize = 1;
        Obj("zeroLineX1").transform.position = new Vector3(-1, 0);
        Obj("zeroLineX2").transform.position = new Vector3(1, 0);
        Under("detection", "jm1", "jm2", "jm3", "jm4", "jm_5_1", "sgValue", "AllSprite", "failSprite", "successSprite");
        for (int i = 1; i <= 8; i++)
        {
            Obj("sprite" + i, "AllSprite", typeof(UISprite)).GetComponent<UISprite>().fillAmount = 0;
        }
        Obj("jm2", null, typeof(Animation));
        // The materials are blank assets named brainM and jm_5_1, and jm2 to jm4 are hidden
        // afterwards.
        Obj("jm4", null, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = (Material)Asset("brainM", typeof(Material));
        Obj("jm_5_1", null, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = (Material)Asset("jm_5_1", typeof(Material));
        foreach (string hidden in new[] { "jm2", "jm3", "jm4" })
        {
            Obj(hidden).SetActive(false);
        }
        Script<EEGCurveManager>("EEGCurveManager").moveSpeed = 0.02f;
    }

    static void Lines()
    {
        ThinkGear();
        named["TGM"] = Obj("ThinkGear");
        Under("c", "attLines", "medLines");
        for (int i = 0; i < 6; i++)
        {
            // Places six scale marks of each kind, 0.2 apart at x = -1. Attention marks run from y
            // 0 to 1 and meditation marks from -1.5 to -0.5.
            Obj("attLineScale" + i).transform.position = new Vector3(-1, 0.2f * i);
            Obj("medLineScale" + i).transform.position = new Vector3(-1, 0.2f * i - 1.5f);
        }
        Obj("Label", "timeObject", typeof(UILabel));
        Obj("anchorRight", null, typeof(UIAnchor));
        Script<MoveLines>("MoveLines").seep = 1000;
        Script<Lines>("Lines");
        Script<MessengerHelper>("MessengerHelper");
    }

    static void Tutorial()
    {
        Obj("draggablePanelScrollBarTrain", null, typeof(UIScrollBar));
        Script<TutorialManager2>("Tutorial");
    }

    static void Capture()
    {
        Obj("m_Camera", null, typeof(Camera));
        Obj("father").transform.position = new Vector3(0, 1, 0);
        foreach (string name in new[] { "SZUIRenderQueue", "ScrollingUVs" })
        {
            Obj(name, null, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = (Material)Asset(name, typeof(Material));
        }
        Script<CatchScreen>("CatchScreen");
        Script<SZUIRenderQueue>("SZUIRenderQueue");
        Script<ScrollingUVs>("ScrollingUVs");
        Script<Test>("Test");
        Script<BlinkManager>("BlinkManager");
    }

    /// <summary>The object of that name, made under parent if there is none, with those components.</summary>
    static GameObject Obj(string name, string parent = null, params Type[] components)
    {
        // An existing object is returned as it is, so a parent given later is ignored and only
        // components are added.
        if (!named.TryGetValue(name, out GameObject go))
        {
            named[name] = go = new GameObject(name);
            // A parent that does not exist yet is first created at the root, recursively.
            if (parent != null) go.transform.parent = Obj(parent).transform;
        }
        foreach (Type type in components)
        {
            Part(go, type);
        }
        return go;
    }

    static void Under(string parent, params string[] children)
    {
        foreach (string child in children)
        {
            Obj(child, parent);
        }
    }

    static Component Part(GameObject go, Type type)
    {
        // Looks up by type name, so asking twice for UISprite on one object still leaves a single
        // UISprite.
        return go.GetComponent(type.Name) ?? go.AddComponent(type);
    }

    static Object Asset(string name, Type type)
    {
        if (!assets.TryGetValue(name, out Object asset))
        {
            // Texture2D needs size arguments, so it is made as a blank 1x1 RGB texture; every
            // other asset type uses its parameterless constructor.
            assets[name] = asset = type == typeof(Texture2D) ? new Texture2D(1, 1, TextureFormat.RGB24, false) : (Object)Activator.CreateInstance(type);
            asset.name = name;
        }
        return asset;
    }

    /// <summary>The script on its object, every unset inspector field pointed at what it names.</summary>
    static T Script<T>(string objectName) where T : Component
    {
        var script = (T)Part(Obj(objectName), typeof(T));
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = field.FieldType;
            object value = field.GetValue(script);
            // Fields the script has already set are left alone, but an empty array counts as
            // unset.
            if (value != null && !(value is Array set && set.Length == 0)) continue;
            // GameObject and Transform fields name an object, which is made at the root if the
            // scene has not made it.
            if (type == typeof(GameObject)) value = Obj(field.Name);
            else if (type == typeof(Transform)) value = Obj(field.Name).transform;
            else if (typeof(Component).IsAssignableFrom(type))
            {
                // Another of the project's scripts is only set where the scene names its object.
                if (type.Assembly == typeof(T).Assembly && !named.ContainsKey(field.Name)) continue;
                value = Part(Obj(field.Name), type);
            }
            else if (typeof(Object).IsAssignableFrom(type)) value = Asset(field.Name, type);
            else if (type == typeof(string[])) value = texts.TryGetValue(field.Name, out string[] lines) ? lines : new string[0];
            else if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                // A name missing from counts gives 0 and an empty array. attLineScale gets six
                // elements, attLineScale0 to attLineScale5, the marks that Lines placed.
                counts.TryGetValue(field.Name, out int count);
                var array = Array.CreateInstance(type.GetElementType(), count);
                for (int i = 0; i < count; i++)
                {
                    GameObject element = Obj(field.Name + i);
                    array.SetValue(type.GetElementType() == typeof(GameObject) ? element : (object)Part(element, type.GetElementType()), i);
                }
                value = array;
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(type);
            else continue;
            field.SetValue(script, value);
        }
        return script;
    }
}
