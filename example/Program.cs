// Host program (not a stand-in): registers the scenes and prefabs, loads "Start", then runs frames at
// a fixed step and passes the player's actions, read from standard input one a line, to the game.
//
//   dotnet run --project example [-- --save <folder>] [--au-check]
//   (or env GAME_SAVE_DIR, default ./save; GAME_AU_CHECK=1 builds Start with its licence check on)
//
// Commands: wait <seconds> | click <name> | drag <name> x1 y1 x2 y2 | tap <name> x y | escape |
//           show | load <scene> | quit | # comment
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program {
    const float FrameStep = 1f / 60f;
    const int DragSteps = 5;

    static int Main(string[] args) {
        // GAME_SAVE_DIR is the starting value; a folder given on the command line replaces it.
        string saveDir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        for (int i = 0; i < args.Length; ++i) {
            if (args[i] == "--au-check") {
                MainScenes.EnableAuCheck = true;
            } else if ((args[i] == "--save" || args[i] == "-s") && i + 1 < args.Length) {
                saveDir = args[++i];
            } else if (args[i] == "--help" || args[i] == "-h") {
                PrintHelp();
                return 0;
            } else {
                // Any other argument is taken as the save folder, so a bare path works without
                // --save.
                saveDir = args[i];
            }
        }
        // Checked after the arguments. Either this or --au-check turns the check on; neither can
        // turn it off.
        if (Environment.GetEnvironmentVariable("GAME_AU_CHECK") == "1") {
            MainScenes.EnableAuCheck = true;
        }
        // Covers both an unset GAME_SAVE_DIR and an empty one.
        if (string.IsNullOrEmpty(saveDir)) {
            saveDir = "save";
        }
        // A relative folder is resolved once against the current directory at start.
        saveDir = Path.GetFullPath(saveDir);
        Directory.CreateDirectory(saveDir);
        EngineHost.SetPersistentDataPath(saveDir);

        MainScenes.Register();
        PlayScenes.Register();
        Prefabs.Register();

        EngineHost.LoadScene("Start");
        // One frame runs before any command is read, so the Start scene is already running when
        // the first command arrives.
        Frame();

        string line;
        // QuitRequested is tested before each read, so once the game asks to quit, the remaining
        // input lines are never read.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) {
                continue;
            }
            Console.WriteLine("> " + line);
            if (!Run(line)) {
                break;
            }
        }

        if (EngineHost.QuitRequested) {
            Console.WriteLine("(application quit)");
        }
        // Quit handlers run first and PlayerPrefs are saved after them, so whatever they write is
        // kept. This happens whether the loop ended by quit, end of input or the game's own quit.
        EngineHost.SendApplicationMessage("OnApplicationQuit", null);
        PlayerPrefs.Save();
        return 0;
    }

    static void PrintHelp() {
        Console.WriteLine("usage: dotnet run --project example [-- --save <folder>] [--au-check] < actions.txt");
        Console.WriteLine("  --save <folder>  where PlayerPrefs.txt is kept (or GAME_SAVE_DIR; default ./save)");
        Console.WriteLine("  --au-check       the Start scene's licence check turned on (or GAME_AU_CHECK=1)");
        Console.WriteLine("commands, one a line:");
        Console.WriteLine("  wait <seconds>               run frames for that long (1/60 s each)");
        Console.WriteLine("  click <name>                 click the active, on-screen Button (or flip the Toggle) named so");
        Console.WriteLine("  drag <name> x1 y1 x2 y2      drag on the named object, screen pixels, origin bottom left");
        Console.WriteLine("  tap <name> x y               pointer click on the named object");
        Console.WriteLine("  escape                       press the back key");
        Console.WriteLine("  show                         print the scene name, its texts and buttons");
        Console.WriteLine("  load <scene>                 load a scene by name (Debug, CommonUi, Main...)");
        Console.WriteLine("  quit                         end the program");
        Console.WriteLine("  # ...                        comment");
    }

    static void Frame() {
        EngineHost.RunFrame(FrameStep);
    }

    // Runs one command; false ends the loop.
    static bool Run(string line) {
        var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // The line is never empty here (blank lines are skipped before Run), so parts has at least
        // one entry.
        string cmd = parts[0].ToLowerInvariant();
        try {
            switch (cmd) {
            case "wait": {
                float seconds;
                if (parts.Length != 2 || !TryFloat(parts[1], out seconds) || seconds < 0) {
                    Console.WriteLine("usage: wait <seconds>");
                    return true;
                }
                // A duration always runs at least one frame. Example: wait 0.5 is 30 frames, wait
                // 0.001 rounds to 0 and still runs 1, and wait 0 runs 1.
                int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameStep));
                // Stops early when a frame requests quit.
                for (int i = 0; i < frames && !EngineHost.QuitRequested; ++i) {
                    Frame();
                }
                return true;
            }
            case "click":
                if (parts.Length != 2) {
                    Console.WriteLine("usage: click <name>");
                    return true;
                }
                Click(parts[1]);
                return true;
            case "drag": {
                float x1, y1, x2, y2;
                if (parts.Length != 6 || !TryFloat(parts[2], out x1) || !TryFloat(parts[3], out y1)
                    || !TryFloat(parts[4], out x2) || !TryFloat(parts[5], out y2)) {
                    Console.WriteLine("usage: drag <name> x1 y1 x2 y2");
                    return true;
                }
                Drag(parts[1], new Vector2(x1, y1), new Vector2(x2, y2));
                return true;
            }
            case "tap": {
                float x, y;
                if (parts.Length != 4 || !TryFloat(parts[2], out x) || !TryFloat(parts[3], out y)) {
                    Console.WriteLine("usage: tap <name> x y");
                    return true;
                }
                Tap(parts[1], new Vector2(x, y));
                return true;
            }
            case "escape":
                EngineHost.PressKey(KeyCode.Escape);
                Frame();
                return true;
            case "show":
                Show();
                return true;
            case "load":
                if (parts.Length != 2) {
                    Console.WriteLine("usage: load <scene>");
                    return true;
                }
                EngineHost.LoadScene(parts[1]);
                Frame();
                return true;
            case "quit":
                return false;
            case "help":
                PrintHelp();
                return true;
            default:
                Console.WriteLine("unknown command '" + parts[0] + "' (try: help)");
                return true;
            }
        } catch (Exception e) {
            // Any failure in a command is printed and the loop goes on; only "quit" or the end of
            // input stops it.
            Console.WriteLine("error in '" + line + "': " + e);
            return true;
        }
    }

    static bool TryFloat(string s, out float v) {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }

    // The most recently made active component of type T on an object named so, or null.
    static T FindActive<T>(string name) where T : Component {
        T found = null;
        foreach (var c in UnityEngine.Object.FindObjectsOfType<T>()) {
            if (c != null && c.gameObject.name == name && c.gameObject.activeInHierarchy) {
                found = c;
            }
        }
        return found;
    }

    static void Click(string name) {
        var btn = FindActive<Button>(name);
        if (btn != null) {
            if (!btn.interactable || !btn.enabled) {
                Console.WriteLine("button '" + name + "' is not interactable");
                return;
            }
            // An active button that has slid off screen with its panel counts as hidden and is not
            // clicked.
            if (OffScreenUp(btn.transform)) {
                Console.WriteLine("button '" + name + "' is off screen");
                return;
            }
            // The click handlers are invoked directly, with no pointer events, then one frame
            // runs.
            btn.onClick.Invoke();
            Frame();
            return;
        }
        var toggle = FindActive<Toggle>(name);
        if (toggle != null) {
            if (!toggle.interactable || !toggle.enabled) {
                Console.WriteLine("toggle '" + name + "' is not interactable");
                return;
            }
            // Setting isOn fires the Toggle's onValueChanged, as a real flip would.
            toggle.isOn = !toggle.isOn;
            Frame();
            return;
        }
        Console.WriteLine("no active button or toggle named '" + name + "'");
    }

    // The EventTrigger on the named object or, as Unity's events bubble up, on its nearest parent.
    static EventTrigger FindTrigger(string name) {
        var target = FindActive<Transform>(name);
        // GetComponentInParent also checks the object itself before its parents.
        var trigger = target != null ? target.GetComponentInParent<EventTrigger>() : null;
        if (trigger == null) {
            Console.WriteLine("no active object named '" + name + "' with an EventTrigger");
        }
        return trigger;
    }

    static PointerEventData Pointer(Vector2 position, Vector2 delta) {
        var data = new PointerEventData(EventSystem.current);
        data.position = position;
        data.delta = delta;
        return data;
    }

    // PointerDown, BeginDrag, a few Drag steps, PointerUp and EndDrag, with a frame between steps.
    static void Drag(string name, Vector2 from, Vector2 to) {
        var trigger = FindTrigger(name);
        if (trigger == null) {
            return;
        }
        // A frame runs after each event, so handlers that wait for Update see every phase.
        trigger.OnPointerDown(Pointer(from, Vector2.zero));
        Frame();
        var begin = Pointer(from, Vector2.zero);
        trigger.OnBeginDrag(begin);
        Frame();
        var prev = from;
        // Example: from (0,0) to (100,50) with 5 steps gives points (20,10), (40,20) … (100,50),
        // each with delta (20,10).
        for (int i = 1; i <= DragSteps; ++i) {
            // UnityEngine.Object's == reports a destroyed object as null, so these checks end the
            // drag if a frame destroyed the trigger.
            if (trigger == null) {
                return;
            }
            var p = Vector2.Lerp(from, to, (float)i / DragSteps);
            var d = Pointer(p, p - prev);
            trigger.OnDrag(d);
            prev = p;
            Frame();
        }
        if (trigger == null) {
            return;
        }
        // PointerUp is sent before EndDrag, with zero delta at the end point.
        trigger.OnPointerUp(Pointer(to, Vector2.zero));
        trigger.OnEndDrag(Pointer(to, Vector2.zero));
        Frame();
    }

    // PointerDown, PointerUp and PointerClick at one point, then a frame.
    static void Tap(string name, Vector2 at) {
        var trigger = FindTrigger(name);
        if (trigger == null) {
            return;
        }
        // Down, up and click all arrive within the same frame, with no frame between them.
        trigger.OnPointerDown(Pointer(at, Vector2.zero));
        trigger.OnPointerUp(Pointer(at, Vector2.zero));
        var click = Pointer(at, Vector2.zero);
        trigger.OnPointerClick(click);
        Frame();
    }

    // Prints the scene's name, then its active texts, buttons and toggles, indented by hierarchy.
    static void Show() {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        var roots = new List<Transform>();
        // Only active root objects start a tree; inactive roots and everything under them are
        // skipped.
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
            if (t != null && t.parent == null && t.gameObject.activeInHierarchy) {
                roots.Add(t);
            }
        }
        foreach (var root in roots) {
            ShowTree(root, 1);
        }
        // Nothing is heard here: what each playing AudioSource would play is printed instead.
        foreach (var src in UnityEngine.Object.FindObjectsOfType<AudioSource>()) {
            if (src != null && src.isPlaying && src.clip != null) {
                Console.WriteLine("  (sound) " + src.gameObject.name + " plays " + src.clip.name
                    + (src.loop ? " looped" : "") + ", volume " + src.volume.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
    }

    static void ShowTree(Transform t, int depth) {
        if (!t.gameObject.activeInHierarchy) {
            return;
        }
        string indent = new string(' ', depth * 2);
        // An off-screen node is named only if it holds something visible, and its children are
        // never visited.
        if (OffScreen(t)) {
            if (t.GetComponent<Button>() != null || t.GetComponent<Toggle>() != null
                || t.GetComponent<Text>() != null || HasContent(t)) {
                Console.WriteLine(indent + t.name + " (off screen)");
            }
            return;   // slid away (e.g. a hidden panel): its contents are not listed
        }
        var btn = t.GetComponent<Button>();
        var toggle = t.GetComponent<Toggle>();
        var text = t.GetComponent<Text>();
        bool printed = false;
        if (btn != null || toggle != null) {
            string label = LabelUnder(t);
            string kind = btn != null
                ? (btn.interactable ? "button" : "button, disabled")
                : "toggle " + (toggle.isOn ? "on" : "off");
            Console.WriteLine(indent + "[" + kind + "] " + t.name + (label.Length > 0 ? "  \"" + label + "\"" : ""));
            return;   // its labels are shown inline
        }
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) {
            Console.WriteLine(indent + t.name + ": \"" + OneLine(text.text) + "\"" + ColorNote(text.color));
            printed = true;
        }
        bool popup = t.GetComponent<PopupUI>() != null;
        // Nodes with nothing printable below them are skipped, which keeps the listing short.
        bool hasContent = printed || popup || HasContent(t);
        if (!hasContent) {
            return;
        }
        if (!printed) {
            Console.WriteLine(indent + t.name + (popup ? " [popup]" : ""));
        }
        for (int i = 0; i < t.childCount; ++i) {
            ShowTree(t.GetChild(i), depth + 1);
        }
    }

    // True for a UI element whose centre lies outside the screen (UI panels hide by sliding away).
    static bool OffScreen(Transform t) {
        if (t.GetComponent<RectTransform>() == null) {
            return false;
        }
        Canvas canvas = null;
        // The loop keeps the last canvas found going up, so the outermost canvas decides the
        // camera.
        for (var p = t; p != null; p = p.parent) {
            var c = p.GetComponent<Canvas>();
            if (c != null) {
                canvas = c;
            }
        }
        if (canvas == null) {
            return false;
        }
        // Screen-space overlay canvases convert without a camera, which is why null is passed for
        // them.
        Camera cam = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
        var sp = RectTransformUtility.WorldToScreenPoint(cam, t.position);
        // Only the centre counts: an element half off the edge is still on screen, and a centre
        // exactly on an edge (0 or Screen.width) is on screen.
        return sp.x < 0 || sp.y < 0 || sp.x > Screen.width || sp.y > Screen.height;
    }

    // True when t or one of its parents is off screen.
    static bool OffScreenUp(Transform t) {
        for (var p = t; p != null; p = p.parent) {
            if (OffScreen(p)) {
                return true;
            }
        }
        return false;
    }

    // True when an active Text, Button or Toggle lies below t.
    static bool HasContent(Transform t) {
        for (int i = 0; i < t.childCount; ++i) {
            var c = t.GetChild(i);
            if (!c.gameObject.activeInHierarchy) {
                continue;
            }
            var text = c.GetComponent<Text>();
            if (c.GetComponent<Button>() != null || c.GetComponent<Toggle>() != null || c.GetComponent<PopupUI>() != null
                || (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) || HasContent(c)) {
                return true;
            }
        }
        return false;
    }

    // The active texts under a button or toggle, joined.
    static string LabelUnder(Transform t) {
        var parts = new List<string>();
        CollectTexts(t, parts);
        return string.Join(" / ", parts);
    }

    static void CollectTexts(Transform t, List<string> parts) {
        for (int i = 0; i < t.childCount; ++i) {
            var c = t.GetChild(i);
            if (!c.gameObject.activeInHierarchy) {
                continue;
            }
            var text = c.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) {
                parts.Add(OneLine(text.text));
            }
            CollectTexts(c, parts);
        }
    }

    // " (red)" for a red text (how the game marks an error), else nothing.
    static string ColorNote(Color c) {
        // Strict limits: (1, 0, 0) is red, while (0.9, 0, 0) and (1, 0.1, 0) are not.
        return c.r > 0.9f && c.g < 0.1f && c.b < 0.1f ? " (red)" : "";
    }

    // The text on one line, cut after 300 characters.
    static string OneLine(string s) {
        // Newlines become a literal \n, so each text prints on one line. Example: a 350-character
        // text prints its first 300 characters and then "... (350 chars)".
        s = s.Replace("\r", "").Replace("\n", "\\n");
        return s.Length > 300 ? s.Substring(0, 300) + "... (" + s.Length + " chars)" : s;
    }
}
