// The host's part of Unity's player: starts in scene 0 and turns typed command lines into frames and input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps the load count it last printed, so each scene switch is reported once, whether a command
/// or a frame step caused it.
/// </summary>
public class Player
{
    /// <summary>
    /// One frame is a thirtieth of a second; "wait" and "hold" turn seconds into frames by
    /// multiplying by 30, so they must change with this value: "wait 0.5" gives Round(15) = 15
    /// frames.
    /// </summary>
    public const float Frame = 1f / 30;
    /// <summary>
    /// Numbers in commands are read with the invariant culture, so "0.5" parses the same under any
    /// system locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    int loadsShown;

    public Player()
    {
        // Register fills SceneManager.scenes before Load asks for index 0, and it skips a second
        // fill, so building another Player adds no duplicate scenes.
        Scenes.Register();
        Load(0);
    }

    public GameObject Find(string name) => Scenes.Find(name);

    /// <summary>
    /// Each frame advances by Frame and then checks the load counter, so a switch a script asks for
    /// during a frame is printed right after that frame; a count of zero or less steps nothing.
    /// </summary>
    public void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(Frame);
            ShowLoad();
        }
    }

    void Load(int index)
    {
        SceneManager.LoadScene(index);
        SceneManager.LoadPending();
        ShowLoad();
    }

    void ShowLoad()
    {
        // Comparing counts rather than scene indices means that reloading the scene already shown
        // still prints a line.
        if (SceneManager.loads == loadsShown) return;
        loadsShown = SceneManager.loads;
        Console.WriteLine($"scene {SceneManager.active}");
    }

    // Runs one command line: echoes it, then prints what it caused.
    public void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces are harmless; a blank line returns before
        // the echo and prints nothing.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        Console.WriteLine("> " + line);
        try
        {
            // A missing argument surfaces as IndexOutOfRangeException from a[n] and ends in the
            // error line below, so "click" alone prints an error and the loop goes on.
            switch (a[0])
            {
                case "scene": Load(int.Parse(a[1])); break;
                // "wait 2" steps 60 frames, while "wait 0.01" rounds 0.3 to 0 and steps none.
                case "wait": Step((int)Math.Round(F(a[1]) * 30)); break;
                case "click": Click(Need(a[1]), a[1]); break;
                case "slide": Slide(Need(a[1]), a[1], F(a[2])); break;
                case "tap": Tap(Need(a[1])); break;
                case "drag": Drag(Need(a[1]), F(a[2]), F(a[3])); break;
                case "touch": Swipe(F(a[1]), F(a[2]), F(a[3])); break;
                // One held frame plus the release frame that Hold adds makes "key" take two frames
                // in all.
                case "key": Hold(Key(a[1]), 1); break;
                case "hold": Hold(Key(a[1]), (int)Math.Round(F(a[2]) * 30)); break;
                case "look":
                    Transform cam = Camera.main.transform;
                    // Turns the main camera to face the given world point, with world up as up;
                    // its position is left as it was.
                    cam.rotation = Quaternion.LookRotation(new Vector3(F(a[1]), F(a[2]), F(a[3])) - cam.position, Vector3.up);
                    break;
                // a[2] is the method name, and every word after it becomes an argument.
                case "send": Send(Need(a[1]), a[2], a.Skip(3).ToArray()); break;
                case "show":
                    // With a name, that object's members are listed; without one, every root
                    // object's tree is printed, from a copied list of roots.
                    if (a.Length > 1) ShowMembers(Need(a[1]));
                    else foreach (var root in Engine.objects.Where(o => o.transform.parent == null).ToList()) ShowTree(root.transform, "");
                    break;
                default: Console.WriteLine($"unknown command: {a[0]}"); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException)
        {
            // Only these four kinds are reported: bad numbers, unknown key names or non-buttons,
            // missing words and unknown objects. Any other exception leaves Run.
            Console.WriteLine($"error: {e.Message}");
        }
    }

    static float F(string s) => float.Parse(s, Inv);

    /// <summary>
    /// The name must match a KeyCode member exactly, case included; any other name throws
    /// ArgumentException, which Run reports.
    /// </summary>
    static KeyCode Key(string s) => (KeyCode)Enum.Parse(typeof(KeyCode), s);

    /// <summary>
    /// A missing object becomes KeyNotFoundException, so Run prints "no object named ..." and no
    /// null is passed on.
    /// </summary>
    GameObject Need(string name) => Find(name) ?? throw new KeyNotFoundException($"no object named {name}");

    /// <summary>
    /// A Toggle is flipped and a Button fires onClick; any other Selectable still prints "clicked"
    /// with nothing invoked. A failed Reachable check prints a line and changes nothing.
    /// </summary>
    static void Click(GameObject go, string name)
    {
        var selectable = go.GetComponent<Selectable>() ?? throw new ArgumentException($"{name} is no button");
        if (!selectable.Reachable()) { Console.WriteLine($"{name} is not interactable"); return; }
        if (selectable is Toggle toggle) toggle.isOn = !toggle.isOn;
        else (selectable as Button)?.onClick.Invoke();
        Console.WriteLine($"clicked {name}");
    }

    static void Slide(GameObject go, string name, float value)
    {
        var slider = go.GetComponent<Slider>() ?? throw new ArgumentException($"{name} is no slider");
        if (!slider.Reachable()) Console.WriteLine($"{name} is not interactable");
        else slider.value = value;
    }

    static void Message(GameObject go, string message)
    {
        // The component list is copied first, so the loop does not run over the live collection
        // while handlers are called.
        foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, message);
    }

    /// <summary>
    /// Over and down are sent, one frame runs, and then up is sent, so scripts see exactly one
    /// frame with the press held.
    /// </summary>
    void Tap(GameObject go)
    {
        Message(go, "OnMouseOver");
        Message(go, "OnMouseDown");
        Step();
        Message(go, "OnMouseUp");
    }

    void Drag(GameObject go, float x, float y)
    {
        // The drag starts wherever the mouse last was and reaches (x, y) in five frames: going
        // from (0,0) to (100,50), it passes (20,10), (40,20), (60,30), (80,40) and (100,50).
        Vector3 from = Input.mousePosition, to = new Vector3(x, y, 0);
        Message(go, "OnMouseDown");
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, i / 5f);
            Step();
        }
        Message(go, "OnMouseUp");
    }

    /// <summary>
    /// A swipe spans three frames: Began at (x, y), Moved to (x + dx, y) with delta (dx, 0), then
    /// Ended at the same point with zero delta.
    /// </summary>
    void Swipe(float x, float y, float dx)
    {
        Touch(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
        Touch(new Touch { position = new Vector2(x + dx, y), deltaPosition = new Vector2(dx, 0), phase = TouchPhase.Moved });
        Touch(new Touch { position = new Vector2(x + dx, y), phase = TouchPhase.Ended });
    }

    void Touch(Touch touch)
    {
        // Clearing first leaves exactly one touch in each frame, and the last touch stays in the
        // list after the step.
        Input.touches.Clear();
        Input.touches.Add(touch);
        Step();
    }

    /// <summary>
    /// The key stays held for the given frames, and then one more frame runs after the release so
    /// scripts see it let go: 0.5 seconds gives 15 held frames plus 1.
    /// </summary>
    void Hold(KeyCode key, int frames)
    {
        Input.held.Add(key);
        Step(frames);
        Input.Release(key);
        Step();
    }

    // Calls a public method of a component on the object; the overload is picked by the number of arguments.
    static void Send(GameObject go, string method, string[] args)
    {
        foreach (var c in go.components.ToList())
        {
            // The first component, in component order, that has a public instance method of that
            // name and argument count is used; overloads are told apart only by their count.
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            // Every word is converted before the call, so one failed conversion throws and nothing
            // is invoked.
            object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            object result = null;
            Engine.Guard(() => result = m.Invoke(c, values));
            // Methods returning void print nothing; the others print Type.method = value through
            // Format. Only this first match is called.
            if (m.ReturnType != typeof(void)) Console.WriteLine($"{c.GetType().Name}.{method} = {Format(result)}");
            return;
        }
        Console.WriteLine($"error: {go.name} has no method {method} taking {args.Length} arguments");
    }

    static object Convert(string arg, Type type)
    {
        // "-" means null only for reference types; for a value type it goes on to the normal
        // conversion.
        if (arg == "-" && !type.IsValueType) return null;
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (type == typeof(Action)) return (Action)(() => Console.WriteLine("callback"));
        if (typeof(Object).IsAssignableFrom(type))
        {
            // Unity objects are searched by name among components, then game objects, then the
            // scene's assets, and the first one of the wanted type wins.
            var found = Engine.components.Where(c => c.name == arg).Cast<Object>().Concat(Engine.objects.Where(o => o.name == arg))
                .Concat(Scenes.assets.Where(o => o.name == arg)).FirstOrDefault(type.IsInstanceOfType);
            return found ?? throw new ArgumentException($"no {type.Name} named {arg}");
        }
        // Everything else goes through ChangeType with the invariant culture, so "2.5" fits a
        // float parameter, while an int parameter gets a FormatException.
        return System.Convert.ChangeType(arg, type, Inv);
    }

    static void ShowTree(Transform t, string indent)
    {
        // Prints depth-first, two spaces deeper per level; "(inactive)" follows the object's own
        // flag, so children of an inactive parent are not marked.
        Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
        foreach (var child in t.children.ToList()) ShowTree(child, indent + "  ");
    }

    // Prints the public fields and properties of simple types of each component on the object.
    static void ShowMembers(GameObject go)
    {
        foreach (var c in go.components.ToList())
        {
            Type type = c.GetType();
            // Fields come first, then properties without index parameters, each as a name, type,
            // declaring type and getter.
            var members = type.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => (f.Name, f.FieldType, f.DeclaringType, (Func<object>)(() => f.GetValue(c))))
                .Concat(type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.GetIndexParameters().Length == 0)
                    .Select(p => (p.Name, p.PropertyType, p.DeclaringType, (Func<object>)(() => p.GetValue(c)))));
            foreach (var (name, memberType, declaring, get) in members)
            {
                // Members declared on Object or Component themselves are skipped, as are types
                // that Simple rejects.
                if (declaring == typeof(Object) || declaring == typeof(Component) || !Simple(memberType)) continue;
                object value;
                // Reflection wraps a throwing getter in TargetInvocationException, and that member
                // is then left out.
                try { value = get(); }
                catch (TargetInvocationException) { continue; }
                Console.WriteLine($"{type.Name}.{name} = {Format(value)}");
                // Materials also list their float properties, with each key turned into a name
                // through Shader.properties.
                if (value is Material material)
                    foreach (var entry in material.floats)
                        Console.WriteLine($"{type.Name}.{name}.{Shader.properties[entry.Key]} = {Format(entry.Value)}");
            }
        }
    }

    /// <summary>
    /// Types deriving from Object count as simple because Format prints them by name.
    /// </summary>
    static bool Simple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3)
        || t == typeof(Quaternion) || t == typeof(Color) || typeof(Object).IsAssignableFrom(t);

    /// <summary>
    /// Unity objects print their name, or "null" when their truth test fails; floats keep at most
    /// three decimals, so 1.23456 prints 1.235 and 2 prints 2.
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        Object o => o ? o.name : "null",
        float f => f.ToString("0.###", Inv),
        _ => System.Convert.ToString(value, Inv),
    };
}
