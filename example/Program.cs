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

    public static int Main(string[] args)
    {
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("loaded " + scene.name);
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
                GameObject animated = GameObject.Find(arg);
                if (animated == null)
                    Console.WriteLine("no active object " + arg);
                else
                    animated.SendMessage(how);
                return false;
            case "inspect":
                Inspect(arg, how, w.Length > 3 ? w[3] : null);
                return false;
            case "task":
                RunTask(w);
                return false;
            case "choose":
                GameObject list = GameObject.Find(arg);
                TMPro.TMP_Dropdown dropdown = list != null ? list.GetComponent<TMPro.TMP_Dropdown>() : null;
                string option = string.Join(" ", w, 2, w.Length - 2);
                int index = dropdown != null ? dropdown.options.FindIndex(o => o.text == option) : -1;
                if (dropdown == null)
                    Console.WriteLine("no dropdown " + arg);
                else if (index < 0)
                    Console.WriteLine("no option " + option + " in " + arg);
                else
                    dropdown.value = index;
                return false;
            case "objects":
                foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                    if (go.transform.parent == null)
                        Console.WriteLine(go.name);
                return false;
        }
        // Lines that are not engine input go to the scene's Quantum Console; its answer is printed.
        string answer = QFSW.QC.QuantumConsole.Instance != null
            ? QFSW.QC.QuantumConsole.Instance.InvokeCommand(line) : "console: no Quantum Console in this scene";
        if (!string.IsNullOrEmpty(answer))
            Console.WriteLine(answer);
        return false;
    }

    /// The NodeCanvas graph's part: makes the named action task, sets its fields from name/value pairs (a blackboard
    /// parameter's own value, no longer bound to a variable; a GameObject is a prefab or an active object by that name), and
    /// runs it on the object's blackboard once a frame until it ends; an exception is logged, as the engine logs one from
    /// game code, and ends the task. A field the task lacks or a value that does not parse is told, and the task not run.
    static void RunTask(string[] w)
    {
        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == w[1] && typeof(NodeCanvas.Framework.ActionTask).IsAssignableFrom(t));
        GameObject agent = GameObject.Find(w.Length > 2 ? w[2] : "");
        if (type == null || agent == null)
        {
            Console.WriteLine("task: no task " + w[1] + " or no object " + (w.Length > 2 ? w[2] : ""));
            return;
        }
        NodeCanvas.Framework.ActionTask task = (NodeCanvas.Framework.ActionTask)Activator.CreateInstance(type);
        for (int i = 3; i + 1 < w.Length; i += 2)
        {
            System.Reflection.FieldInfo f = type.GetField(w[i]);
            if (f == null)
            {
                Console.WriteLine("task: " + w[1] + " has no field " + w[i]);
                return;
            }
            NodeCanvas.Framework.BBParameter parameter = f.GetValue(task) as NodeCanvas.Framework.BBParameter;
            Type valueType = parameter != null ? parameter.varType : f.FieldType;
            object value;
            try
            {
                value = Parse(w[i + 1], valueType);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                Console.WriteLine("task: " + w[i + 1] + " is no " + valueType.Name + " for " + w[i]);
                return;
            }
            if (parameter != null)
            {
                parameter.name = "";
                f.FieldType.GetProperty("value").SetValue(parameter, value);
            }
            else
                f.SetValue(task, value);
        }
        new GameObject("Task " + w[1]).AddComponent<TaskRunner>().Run(task, agent.transform, agent.GetComponentInParent<NodeCanvas.Framework.Blackboard>());
    }

    static object Parse(string s, Type type) => type == typeof(GameObject) ? Prefab.Get(s) ?? GameObject.Find(s) ?? throw new ArgumentException(s)
        : type.IsEnum ? Enum.Parse(type, s) : Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);

    class TaskRunner : MonoBehaviour
    {
        NodeCanvas.Framework.ActionTask task;
        Component agent;
        NodeCanvas.Framework.Blackboard blackboard;

        public void Run(NodeCanvas.Framework.ActionTask t, Component a, NodeCanvas.Framework.Blackboard b)
        {
            task = t;
            agent = a;
            blackboard = b;
            bool ended = true;
            try
            {
                Console.WriteLine("task " + task.name + " " + task.Execute(agent, blackboard));
                ended = task.status != NodeCanvas.Framework.Status.Running;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            // A task that ended on its first tick has said its result.
            if (ended)
            {
                enabled = false;
                Destroy(gameObject);
            }
        }

        void Update()
        {
            if (task.status != NodeCanvas.Framework.Status.Running || task.Execute(agent, blackboard) != NodeCanvas.Framework.Status.Running)
            {
                Console.WriteLine("task " + task.name + " " + task.status);
                Destroy(gameObject);
            }
        }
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

    /// The inspector's view of one component: the object's position and active state, then the component's public fields
    /// (only the named one when given). The object may be a path ("Root/Child"); "Component[1]" is the second component
    /// of that type; the field may be a path of fields or properties ("itemFirearmRef.ammo"), a member after a list being
    /// read from each element.
    static void Inspect(string objectName, string componentName, string field)
    {
        GameObject go = objectName.Contains("/") ? GameObject.Find(objectName) : Array.Find(Object.FindObjectsOfType<GameObject>(true), g => g.name == objectName);
        if (go == null)
        {
            Console.WriteLine("no object " + objectName);
            return;
        }
        Console.WriteLine(go.name + " active=" + go.activeInHierarchy + " position=" + go.transform.position);
        string[] type = componentName.Split('[', ']');
        Component c = Array.FindAll(go.GetComponents<Component>(), k => k.GetType().Name == type[0]).ElementAtOrDefault(type.Length > 1 ? int.Parse(type[1]) : 0);
        if (c == null)
            return;
        if (field != null && field.Contains('.') || field != null && c.GetType().GetField(field) == null)
        {
            object v = c;
            foreach (string member in field.Split('.'))
                v = v is System.Collections.IList list ? list.Cast<object>().Select(x => Member(x, member)).ToList() : Member(v, member);
            Console.WriteLine("  " + componentName + "." + field + " = " + Show(v));
            return;
        }
        foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
            if (field == null || f.Name == field)
                Console.WriteLine("  " + componentName + "." + f.Name + " = " + Show(f.GetValue(c)));
    }

    static object Member(object value, string member)
    {
        const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
        for (Type t = value?.GetType(); t != null; t = t.BaseType)
        {
            System.Reflection.FieldInfo f = t.GetField(member, all);
            if (f != null)
                return f.GetValue(value);
            System.Reflection.PropertyInfo p = t.GetProperty(member, all);
            if (p != null)
                return p.GetValue(value);
        }
        return null;
    }

    static string Show(object v)
    {
        if (v == null || v is string)
            return v == null ? "null" : (string)v;
        if (v is Object o)
            return o == null ? "null" : o.name;
        if (v is System.Collections.IEnumerable list)
        {
            System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
            foreach (object x in list)
                items.Add(Show(x));
            return "[" + string.Join(", ", items) + "]";
        }
        if (v.GetType().IsClass && v.GetType().Namespace != "System" && v.GetType().IsDefined(typeof(SerializableAttribute), false))
            return "{" + string.Join(", ", Array.ConvertAll(v.GetType().GetFields(), f => f.Name + "=" + Show(f.GetValue(v)))) + "}";
        return v.ToString();
    }

    /// What is on screen: each active object with an enabled component that has a public string `text` property that is
    /// not empty, and each enabled Image that shows a sprite (its sprite's name and its size in pixels).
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
