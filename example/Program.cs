// The start: registers the scene builders, loads the first scene, then feeds each line of standard input to the
// engine as the player would (keys, buttons, mouse, time) and prints what is on screen. No game logic lives here.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    const float Frame = 1f / 60f;

    /// Lines that are not engine input go to the scene's Quantum Console; its answer is printed.
    public static Func<string, string> ConsoleHook = line => QFSW.QC.QuantumConsole.Instance != null
        ? QFSW.QC.QuantumConsole.Instance.InvokeCommand(line) : "console: no Quantum Console in this scene";

    public static int Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : Scenes.First);
        EngineLoop.Step(Frame);
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        string line;
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
                break;
            if (line.Length > 0 && !Execute(line))
                EngineLoop.Step(Frame);
        }
        Application.Quit();
        return 0;
    }

    /// Runs one input line; returns true when the line ran frames itself.
    public static bool Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = w.Length > 1 ? w[1] : "";
        string how = w.Length > 2 ? w[2] : "press";
        switch (w[0])
        {
            case "key":
                if (!Enum.TryParse(arg, true, out KeyCode key))
                {
                    Console.WriteLine("unknown key " + arg);
                    return false;
                }
                return Press(down => Input.SetKey(key, down), how);
            case "button":
                return Press(down => Input.SetButton(string.Join(" ", w, 1, w.Length - (w.Length > 2 && IsHow(w[w.Length - 1]) ? 2 : 1)), down), IsHow(w[w.Length - 1]) ? w[w.Length - 1] : "press");
            case "axis":
                Input.SetAxis(arg, Float(how));
                return false;
            case "mouse":
                Input.SetMousePosition(new Vector3(Float(arg), Float(how), 0f));
                return false;
            case "click":
                return Press(down => Input.SetMouseButton(MouseButton(arg), down), "press");
            case "mousedown":
            case "mouseup":
                Input.SetMouseButton(MouseButton(arg), w[0] == "mousedown");
                return false;
            case "scroll":
                Input.SetScroll(new Vector2(0f, Float(arg)));
                return false;
            case "wait":
                EngineLoop.Run(Float(arg), Frame);
                return true;
            case "frames":
                for (int i = int.Parse(arg); i > 0; i--)
                    EngineLoop.Step(Frame);
                return true;
            case "scene":
                SceneManager.LoadScene(arg);
                EngineLoop.Step(Frame);
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                return true;
            case "screen":
                PrintScreen();
                return false;
            case "anim":
                // An animation event, as the clip would send it: to each active Animator's object under the named one.
                GameObject animated = GameObject.Find(arg);
                foreach (Animator animator in animated != null ? animated.GetComponentsInChildren<Animator>() : new Animator[0])
                    animator.gameObject.SendMessage(how, SendMessageOptions.DontRequireReceiver);
                if (animated == null)
                    Console.WriteLine("no object " + arg);
                return false;
            case "show":
                Show(string.Join(" ", w, 1, w.Length - 2), w[w.Length - 1]);
                return false;
            case "objects":
                foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                    if (go.transform.parent == null)
                        Console.WriteLine(go.name);
                return false;
        }
        string answer = ConsoleHook != null ? ConsoleHook(line) : "console: " + line;
        if (!string.IsNullOrEmpty(answer))
            Console.WriteLine(answer);
        return false;
    }

    static bool IsHow(string s) => s == "down" || s == "up" || s == "press";

    /// down or up sets the state; press holds it down for one frame, then lets go (the caller's frame sees it up).
    static bool Press(Action<bool> set, string how)
    {
        set(how != "up");
        if (how == "press")
        {
            EngineLoop.Step(Frame);
            set(false);
        }
        return false;
    }

    static int MouseButton(string name) => name == "right" ? 1 : name == "middle" ? 2 : 0;

    static float Float(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

    /// Prints a value of the named object as an inspector shows it: "Component.member.member" (fields or properties,
    /// private too; a member after a list is read from each element); "Component[1]" is the second one of that type;
    /// "GameObject.member" reads the object itself.
    static void Show(string name, string path)
    {
        string[] members = path.Split('.');
        GameObject go = GameObject.Find(name);
        string[] type = members[0].Split('[', ']');
        object value = go == null || members[0] == "GameObject" ? go : Array.FindAll(go.GetComponents<Component>(), c => c.GetType().Name == type[0])
            .ElementAtOrDefault(type.Length > 1 ? int.Parse(type[1]) : 0);
        for (int i = 1; i < members.Length && value != null; i++)
            value = value is System.Collections.ICollection list
                ? System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>(list), e => Member(e, members[i])))
                : Member(value, members[i]);
        if (value is System.Collections.ICollection items)
            value = "[" + string.Join(", ", System.Linq.Enumerable.Cast<object>(items)) + "]";
        Console.WriteLine(name + " " + path + " = " + (value ?? "null"));
    }

    static object Member(object value, string member)
    {
        const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
        for (Type t = value?.GetType(); t != null; t = t.BaseType)
        {
            System.Reflection.FieldInfo field = t.GetField(member, all);
            if (field != null)
                return field.GetValue(value);
            System.Reflection.PropertyInfo property = t.GetProperty(member, all);
            if (property != null)
                return property.GetValue(value);
        }
        return null;
    }

    /// What is on screen: each active object with an enabled component that has a public string `text` property, and each
    /// enabled Image that shows a sprite (its sprite's name and its size in pixels).
    static void PrintScreen()
    {
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is UnityEngine.UI.Image image && image.enabled && image.sprite != null)
                    Console.WriteLine(go.name + ": [" + image.sprite.name + "] " + image.rectTransform.rect.width + "x" + image.rectTransform.rect.height);
                System.Reflection.PropertyInfo p = c.GetType().GetProperty("text", typeof(string));
                if (p == null || !p.CanRead || (c is Behaviour b && !b.enabled) || string.IsNullOrEmpty((string)p.GetValue(c)))
                    continue;
                Console.WriteLine(go.name + ": " + p.GetValue(c));
            }
        }
    }
}
