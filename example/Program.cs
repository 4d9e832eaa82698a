/*
 * Builds the scene named by the first argument and then turns each input line into engine state or
 * frames. The words wait, key, axis and gui drive Engine frames, set writes a component member by
 * reflection, and show prints an object tree. Any other first word names an object, and the second
 * word is sent to it as a message. Run starts the engine before reading and stops it afterwards,
 * and the loop ends once Engine.quit is set or the input runs out.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: builds a scene as Unity would load it, then plays it from commands, one a line, until
/// the input ends or the game quits. The commands are listed in README.md.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Without an argument the main scene is built, and any later arguments are ignored.
        string scene = args.Length > 0 ? args[0] : "main";
        if (!Scenes.Build(scene))
        {
            Console.Error.WriteLine("No scene " + scene + "; the scenes are main, wine, eeg, lines, tutorial and capture.");
            return 1;
        }
        Run(Console.In);
        return 0;
    }

    /// <summary>Plays the built scene from the commands.</summary>
    public static void Run(TextReader input)
    {
        Engine.Play();
        string line;
        // Engine.quit is checked before each read, so once the game quits the remaining lines are
        // left unread.
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            Command(line.Trim());
        }
        Engine.Stop();
    }

    /// <summary>The scene's object of that name, active or not.</summary>
    public static GameObject Named(string name)
    {
        // Walks Engine.Objects rather than calling GameObject.Find, so set and show also reach
        // objects the scene has made inactive.
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name == name) return go;
        }
        return null;
    }

    static void Command(string line)
    {
        // The line is split into at most three words, and the third keeps its inner spaces: "set A
        // B.c two words" gives words[1] = A and words[2] = "B.c two words".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait":
                // Seconds become a rounded count of frames: with a frameTime of 0.02, "wait 0.5"
                // runs 25 frames. The loop stops early if a frame sets quit.
                for (int n = (int)Math.Round(Number(words[1]) / Engine.frameTime); n > 0 && !Engine.quit; n--)
                {
                    Engine.Frame();
                }
                return;
            case "key":
                Engine.key = Enum.Parse<KeyCode>(words[1]);
                Engine.Frame();
                return;
            case "axis":
                // No frame runs here, and the axis value stays in place for the frames that later
                // commands run.
                Engine.axes[words[1]] = Number(words[2]);
                return;
            case "gui":
                // Everything after "gui " is stored as Engine.clicked, spaces included, for the
                // single frame that follows.
                Engine.clicked = line.Substring(4).Trim();
                Engine.Frame();
                return;
            case "set":
                Set(Named(words[1]), words[2]);
                return;
            case "show":
                Show(Named(line.Substring(5).Trim()), "");
                return;
        }
        // Any other first word names the object to message, and it is looked up with
        // GameObject.Find instead of Named.
        GameObject target = GameObject.Find(words[0]);
        if (target == null || words.Length < 2)
        {
            Console.Error.WriteLine("No active object " + words[0] + ", or no message: " + line);
            return;
        }
        // A message with no third word is sent with a null argument; otherwise Value picks the
        // argument's type.
        target.SendMessage(words[1], words.Length > 2 ? Value(words[2]) : null);
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>true/false, a number, "x,y" as a Vector2, else the text.</summary>
    static object Value(string text)
    {
        // The checks run in order: "true" becomes a bool, "3" a float (never an int), "1,5" a
        // Vector2(1, 5), and "1,5,2" stays text.
        if (bool.TryParse(text, out bool flag)) return flag;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) return number;
        string[] xy = text.Split(',');
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            return new Vector2(x, y);
        }
        return text;
    }

    /// <summary>"Component.field value": an inspector field as the scene would hold it.</summary>
    static void Set(GameObject go, string assignment)
    {
        // The value keeps its spaces. member[0] is the component's type name, and member[1] is the
        // field or property.
        string[] parts = assignment.Split(' ', 2);
        string[] member = parts[0].Split('.');
        Component component = go == null ? null : go.GetComponent(member[0]);
        if (component == null)
        {
            Console.Error.WriteLine("Nothing to set: " + assignment);
            return;
        }
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = component.GetType().GetField(member[1], flags);
        PropertyInfo property = component.GetType().GetProperty(member[1], flags);
        // A field of that name wins over a property. The text is converted to the member's type,
        // so "UISprite.fillAmount 0.5" stores the float 0.5.
        Type type = field != null ? field.FieldType : property.PropertyType;
        object value = Convert.ChangeType(parts[1], type, CultureInfo.InvariantCulture);
        if (field != null) field.SetValue(component, value);
        else property.SetValue(component, value);
    }

    /// <summary>The object and its children: active or not, and what their widgets show.</summary>
    static void Show(GameObject go, string indent)
    {
        if (go == null)
        {
            Console.WriteLine(indent + "(no such object)");
            return;
        }
        string text = indent + go.name + (go.activeSelf ? " active" : " inactive");
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is UILabel label) text += " text=\"" + label.text + "\"";
            if (c is UISprite sprite) text += " sprite=" + sprite.spriteName + " fill=" + sprite.fillAmount;
            if (c is UITexture texture) text += " texture=" + (texture.mainTexture == null ? "none" : texture.mainTexture.name + " " + texture.mainTexture.width + "x" + texture.mainTexture.height);
            // A label, sprite or texture matches both its own check above and this one, so its
            // alpha is printed too. The colour appears only when it is not white.
            if (c is UIWidget widget) text += " alpha=" + widget.alpha + (widget.color.r == 1 && widget.color.g == 1 && widget.color.b == 1 ? "" : " color=" + widget.color);
            if (c is UIToggle toggle) text += toggle.isChecked ? " checked" : " unchecked";
            if (c is UIScrollBar bar) text += " value=" + bar.value;
            if (c is Animator animator) text += " speed=" + animator.speed;
            if (c is Animation animation) text += " clip=" + animation.playing;
            if (c is AudioSource audio) text += " audio=" + (audio.clip == null ? "none" : audio.clip.name) + (audio.isPlaying ? " playing" : "");
            if (c is Renderer renderer && renderer.sharedMaterial != null)
            {
                Material m = renderer.sharedMaterial;
                text += " material=" + m.name + " queue=" + m.renderQueue + " offset=" + m.GetTextureOffset("_MainTex") + " tint=" + m.GetColor("_TintColor") + (renderer.enabled ? "" : " hidden");
            }
        }
        Console.WriteLine(text);
        // Children follow depth first, and each level is indented two more spaces.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Show(go.transform.GetChild(i).gameObject, indent + "  ");
        }
    }
}
