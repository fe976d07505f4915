// The start: a console player that does the engine's part for the game. It builds what the first scene held,
// runs the frames and turns typed commands into taps on the handlers that the prefabs' buttons are wired to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Builds the first scene: the Canvas, the camera, the confetti and the managers, then the main menu.
    /// </summary>
    public static void BuildScene()
    {
        new GameObject("Canvas");
        new GameObject("Main Camera").AddComponent<CameraShake>();
        new GameObject("Particles").transform.SetParent(new GameObject("Confetti").transform, false);

        Manager<GlobalData>(null);
        Manager<SoundManager>(null);
        Manager<AchievementManager>(null);
        Manager<PowersDataManager>(null);
        Manager<GameManager>(null);
        Manager<DollarHandler>("Canvas");
        Manager<LevelHazardsManager>("Canvas");
        Manager<CoinFall>(null);
        Manager<BGScript>(null);
        Manager<AudioPlayer>(null);
        Manager<DailyBonus>(null);
        Manager<AdManager>(null);
        Manager<Purchaser>(null);

        MainMenu.ShowPanel();
        Engine.Run(2);
    }

    // A manager comes from its prefab where it holds inspector data, else it is a bare object.
    static void Manager<T>(string parent) where T : Component
    {
        GameObject prefab = Resources.Load("Managers/" + typeof(T).Name) as GameObject;
        GameObject obj;
        if (prefab != null)
        {
            obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
            obj.name = typeof(T).Name;
        }
        else
        {
            obj = new GameObject(typeof(T).Name);
            obj.AddComponent<T>();
        }
        if (parent != null)
        {
            obj.transform.SetParent(GameObject.Find(parent).transform, false);
        }
    }

    /// <summary>
    /// What the player sees: each active panel under the Canvas, bottom to top, with its active texts and
    /// the buttons that are locked.
    /// </summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        Transform canvas = GameObject.Find("Canvas").transform;
        for (int i = 0; i < canvas.childCount; i++)
        {
            Transform panel = canvas.GetChild(i);
            if (!panel.gameObject.activeInHierarchy)
                continue;
            sb.AppendLine("[" + panel.name + "]");
            foreach (Transform t in Walk(panel))
            {
                Text text = t.GetComponent<Text>();
                if (text != null && text.enabled && text.text != null && text.text.Trim() != string.Empty)
                    sb.AppendLine("  " + Path(panel, t) + ": " + text.text.Replace("\n", " / "));
                Button button = t.GetComponent<Button>();
                if (button != null && !button.interactable)
                    sb.AppendLine("  " + Path(panel, t) + " [locked]");
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Runs one command line; false when the game should end.
    /// </summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        try
        {
            switch (words[0])
            {
                case "quit":
                    Engine.Quit();
                    return false;
                case "screen":
                    break;
                case "wait":
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(words[1], words.Skip(2).ToArray());
                    break;
                default:
                    Console.Error.WriteLine("unknown command: " + words[0]);
                    return true;
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e));
        }
        Engine.Step();
        Console.WriteLine("> " + line.Trim());
        Console.Write(Screen());
        if (Engine.QuitRequested)
        {
            Engine.Quit();
            return false;
        }
        return true;
    }

    /// <summary>
    /// A tap on a button wired to the handler: "Method" on the topmost active component under the Canvas
    /// that has it (else any active object), or "Type.Method", a static method or one on that type.
    /// </summary>
    public static void Click(string handler, params string[] args)
    {
        string typeName = null;
        string method = handler;
        if (handler.Contains("."))
        {
            typeName = handler.Substring(0, handler.IndexOf('.'));
            method = handler.Substring(handler.IndexOf('.') + 1);
        }
        if (typeName != null)
        {
            Type type = typeof(GlobalData).Assembly.GetType(typeName);
            if (type == null)
                throw new ArgumentException("no type " + typeName);
            MethodInfo staticMethod = Find(type, method, args.Length, BindingFlags.Public | BindingFlags.Static);
            if (staticMethod != null)
            {
                Call(staticMethod, null, args);
                return;
            }
        }
        List<MonoBehaviour> candidates = Walk(GameObject.Find("Canvas").transform)
            .SelectMany(t => t.GetComponents<MonoBehaviour>()).ToList();
        candidates.Reverse();
        candidates.AddRange(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>());
        foreach (MonoBehaviour component in candidates)
        {
            // A locked button does not answer a tap.
            Button button = component.GetComponent<Button>();
            if (!component.enabled || (button != null && !button.interactable)
                || (typeName != null && component.GetType().Name != typeName))
                continue;
            MethodInfo info = Find(component.GetType(), method, args.Length, BindingFlags.Public | BindingFlags.Instance);
            if (info != null)
            {
                Call(info, component, args);
                return;
            }
        }
        throw new ArgumentException("nothing on screen answers " + handler);
    }

    static MethodInfo Find(Type type, string name, int argCount, BindingFlags flags)
    {
        return type.GetMethods(flags).FirstOrDefault(m => m.Name == name
            && m.GetParameters().Count(p => !p.HasDefaultValue) <= argCount && argCount <= m.GetParameters().Length);
    }

    static void Call(MethodInfo info, object target, string[] args)
    {
        ParameterInfo[] parameters = info.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            values[i] = i < args.Length
                ? Convert.ChangeType(args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture)
                : parameters[i].DefaultValue;
        }
        info.Invoke(target, values);
    }

    static IEnumerable<Transform> Walk(Transform root)
    {
        yield return root;
        for (int i = 0; i < root.childCount; i++)
        {
            if (!root.GetChild(i).gameObject.activeSelf)
                continue;
            foreach (Transform t in Walk(root.GetChild(i)))
                yield return t;
        }
    }

    static string Path(Transform panel, Transform t)
    {
        string path = t.name;
        for (Transform p = t.parent; t != panel && p != panel; p = p.parent)
            path = p.name + "/" + path;
        return path;
    }

    public static int Main()
    {
        BuildScene();
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Execute(line))
                return 0;
        }
        Engine.Quit();
        return 0;
    }
}
