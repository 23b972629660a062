// The start: plays Unity's part for the game. It reads the asset file, starts a scene, runs frames,
// and takes typed commands: send, wait, key, gui, pause, resume, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class GameHost
{
    /// <summary>Game time run after the start, so the first scene is up before the first command.</summary>
    public const float SettleSeconds = 1f;

    public static void Start(string assetFile, string scene)
    {
        // Invariant culture gives the game's own Parse and ToString calls the same number format
        // on every machine, matching the explicit culture used by wait.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        AssetFile.Assemblies.Add(typeof(SIConfig).Assembly);
        AssetFile.Load(assetFile);
        // Scene defaults to index 0. A numeric argument is taken as an index, and any other text
        // is looked up by name, where an unknown name gives -1 and the exception below.
        int index = 0;
        if (!string.IsNullOrEmpty(scene) && !int.TryParse(scene, out index))
            index = Application.SceneNames.IndexOf(scene);
        if (index < 0) throw new ArgumentException("no scene " + scene);
        World.Start(index);
    }

    /// <summary>Runs one command line; false once the game or the person has quit.</summary>
    public static bool Execute(string line)
    {
        List<string> words = Split(line);
        if (words.Count == 0) return true;
        // Each command except wait, show and quit runs one World.Frame afterwards, so the input is
        // handled before the next line is read.
        switch (words[0])
        {
            case "send":
                if (words.Count < 3) throw new ArgumentException("send <object> <method> [arg]");
                Send(words[1], words[2], words.Count > 3 ? words[3] : null);
                World.Frame();
                break;
            case "wait":
                // The seconds are read with a dot as the decimal separator, as in `wait 0.5`.
                World.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                // Key names are KeyCode member names and match case-sensitively, as in `key
                // Escape`.
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                World.Frame();
                break;
            case "gui":
                // The words after gui are joined with single spaces, so a button text containing
                // spaces can be typed without quotes.
                Input.PressButton(string.Join(" ", words.Skip(1)));
                World.Frame();
                break;
            case "pause":
                World.Pause(true);
                World.Frame();
                break;
            case "resume":
                World.Pause(false);
                World.Frame();
                break;
            case "show":
                // Show runs no frame, so it reports the state left by the previous command.
                Console.Write(Show());
                break;
            case "quit":
                // Returns false without a frame, and Program then leaves its read loop.
                return false;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        // Other commands give false once Application.HasQuit is set, which also ends the loop.
        return !Application.HasQuit;
    }

    /// <summary>Delivers a method call to an object as NGUI delivers a click or a callback.</summary>
    public static void Send(string objectName, string method, string arg)
    {
        // Components are tried in GetComponents order, and only the first that has a matching
        // method is called.
        GameObject target = FindObject(objectName, null) ?? throw new ArgumentException("no object " + objectName);
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = null;
            // The walk up the base types finds an inherited private handler. A method matches when
            // every parameter after the first is optional, so both OnClickConfirm(GameObject go)
            // and OnClickExit() qualify.
            for (Type t = mb.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Skip(1).All(p => p.IsOptional));
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            // The first parameter is built from arg, and any later ones take their declared
            // defaults.
            object[] args = ps.Length == 0 ? null
                : new[] { Argument(ps[0].ParameterType, arg, target) }.Concat(ps.Skip(1).Select(p => p.DefaultValue)).ToArray();
            try
            {
                // Calling an iterator method only creates it, so a method returning IEnumerator,
                // such as TipUI.Open, is started as a coroutine on the same component.
                if (m.Invoke(mb, args) is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                // Only exceptions thrown inside the invoked method are caught here. They are
                // logged, so a failing handler does not end the read loop.
                Debug.LogException(e.InnerException);
            }
            return;
        }
        // A value the scene sets (a stage button's choice) is set by its name.
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
        {
            // This is reached only when no component has a matching method. Only public instance
            // fields are tried: `send <ground> MapID 3` sets BoneAutoStageScrollComponent.MapID to
            // 3.
            FieldInfo f = mb.GetType().GetField(method, BindingFlags.Instance | BindingFlags.Public);
            if (f == null) continue;
            f.SetValue(mb, Argument(f.FieldType, arg, target));
            return;
        }
        throw new ArgumentException(objectName + " has no method or field " + method);
    }

    private static object Argument(Type type, string arg, GameObject receiver)
    {
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            // With no arg the receiver itself is passed, as OnClickConfirm(GameObject go) expects.
            // A named object is looked up near the receiver first.
            GameObject go = arg == null ? receiver : FindObject(arg, receiver) ?? throw new ArgumentException("no object " + arg);
            // For a component type, GetComponent can give null when the object lacks that
            // component.
            return type == typeof(GameObject) ? go : go.GetComponent(type);
        }
        // With no arg a value type gets its default, such as 0 or false, and any other type gets
        // null.
        if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        // Enum.Parse matches names case-sensitively and also accepts a number string.
        if (type.IsEnum) return Enum.Parse(type, arg);
        // Convert.ChangeType uses invariant culture, so "1.5" becomes a float and "true" a bool.
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An object by name or a/b path (also with "(Clone)"), looked for below `near` first, inactive ones last;
    /// `name#n` is the n-th active one of that name.
    /// </summary>
    public static GameObject FindObject(string name, GameObject near)
    {
        int hash = name.LastIndexOf('#');
        // A # counts only after the first character and before a number. `Button#2` is the second
        // active match, counted from 1 in World.AllObjects order; an index past the count gives
        // null.
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth))
            return World.AllObjects().Where(g => g.activeInHierarchy && Matches(g, name.Substring(0, hash))).Skip(nth - 1).FirstOrDefault();
        if (near != null)
        {
            // Inactive matches below `near` are included but sorted after active ones. OrderBy is
            // stable, so hierarchy order decides among equal ones.
            GameObject below = near.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject)
                .Where(g => Matches(g, name)).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
            if (below != null) return below;
        }
        // A name that GameObject.Find does not return falls back to the first match among all of
        // World.AllObjects.
        return GameObject.Find(name) ?? World.AllObjects().FirstOrDefault(g => Matches(g, name));
    }

    private static bool Matches(GameObject go, string path)
    {
        string[] parts = path.Split('/');
        Transform t = go.transform;
        // Parts are compared from the last one up through the parents. `Panel/Button` matches a
        // Button or Button(Clone) whose parent is Panel or Panel(Clone), at any depth, because the
        // path need not reach the root.
        for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || (t.name != parts[i] && t.name != parts[i] + "(Clone)")) return false;
        return true;
    }

    /// <summary>
    /// The screen as text: the scene, then each active label's text and sprite's name, and the value
    /// each small component's job changes.
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("scene ").Append(Application.loadedLevel).Append(' ').AppendLine(Application.loadedLevelName);
        foreach (GameObject go in World.AllObjects())
        {
            // Inactive objects are skipped entirely, so a hidden window's labels and sprites never
            // appear.
            if (!go.activeInHierarchy) continue;
            string at = "  " + PathOf(go);
            UILabel label = go.GetComponent<UILabel>();
            // An empty label is left out, but a sprite is listed even when its name is empty.
            if (label != null && label.enabled && label.text.Length > 0) sb.Append(at).Append(": ").AppendLine(label.text);
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.enabled) sb.Append(at).Append(" [").Append(sprite.spriteName).AppendLine("]");
            ShowResult(sb, at, go);
        }
        return sb.ToString();
    }

    private static void ShowResult(StringBuilder sb, string at, GameObject go)
    {
        if (go.GetComponent<UVScroll>() != null)
        {
            // An object with UVScroll must also carry a MeshFilter. Only the first UV is shown, so
            // scrolling appears as a changing offset.
            Vector2 uv = go.GetComponent<MeshFilter>().mesh.uv[0];
            sb.AppendLine(at + " uv " + uv.x.ToString("F3") + ", " + uv.y.ToString("F3"));
        }
        if (go.GetComponent<TextureUVScroll>() != null)
        {
            Rect uvRect = go.GetComponent<UITexture>().uvRect;
            sb.AppendLine(at + " uvRect " + uvRect.x.ToString("F3") + ", " + uvRect.y.ToString("F3"));
        }
        if (go.GetComponent<WeatherRain>() != null)
        {
            // The light is found by its scene name whenever a WeatherRain object is shown, so that
            // object must exist and be found by GameObject.Find.
            Light light = GameObject.Find("Thunder Directional light").GetComponent<Light>();
            sb.AppendLine(at + " thunder light " + (light.enabled ? "on " + light.intensity.ToString("F2") : "off"));
        }
        CameraPathBezierAnimator path = go.GetComponent<CameraPathBezierAnimator>();
        if (path != null)
            sb.AppendLine(at + " path " + (path.isPlaying ? "playing " : "still ") + path.Percentage.ToString("F3") + (path.isReversed ? " reversed" : ""));
        UIInActiveNotice notice = go.GetComponent<UIInActiveNotice>();
        if (notice != null) sb.AppendLine(at + " notice at " + notice.tp.transform.localPosition);
    }

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        // The path is built from the root down, for example UI Root/Panel/Label, and Matches
        // accepts it again.
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    private static List<string> Split(string line)
    {
        var words = new List<string>();
        StringBuilder current = null;
        bool quoted = false;
        foreach (char c in line.Trim())
        {
            // A quote is dropped, toggles quoting and starts a word even if that word stays empty.
            // `""` gives an empty argument, and `a"b c"` gives the one word `ab c`.
            if (c == '"') { quoted = !quoted; current ??= new StringBuilder(); continue; }
            // An unquoted space ends a word, and runs of spaces add no empty words.
            if (c == ' ' && !quoted)
            {
                if (current != null) words.Add(current.ToString());
                current = null;
                continue;
            }
            (current ??= new StringBuilder()).Append(c);
        }
        // An unclosed quote keeps the rest of the line, spaces included, in the last word.
        if (current != null) words.Add(current.ToString());
        return words;
    }
}
