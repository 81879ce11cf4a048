using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The host's part: runs the frames and turns typed commands into touches and contacts.</summary>
public static class Game
{
    /// <summary>The ball thrown last, named "ball" in commands.</summary>
    static GameObject thrown;

    public static void Start(string prefsFile = "prefs.txt")
    {
        Engine.Reset(prefsFile);
        thrown = null;
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadScene("MainMenu");
        Engine.Frame();
    }

    public static void Run(string line)
    {
        int hash = line.IndexOf('#');
        string[] words = (hash < 0 ? line : line.Substring(0, hash)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0] + "/" + (words.Length - 1))
            {
                case "wait/1": Wait(Number(words[1])); break;
                case "drag/4": Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4])); break;
                case "click/1": Click(Find(words[1])); break;
                case "press/1": Press(words[1]); break;
                case "key/1": Key(words[1]); break;
                case "background/0": Engine.Frame(() => Broadcast("OnApplicationPause", true)); break;
                case "hit/2": Touch(words[1], words[2], "OnCollisionEnter", g => new Collision(g)); break;
                case "enter/2": Touch(words[1], words[2], "OnTriggerEnter", g => g.GetComponent<Collider>() ?? g.AddComponent<Collider>()); break;
                case "show/1": Show(Find(words[1])); break;
                case "fields/1": Fields(words[1]); break;
                case "prefs/0": foreach (var p in PlayerPrefs.All.OrderBy(p => p.Key)) Console.WriteLine(p.Key + " = " + p.Value); break;
                default: Console.WriteLine("commands: wait S | drag X1 Y1 X2 Y2 | click NAME | press METHOD | key Escape | background | hit A B | enter A B | show NAME | fields TYPE | prefs"); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException)
        {
            Console.WriteLine(e.Message);
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0 && !Engine.quit; i--) Engine.Frame();
    }

    /// <summary>An active object by name, the newest first; "ball" is the ball thrown last.</summary>
    public static GameObject Find(string name)
    {
        var found = name == "ball" ? thrown : Engine.Objects.LastOrDefault(g => g.name == name && g.activeInHierarchy);
        if (found == null || !found.activeInHierarchy) throw new ArgumentException("no active object " + name);
        return found;
    }

    /// <summary>After a frame, presses the ball that can be dragged now, moves the pointer over ten frames and releases.</summary>
    static void Drag(float x1, float y1, float x2, float y2)
    {
        Engine.Frame();
        var ball = Engine.Objects.LastOrDefault(g => g.activeInHierarchy && g.GetComponent<Rigidbody>() is Rigidbody body && !body.useGravity
            && g.GetComponents<Component>().Any(c => c.GetType().GetMethod("OnMouseDrag", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null));
        if (ball == null) throw new ArgumentException("no ball to drag");
        Engine.Frame(() => Point(ball, x1, y1, "OnMouseDown"));
        for (int i = 1; i <= 10; i++) Engine.Frame(() => Point(ball, x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, "OnMouseDrag"));
        Engine.Frame(() => Point(ball, x2, y2, "OnMouseUp"));
        var rb = ball.GetComponent<Rigidbody>();
        if (rb == null || !rb.useGravity) return;
        thrown = ball;
        Console.WriteLine("thrown " + ball.name + " velocity " + rb.velocity);
    }

    static void Point(GameObject ball, float x, float y, string message)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        if (ball != null) Engine.Send(ball, message);
    }

    static void Click(GameObject button) => Engine.Frame(() => Engine.Send(button, "OnMouseDown"));

    /// <summary>A UI button's click: the public method of the scene's script that has it.</summary>
    static void Press(string method)
    {
        var target = Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>()).OfType<MonoBehaviour>()
            .FirstOrDefault(b => b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes) != null);
        if (target == null) throw new ArgumentException("no button for " + method);
        Engine.Frame(() => Engine.Call(target, method));
    }

    static void Key(string key)
    {
        Input.keyDown = Enum.Parse<KeyCode>(key);
        Engine.Frame();
    }

    static void Broadcast(string message, params object[] args)
    {
        foreach (var go in Engine.Objects.ToList()) Engine.Send(go, message, args);
    }

    static void Touch(string a, string b, string message, Func<GameObject, object> contact)
    {
        var first = Find(a);
        var second = Find(b);
        Engine.Frame(() =>
        {
            Engine.Send(first, message, contact(second));
            Engine.Send(second, message, contact(first));
        });
    }

    static void Show(GameObject go)
    {
        string text = go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", tag " + go.tag;
        if (go.GetComponent<TextMesh>() is TextMesh mesh) text += ", text \"" + mesh.text + "\"";
        if (go.GetComponent<Renderer>()?.sharedMaterial is Material m) text += ", material " + m.name;
        if (go.GetComponent<Rigidbody>() is Rigidbody rb)
            text += ", velocity " + rb.velocity + ", mass " + rb.mass + (rb.isKinematic ? ", kinematic" : "");
        Console.WriteLine(text);
    }

    /// <summary>Prints the public fields of the scene's script of that type.</summary>
    static void Fields(string type)
    {
        var script = Engine.Objects.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == type);
        if (script == null) throw new ArgumentException("no script " + type);
        foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            object v = f.GetValue(script);
            Console.WriteLine(f.Name + " = " + (v is UnityEngine.Object o ? (o == null ? "none" : o.name)
                : v is Array a ? a.Length + " items" : v ?? "none"));
        }
    }
}
