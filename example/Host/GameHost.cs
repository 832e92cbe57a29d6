// The host: plays Unity's part for the game. It points the game at the server stand-in, builds the scenes the game
// asks for, runs the player loop and turns input lines into the clicks, touches and console lines a player makes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using AutoGenerate.DataParserHelper;
using UnityEngine;

public sealed class HostOptions
{
    public string ServerHost = "127.0.0.1";
    public int ServerPort = 8081;
    public string DataPath = "host-data";
    public string ResourcesPath = FindResources();
    public string FirstScene = SceneBuilder.StartScene;
    public bool Tutorial;

    /// <summary>The repo's Resources folder (the tables are built into it), looked for upward from the program.</summary>
    static string FindResources()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string candidate = Path.Combine(dir.FullName, "Resources");
            if (Directory.Exists(Path.Combine(candidate, "DataBase")))
            {
                return candidate;
            }
        }
        return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
    }

    /// <summary>Reads `--server host:port`, `--data dir`, `--resources dir`, `--scene name`, `--tutorial on|off`.</summary>
    public static HostOptions Parse(string[] args)
    {
        var options = new HostOptions();
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("an option without its value: " + args[args.Length - 1]);
        }
        for (int i = 0; i < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--server":
                    int colon = value.LastIndexOf(':');
                    options.ServerHost = colon < 0 ? value : value.Substring(0, colon);
                    if (colon >= 0)
                    {
                        options.ServerPort = int.Parse(value.Substring(colon + 1), CultureInfo.InvariantCulture);
                    }
                    break;
                case "--data":
                    options.DataPath = value;
                    break;
                case "--resources":
                    options.ResourcesPath = value;
                    break;
                case "--scene":
                    options.FirstScene = value;
                    break;
                case "--tutorial":
                    options.Tutorial = value == "on";
                    break;
                default:
                    throw new ArgumentException("unknown option " + args[i]);
            }
        }
        if (!SceneBuilder.IsKnown(options.FirstScene))
        {
            throw new ArgumentException("unknown scene " + options.FirstScene);
        }
        return options;
    }
}

public sealed class GameHost
{
    public const int FramesPerSecond = 30;

    readonly HostOptions _options;
    readonly SceneBuilder _scenes = new SceneBuilder();
    int _waitFrames;
    bool _paused;

    public GameHost(HostOptions options)
    {
        _options = options;
    }

    public bool Quit { get; private set; }
    public long Frame { get; private set; }

    /// <summary>Sets the engine up, points the game at the server stand-in and builds the first scene.</summary>
    public void Start()
    {
        // A start is a cold one, also after an earlier run in the same process (tests): the engine holds nothing and
        // the game logs in anew.
        Engine.Reset();
        Level.bNeedLogin = true;
        PlayerNetStateManager.getInstance().IsLoginInSuccess = false;
        Directory.CreateDirectory(_options.DataPath);
        Engine.PersistentDataPath = Path.GetFullPath(_options.DataPath);
        Engine.ResourcesPath = Path.GetFullPath(_options.ResourcesPath).TrimEnd(Path.DirectorySeparatorChar);
        // Application.dataPath is the folder holding Resources (Unity's Assets): the map editor saves its maps there.
        Engine.DataPath = Path.GetDirectoryName(Engine.ResourcesPath);
        Engine.SetPlatform(RuntimePlatform.WindowsPlayer, false);
        Engine.SetScreenSize(960, 640);
        Engine.SceneBuilder = _scenes.Build;
        // Unity's editor made the table files from the rows; here the host does (nothing when they are up to date).
        if (Directory.Exists(Path.Combine(Engine.ResourcesPath, TableDataBuilder.RowsFolder)))
        {
            TableDataBuilder.Update(Engine.ResourcesPath);
        }
        // The stage maps too (the game's map editor saved them in Unity).
        StageMaps.Update(Engine.ResourcesPath);

        // Every server address of the game is a setting: all of them name the stand-in, none the code's fixed ones.
        foreach (ConfigManager.ServerList server in ConfigManager.IPDictionary.Keys.ToList())
        {
            ConfigManager.IPDictionary[server] = _options.ServerHost;
        }
        ConfigManager.Port = _options.ServerPort.ToString(CultureInfo.InvariantCulture);
        PlatformConfig.AccountServerUrl = "http://" + _options.ServerHost + ":" + ConfigManager.Port;

        // The Apple channel: its login is the game's own account-id service, no SDK, no key; its store answers unpaid.
        PlatformManager.CurrentPlatform = PlatformManager.PlatformTypeDefine.Apple;
        // Tables from the Resources folder, not the server list (whose backup addresses are the code's fixed ones).
        ConfigManager.Instance.bUseServerList = false;
        // The scene's switch for the scripted events (the tutorial a new player starts with).
        ConfigManager.Instance.DebugGameEventHelp = _options.Tutorial;

        Engine.LoadLevel(_options.FirstScene);
    }

    /// <summary>Runs one frame of the player loop.</summary>
    public void Step()
    {
        Engine.Step(1f / FramesPerSecond);
        Frame++;
        if (Engine.QuitRequested)
        {
            Quit = true;
        }
    }

    /// <summary>Runs frames until the condition holds or the time is up (in real time, 30 frames a second).</summary>
    public bool RunUntil(Func<bool> done, TimeSpan timeout)
    {
        var clock = Stopwatch.StartNew();
        long first = Frame;
        while (!done())
        {
            if (clock.Elapsed > timeout)
            {
                return false;
            }
            StepInRealTime(clock, first);
        }
        return true;
    }

    /// <summary>Runs the player loop in real time and feeds it the input lines until `quit` or the input ends.</summary>
    public void Run(TextReader input, TextWriter output)
    {
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        var clock = Stopwatch.StartNew();
        long first = Frame;
        while (!Quit)
        {
            while (_waitFrames == 0 && !Quit && lines.TryTake(out string line))
            {
                output.Write(Execute(line));
                output.Flush();
            }
            if (_waitFrames == 0 && lines.IsCompleted)
            {
                break;
            }
            if (_paused)
            {
                // a paused device runs no frame (a wait still passes, a frame's time at a time); the frames' clock
                // starts again when it resumes
                Thread.Sleep(1000 / FramesPerSecond);
                clock.Restart();
                first = Frame;
            }
            else
            {
                StepInRealTime(clock, first);
            }
            if (_waitFrames > 0)
            {
                _waitFrames--;
            }
        }
        Shutdown();
    }

    /// <summary>Quits as Unity does (OnApplicationQuit: the game saves and says goodbye to the server), then
    /// runs frames until the last messages are answered.</summary>
    public void Shutdown()
    {
        Engine.Quit();
        RunUntil(() => NetMessageCenter.Instance.IsAllMsgReceived() || !NetMessageCenter.Instance.IsOK(), TimeSpan.FromSeconds(3));
    }

    // One frame, then a wait until the frame's time (counted from the clock's start at frame `first`) has come.
    void StepInRealTime(Stopwatch clock, long first)
    {
        Step();
        long due = (Frame - first) * 1000 / FramesPerSecond;
        long wait = due - clock.ElapsedMilliseconds;
        if (wait > 0)
        {
            Thread.Sleep((int)wait);
        }
    }

    /// <summary>Carries out one input line; returns what it prints.</summary>
    public string Execute(string line)
    {
        string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        try
        {
            switch (words[0])
            {
                case "click":
                    GameObject target = FindObject(rest);
                    if (target == null)
                    {
                        return "no object " + rest + "\n";
                    }
                    return UICamera.Click(target) ? string.Empty : "not clickable now: " + rest + "\n";
                case "touch":
                    string[] xy = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    var point = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                    // the pointer goes where the touch is for a frame, as with drag (the map editor's placing
                    // follows it); then as a finger: down, held for a frame (the scene picks the point under it), up
                    Engine.SetMouse(point);
                    Step();
                    if (!UICamera.Press(0, point, null))
                    {
                        return "no touch now\n";
                    }
                    Engine.SetMouseButton(0, true);
                    Step();
                    Engine.SetMouseButton(0, false);
                    UICamera.Release(0, point);
                    return string.Empty;
                case "drag":
                    // a press on the world, a move in small steps (the game sees each) and a release
                    float[] p = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                        .Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    var from = new Vector2(p[0], p[1]);
                    var to = new Vector2(p[2], p[3]);
                    Engine.SetMouse(from);
                    if (!UICamera.Press(0, from, null))
                    {
                        return "no touch now\n";
                    }
                    int steps = Mathf.Max(1, Mathf.CeilToInt((to - from).magnitude / 4f));
                    for (int i = 1; i <= steps; i++)
                    {
                        Vector2 at = from + (to - from) * ((float)i / steps);
                        Engine.SetMouse(at);
                        UICamera.Drag(0, at);
                    }
                    UICamera.Release(0, to);
                    return string.Empty;
                case "gm":
                    // The console's command is "gm" (GMCommands); `gm Rich` and `gm gm Rich` both run it.
                    return DebugConsole.Execute(rest.StartsWith("gm ", StringComparison.Ordinal) ? rest : "gm " + rest) + "\n";
                case "type":
                case "submit":
                    string[] pathText = rest.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                    GameObject input = FindObject(pathText[0]);
                    if (input == null)
                    {
                        return "no object " + pathText[0] + "\n";
                    }
                    return words[0] == "type" ? Type(input, pathText.Length > 1 ? pathText[1] : string.Empty) : Submit(input);
                case "frames":
                    _waitFrames = Math.Max(0, int.Parse(rest, CultureInfo.InvariantCulture));
                    return string.Empty;
                case "show":
                    return Show();
                case "pause":
                case "resume":
                    // the device's home button and the way back: OnApplicationPause to the game's objects; the game
                    // times the pause by the wall clock, and no frame runs until it resumes
                    _paused = words[0] == "pause";
                    Engine.Pause(_paused);
                    return string.Empty;
                case "quit":
                    Quit = true;
                    return string.Empty;
                default:
                    return "commands: click <path> (as show prints it) | touch <x> <y> (screen pixels of 960x640, from the bottom left)"
                        + " | drag <x1> <y1> <x2> <y2> (press, move, release) | type <path> <text> (into an input) | submit <path> (Enter on an input)"
                        + " | gm <command> | frames <n> (the next lines wait n frames) | pause | resume (the home button and back) | show | quit\n";
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "bad line: " + line + "\n";
        }
    }

    /// <summary>The keyboard: the text goes into the input at the path (its UIInput, else the label the input shows).</summary>
    static string Type(GameObject input, string text)
    {
        UIInput[] inputs = input.GetComponents<UIInput>();
        if (inputs.Length > 0)
        {
            inputs[0].text = text;
        }
        else
        {
            input.GetComponent<UILabel>().text = text;
        }
        return string.Empty;
    }

    /// <summary>Enter on the input at the path: as NGUI's UIInput does, the selected input shows its caret at the end
    /// of its label and sends OnSubmit to its receiver, the view that holds it.</summary>
    static string Submit(GameObject input)
    {
        UILabel label = input.GetComponent<UILabel>();
        string text = label.text;
        label.text = text + "|";
        for (Transform t = input.transform; t != null; t = t.parent)
        {
            t.gameObject.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
        }
        label.text = text;
        return string.Empty;
    }

    /// <summary>An object by its path from a scene root, from the views' parent or from the UI camera (message boxes).</summary>
    static GameObject FindObject(string path)
    {
        GameObject found = path.Contains('[') ? null : GameObject.Find(path);
        if (found != null || UIManager.Instance == null)
        {
            return found;
        }
        foreach (Transform parent in new[] { UIManager.Instance.uiRoot.transform.Find("Camera/Anchor"), UIManager.Instance.uiCamera.transform })
        {
            Transform child = parent != null ? FindChild(parent, path) : null;
            if (child != null)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    // Transform.Find, where a part `name[i]` picks the i-th (from 0) of the children that share that name (as `show` prints them).
    static Transform FindChild(Transform parent, string path)
    {
        foreach (string part in path.Split('/'))
        {
            int open = part.LastIndexOf('[');
            if (open < 0 || !part.EndsWith("]", StringComparison.Ordinal))
            {
                // (not Transform.Find, which makes the child a placeholder lacks: a click on it would be taken for nothing)
                parent = SameNamed(parent, part).FirstOrDefault();
            }
            else
            {
                string name = part.Substring(0, open);
                int index = int.Parse(part.Substring(open + 1, part.Length - open - 2), CultureInfo.InvariantCulture);
                parent = SameNamed(parent, name).ElementAtOrDefault(index);
            }
            if (parent == null)
            {
                return null;
            }
        }
        return parent;
    }

    static List<Transform> SameNamed(Transform parent, string name)
    {
        var list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == name)
            {
                list.Add(parent.GetChild(i));
            }
        }
        return list;
    }

    /// <summary>The screen: the active labels, sprites (those that show one), sliders and input fields of every UI root the player
    /// sees, by path: under the game's UI each under its view (or the message box it belongs to); the UI in the world
    /// (the build menu) and the loading screen (with a message box on it) each whole, from its scene root; and the
    /// text effects.</summary>
    public static string Show()
    {
        var groups = new List<Transform>();
        var lines = new Dictionary<Transform, StringBuilder>();
        void Add(Transform group, Transform widget, string what)
        {
            if (group == null)
            {
                return;
            }
            if (!lines.ContainsKey(group))
            {
                groups.Add(group);
                lines[group] = new StringBuilder();
            }
            lines[group].Append("  ").Append(PathOf(widget, group)).Append(what).Append("\n");
        }
        void AddWidgets(Transform root, Func<Transform, Transform> groupOf)
        {
            foreach (UILabel label in root.GetComponentsInChildren<UILabel>(false))
            {
                Add(groupOf(label.transform), label.transform, " label \"" + label.text + "\"");
            }
            foreach (UISprite sprite in root.GetComponentsInChildren<UISprite>(false))
            {
                if (!string.IsNullOrEmpty(sprite.spriteName))
                {
                    Add(groupOf(sprite.transform), sprite.transform, " sprite " + sprite.spriteName);
                }
            }
            foreach (UISlider slider in root.GetComponentsInChildren<UISlider>(false))
            {
                Add(groupOf(slider.transform), slider.transform, " slider " + slider.sliderValue.ToString("0.###", CultureInfo.InvariantCulture));
            }
            foreach (UIInput input in root.GetComponentsInChildren<UIInput>(false))
            {
                Add(groupOf(input.transform), input.transform, " input \"" + input.text + "\"");
            }
        }
        if (UIManager.Instance != null)
        {
            Transform root = UIManager.Instance.uiRoot.transform;
            AddWidgets(root, widget => GroupOf(widget, root));
            // The story card of the tutorial (its art, the cards, is blank): a click on it goes on.
            foreach (CardEvent card in UnityEngine.Object.FindObjectsOfType(typeof(CardEvent)))
            {
                if (card.SetCardEventStart)
                {
                    Add(GroupOf(card.transform, root), card.transform, " story card: click it to go on");
                }
            }
        }
        foreach (LeUIRoot worldUi in UnityEngine.Object.FindObjectsOfType(typeof(LeUIRoot)))
        {
            // (the text effects in the world are printed each on its own, below)
            AddWidgets(worldUi.transform, widget => InEffect(widget) ? null : worldUi.transform);
        }
        foreach (ViewLoading loading in UnityEngine.Object.FindObjectsOfType(typeof(ViewLoading)))
        {
            if (loading.uiRoot != null && loading.uiRoot.gameObject.activeInHierarchy)
            {
                AddWidgets(loading.transform, widget => loading.transform);
            }
        }
        // Text the game throws on the screen or over the world (LeTextAnimatorManager) lives outside the UI root.
        foreach (LeTextAnimator effect in UnityEngine.Object.FindObjectsOfType(typeof(LeTextAnimator)))
        {
            foreach (UILabel label in effect.GetComponentsInChildren<UILabel>(false))
            {
                Add(effect.transform, label.transform, " label \"" + label.text + "\"");
            }
        }
        if (UIManager.Instance == null && groups.Count == 0)
        {
            return "no interface in this scene\n";
        }
        var text = new StringBuilder(MapView.Show());
        foreach (Transform group in groups)
        {
            text.Append("[").Append(group.name).Append("]\n").Append(lines[group]);
        }
        return text.ToString();
    }

    // Whether a widget belongs to a text effect (GetComponents, which makes nothing on a placeholder).
    static bool InEffect(Transform widget)
    {
        for (Transform t = widget; t != null; t = t.parent)
        {
            if (t.GetComponents<LeTextAnimator>().Length > 0)
            {
                return true;
            }
        }
        return false;
    }

    // The nearest view above a widget, else the object below the UI camera that holds it. (GetComponents, which
    // unlike GetComponent makes nothing on a placeholder.)
    static Transform GroupOf(Transform widget, Transform root)
    {
        Transform top = widget;
        for (Transform t = widget; t != null && t != root; t = t.parent)
        {
            if (t.GetComponents<ViewBase>().Length > 0)
            {
                return t;
            }
            if (t.parent != null && (t.parent.GetComponents<Camera>().Length > 0 || t.parent.name == "Anchor"))
            {
                return t;
            }
            top = t;
        }
        return top;
    }

    static string PathOf(Transform t, Transform group)
    {
        var parts = new List<string>();
        for (Transform p = t; p != null && p != group.parent; p = p.parent)
        {
            List<Transform> twins = p.parent != null ? SameNamed(p.parent, p.name) : null;
            parts.Insert(0, twins != null && twins.Count > 1 ? p.name + "[" + twins.IndexOf(p) + "]" : p.name);
        }
        return string.Join("/", parts);
    }
}
