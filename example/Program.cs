// The host: does Unity's part for the game's scripts. It builds a scene by name, runs frames and hands on the
// player's input, read as one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Length of one simulated frame in seconds; Run turns a duration into a frame count with it,
    /// so "run 2" gives 2 / (1/30) = 60 frames.
    /// </summary>
    public const float FrameTime = 1f / 30f;
    /// <summary>
    /// The last position of each finger that is down, keyed by finger id, so the next touch of that
    /// finger can carry a delta; an entry is removed when its finger ends or is cancelled.
    /// </summary>
    static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
    /// <summary>
    /// Touches queued by touch commands since the last frame; Run hands them all to the first frame
    /// it runs and then empties the queue.
    /// </summary>
    static readonly List<Touch> pendingTouches = new List<Touch>();

    /// <summary>
    /// Registers every scene and loads the one named by the first argument, or MAIN. It then runs
    /// one command per input line until input ends, a line starts with "quit" or the game asks to
    /// quit.
    /// </summary>
    public static int Main(string[] args)
    {
        Scenes.RegisterAll();
        // Subscribed before the first LoadScene, so the first scene's load can be printed as well.
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene " + scene.name + " loaded");
        EngineHost.LoadScene(args.Length > 0 ? args[0] : "MAIN");
        string line;
        // The quit request is checked before each read, so no further line is read once the game
        // has asked to quit.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so runs of spaces never make empty words, and a line of
            // only spaces is skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // Missing words (IndexOutOfRangeException) and unparsable numbers (FormatException)
            // become a usage message and the loop goes on; any other exception is not caught here.
            // For example, "run" with no number fails on w[1].
            try { Command(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("usage error: " + line); }
        }
        return 0;
    }

    /// <summary>
    /// Picks a command by its first word. Object names can hold spaces, so send and slide use
    /// NameLength to find where the name ends; aim and show take the rest of the line as the name.
    /// </summary>
    public static void Command(string[] w)
    {
        switch (w[0])
        {
            case "run": Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "send":
                int n = NameLength(w, 1);
                // Example: with an object named "Main Camera", "send Main Camera Foo 3" gives n =
                // 2, target "Main Camera", method "Foo" and argument "3". Every word after the
                // method joins into the argument, which is null when there is none.
                Send(string.Join(" ", w.Skip(1).Take(n)), w[1 + n], w.Length > 2 + n ? string.Join(" ", w.Skip(2 + n)) : null);
                break;
            // Word order is finger, phase, x, y; the coordinates use the invariant culture, so the
            // decimal mark is always a point.
            case "touch": Touch(int.Parse(w[1]), w[2], float.Parse(w[3], CultureInfo.InvariantCulture), float.Parse(w[4], CultureInfo.InvariantCulture)); break;
            case "slide":
                int k = NameLength(w, 1);
                Slide(string.Join(" ", w.Skip(1).Take(k)), float.Parse(w[1 + k], CultureInfo.InvariantCulture));
                break;
            case "pad": Pad(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
            case "aim": Aim(string.Join(" ", w.Skip(1))); break;
            // Without a tag every active object is listed.
            case "list": List(w.Length > 1 ? w[1] : null); break;
            case "show": Show(string.Join(" ", w.Skip(1))); break;
            case "prefs": foreach (var kv in PlayerPrefs.All) Console.WriteLine(kv.Key + " = " + kv.Value); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    /// <summary>
    /// Runs round(seconds / FrameTime) frames, stopping early on a quit request. For example, 0.5 s
    /// gives 15 frames, and 0.01 s rounds to 0 frames, so nothing runs.
    /// </summary>
    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !EngineHost.QuitRequested; i++)
        {
            // Only the first frame of a run gets the queued touches; the queue is then empty, so
            // each later frame gets an empty array and every touch lasts one frame.
            Input.touches = pendingTouches.ToArray();
            pendingTouches.Clear();
            EngineHost.Frame(FrameTime);
        }
    }

    /// <summary>How many words from start name an object: the longest run that does, one word if none does.</summary>
    static int NameLength(string[] w, int start)
    {
        // Starts one word short of the line's end, so at least one word stays for the method or
        // value, and tries shorter runs down to two words. Example: for "send Main Camera Foo 3",
        // n goes 3 ("Main Camera Foo", no match) and then 2 ("Main Camera", match). One word is
        // returned without checking.
        for (int n = w.Length - start - 1; n > 1; n--)
            if (EngineHost.SceneObjects().Any(g => g.name == string.Join(" ", w.Skip(start).Take(n)))) return n;
        return 1;
    }

    /// <summary>An instance id from list, or a name (inactive objects too, active ones first).</summary>
    public static GameObject Resolve(string key)
    {
        // A number is first tried as an instance id from list; if no object has that id, it falls
        // back to a name match, so an object named "42" can still be found.
        var all = EngineHost.SceneObjects();
        // OrderBy is stable, so among objects with the same name the active ones come first and
        // scene order is kept within each group.
        var go = (int.TryParse(key, out int id) ? all.FirstOrDefault(g => g.GetInstanceID() == id) : null)
            ?? all.Where(g => g.name == key).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        // The message is printed here, so callers only need to return on null.
        if (go == null) Console.WriteLine("no object " + key);
        return go;
    }

    public static void Send(string target, string method, string arg)
    {
        var go = Resolve(target);
        if (go == null) return;
        // The argument is tried as int, then float, then bool, and is otherwise kept as a string:
        // "3" gives int 3, "3.5" float 3.5, "true" a bool and "abc" the string.
        object value = arg == null ? null
            : int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i
            : float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f
            : bool.TryParse(arg, out bool b) ? b : (object)arg;
        // SendMessage calls the named method on every script of the object that has it.
        go.SendMessage(method, value);
    }

    public static void Touch(int finger, string phase, float x, float y)
    {
        // The phase name is matched case-insensitively, so "moved" gives TouchPhase.Moved.
        var p = (TouchPhase)Enum.Parse(typeof(TouchPhase), phase, true);
        var pos = new Vector2(x, y);
        // A finger not seen before counts its own position as the last one, so its delta is zero.
        var last = fingers.TryGetValue(finger, out var l) ? l : pos;
        fingers[finger] = pos;
        // Removing the finger on Ended or Canceled makes the next touch with that id start fresh.
        if (p == TouchPhase.Ended || p == TouchPhase.Canceled) fingers.Remove(finger);
        // Began always has zero delta. Example: finger 0 begins at (100,100) and then moves to
        // (110,95), so the moved touch has delta (10,-5).
        pendingTouches.Add(new Touch { fingerId = finger, phase = p, position = pos, deltaPosition = p == TouchPhase.Began ? Vector2.zero : pos - last });
    }

    /// <summary>Moves a slider to the value as a finger does: through the values between, each raising onValueChanged.</summary>
    public static void Slide(string target, float value)
    {
        // An unknown name prints both "no object" from Resolve and "no slider".
        var slider = Resolve(target)?.GetComponent<UnityEngine.UI.Slider>();
        if (slider == null) { Console.WriteLine("no slider " + target); return; }
        float from = slider.value;
        // Ten equal steps, with the last one set to the exact target so rounding cannot leave the
        // slider short. Example: the zoom slider from 1 to 4 passes 1.3, 1.6, … 3.7 and ends at 4,
        // and its onValueChanged listeners run at each step.
        for (int i = 1; i <= 10; i++) slider.value = i == 10 ? value : from + (value - from) * i / 10;
    }

    /// <summary>A drag on the touchpad for the next frame.</summary>
    public static void Pad(float dx, float dy)
    {
        // The touchpad is looked up by the name that Scenes.Canvas gives it; GameObject.Find only
        // returns active objects.
        var pad = GameObject.Find("Touchpad0")?.GetComponent<TouchControlsKit.TCKTouchpad>();
        if (pad == null) { Console.WriteLine("no touchpad"); return; }
        pad.Drag(dx, dy);
    }

    /// <summary>Turns Player so that the main camera looks at the object's position.</summary>
    public static void Aim(string target)
    {
        var go = Resolve(target);
        var player = GameObject.Find("Player");
        var cam = Camera.main;
        if (go == null || player == null || cam == null) { Console.WriteLine("nothing to aim with"); return; }
        // The camera keeps its own turn relative to the player; repeated because turning the player moves the camera.
        for (int i = 0; i < 3; i++)
        {
            var look = Quaternion.LookRotation(go.transform.position - cam.transform.position);
            // The camera's world rotation is the player's rotation times the camera's rotation
            // relative to the player. Solving that for the player gives the look rotation times
            // the inverse of the relative rotation.
            player.transform.rotation = look * Quaternion.Inverse(Quaternion.Inverse(player.transform.rotation) * cam.transform.rotation);
        }
    }

    public static void List(string tag)
    {
        // Each line gives the instance id, which Resolve accepts in place of a name.
        foreach (var g in EngineHost.SceneObjects().Where(g => g.activeInHierarchy && (tag == null || g.tag == tag)))
            Console.WriteLine(g.GetInstanceID() + " " + g.name + " " + g.transform.position);
    }

    public static void Show(string target)
    {
        var go = Resolve(target);
        if (go == null) return;
        Console.WriteLine(go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position + " turned " + go.transform.eulerAngles + " tag " + go.tag + " layer " + go.layer);
        // Transform is skipped because position and rotation are already printed on the line
        // above.
        foreach (var c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // Public instance fields not declared on Component and not arrays, followed by public
            // read-write properties declared on the component's own class only, so inherited
            // properties are left out.
            var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Where(f => f.DeclaringType != typeof(Component) && !f.FieldType.IsArray)
                .Select(f => f.Name + "=" + Describe(f.GetValue(c)))
                .Concat(c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Where(p => p.CanRead && p.CanWrite).Select(p => p.Name + "=" + Describe(p.GetValue(c))));
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", fields));
        }
    }

    /// <summary>
    /// Unity objects print by name; a destroyed one tests false and prints "null". Dictionaries are
    /// matched before lists. List items go through Describe again, but dictionary keys and values
    /// use plain ToString.
    /// </summary>
    static string Describe(object v) => v switch
    {
        null => "null",
        UnityEngine.Object o => o ? o.name : "null",
        LayerMask m => m.value.ToString(),
        Delegate d => d.Method.DeclaringType.Name + "." + d.Method.Name,
        System.Collections.IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + d[k])) + "}",
        System.Collections.IList l => "[" + string.Join(", ", l.Cast<object>().Select(Describe)) + "]",
        _ => v.ToString(),
    };
}
