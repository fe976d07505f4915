// The start: a console player that does the engine's part for the game. It builds what the first scene held,
// runs the frames and turns typed commands into taps on the buttons, which run the handlers that their prefabs wire.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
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
        GameObject particles = new GameObject("Particles");
        particles.transform.SetParent(new GameObject("Confetti").transform, false);
        particles.SetActive(false);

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
    /// What the player sees: each active panel under the Canvas, bottom to top, with its active texts and its
    /// buttons (locked ones marked) that are on screen, and what can be dragged, with its position.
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
                if (t.GetComponent<EventTrigger>() != null)
                    sb.AppendLine("  " + Path(panel, t) + " [drag] x: " + (int)Math.Round(t.GetComponent<RectTransform>().anchoredPosition.x));
                if (!OnScreen(t))
                    continue;
                Text text = t.GetComponent<Text>();
                if (text != null && text.enabled && text.text != null && text.text.Trim() != string.Empty)
                    sb.AppendLine("  " + Path(panel, t) + ": " + text.text.Replace("\n", " / "));
                Button button = t.GetComponent<Button>();
                if (button != null && button.enabled)
                    sb.AppendLine("  " + Path(panel, t) + (button.interactable ? " [button]" : " [locked]"));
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
        Console.WriteLine("> " + line.Trim());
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
                    if (!Click(string.Join(" ", words.Skip(1))))
                        Console.WriteLine("nothing answers a tap on " + string.Join(" ", words.Skip(1)));
                    break;
                case "drag":
                    if (!Drag(float.Parse(words[1], CultureInfo.InvariantCulture)))
                        Console.WriteLine("nothing here can be dragged");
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
        Console.Write(Screen());
        if (Engine.QuitRequested)
        {
            Engine.Quit();
            return false;
        }
        return true;
    }

    // The panels that nothing in the game opens.
    static readonly string[] unopenedPanels = { "ExitPopUp", "KeepEarningPopUp", "AssetPanelScript" };

    /// <summary>
    /// A tap at a path as the screen prints it, in the topmost open panel that has it; "Type.ShowPanel" opens
    /// a panel that nothing in the game opens. False when nothing answers.
    /// </summary>
    public static bool Click(string path)
    {
        string typeName = path.EndsWith(".ShowPanel") ? path.Substring(0, path.Length - ".ShowPanel".Length) : null;
        if (unopenedPanels.Contains(typeName))
        {
            MethodInfo showPanel = typeof(GlobalData).Assembly.GetType(typeName).GetMethod("ShowPanel");
            showPanel.Invoke(null, showPanel.GetParameters().Select(p => p.DefaultValue).ToArray());
            return true;
        }
        Transform found = Topmost((panel, t) => OnScreen(t) && Path(panel, t) == path);
        return found != null && Press(found.gameObject);
    }

    /// <summary>
    /// A tap on an object where it is: it answers as Press does, when it is on screen and not covered.
    /// </summary>
    public static bool Tap(GameObject obj)
    {
        return OnScreen(obj.transform) && Topmost((panel, t) => t == obj.transform) != null && Press(obj);
    }

    // The object's button runs the handlers that its prefab wires, when it is shown and interactable.
    static bool Press(GameObject obj)
    {
        Button button = obj.GetComponent<Button>();
        if (button == null || !button.enabled || !button.interactable || !obj.activeInHierarchy)
            return false;
        button.onClick.Invoke();
        return true;
    }

    /// <summary>
    /// A drag on the topmost open panel's draggable content: pointer down, the content moved DX, pointer up.
    /// </summary>
    public static bool Drag(float dx)
    {
        Transform found = Topmost((panel, t) => t.GetComponent<EventTrigger>() != null);
        if (found == null)
            return false;
        EventTrigger trigger = found.GetComponent<EventTrigger>();
        RectTransform content = found.GetComponent<RectTransform>();
        trigger.pointerDown.Invoke();
        content.anchoredPosition = new Vector2(content.anchoredPosition.x + dx, content.anchoredPosition.y);
        trigger.pointerUp.Invoke();
        return true;
    }

    // The first shown object that matches, in the topmost open panel under the Canvas that has one, as
    // Unity's raycaster gives a tap: a full-screen image catches every tap on what is drawn before it (siblings
    // in order, children over their parent).
    static Transform Topmost(Func<Transform, Transform, bool> match)
    {
        Transform canvas = GameObject.Find("Canvas").transform;
        for (int i = canvas.childCount - 1; i >= 0; i--)
        {
            Transform panel = canvas.GetChild(i);
            if (!panel.gameObject.activeSelf)
                continue;
            List<Transform> drawn = Walk(panel).ToList();
            int cover = drawn.FindLastIndex(IsFullScreen);
            Transform found = drawn.Skip(Math.Max(cover, 0)).FirstOrDefault(t => match(panel, t));
            if (found != null || cover >= 0)
                return found;
        }
        return null;
    }

    // A shown image whose rectangle stretches over its parent.
    static bool IsFullScreen(Transform t)
    {
        Image image = t.GetComponent<Image>();
        RectTransform rect = (RectTransform)t;
        return image != null && image.enabled && rect.anchorMin == new Vector2(0, 0) && rect.anchorMax == new Vector2(1, 1);
    }

    /// <summary>
    /// Whether an object is on screen: the screen is 1920 wide, centred on x 0.
    /// </summary>
    public static bool OnScreen(Transform t)
    {
        return Math.Abs(t.position.x) <= 960;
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
