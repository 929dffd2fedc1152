// The example host, the engine's stand-in part: builds the scene (Scene.cs), loads it, steps frames at 60 a
// second and plays typed commands as the player's clicks, swipes and drags and as the physics engine's contacts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Weltavex;
using Status = Weltavex.KGameManager.GameStatusEnum;

/// <summary>
/// Drives the game from a console without a window. It parses the option pairs, builds and loads
/// the scene, then steps frames until the index widget is open in the Loading status, giving up
/// after 600 frames (ten seconds of game time). After that it reads one command per line until
/// input ends or a line reads "quit". Run checks each command's words and returns a reason string
/// when it cannot act. Click, Drag, Touch and Press push input through UnityHost and then Wait some
/// frames so the game can react. After every line, Report prints only the facts that changed,
/// comparing against the shared _last dictionary, while Show prints a fuller snapshot on request.
/// </summary>
static class Program
{
    /// <summary>
    /// One frame of game time. Every Step advances by this much, so Wait(1) steps 60 frames.
    /// </summary>
    const float Frame = 1f / 60;
    /// <summary>
    /// The last printed line of each fact. A fact is keyed by a string for the main ones, or by the
    /// component or transform it describes, so Report can print only what changed.
    /// </summary>
    static readonly Dictionary<object, string> _last = new Dictionary<object, string>();

    static void Main(string[] args)
    {
        string save = "saves";
        bool testInput = false;
        // Options come as name/value pairs. A trailing name with no value is ignored, and an
        // unknown name is skipped together with its value.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--save")
            {
                save = args[i + 1];
            }
            else if (args[i] == "--input")
            {
                testInput = args[i + 1] == "test";
            }
            else if (args[i] == "--device")
            {
                // Takes three comma-separated integers. A non-number, or fewer than three parts,
                // throws here and ends Main.
                int[] d = args[i + 1].Split(',').Select(int.Parse).ToArray();
                UnityHost.SetDevice(d[0], d[1], d[2]);
            }
        }
        // A relative path resolves against the working directory. The default is the "saves"
        // folder there.
        UnityHost.PersistentDataPath = Path.GetFullPath(save);
        Scene.Build(testInput);
        UnityHost.RunInitializeOnLoadMethods(typeof(KGameManager).Assembly);
        UnityHost.LoadScene();
        // The loop stops at the first frame where the status is Loading and the index widget is
        // open, or after 600 frames. It does not report which of the two happened.
        for (int i = 0; i < 600 && !(KGameManager.CurrStatus == Status.Loading && IndexWidget.Instance.openFlag); i++)
        {
            UnityHost.Step(Frame);
        }
        // With start set, this prints only the string-keyed facts and silently records the
        // per-object ones.
        Report(true);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // A blank line runs nothing, but Report still runs after it.
            string why = words.Length == 0 ? null : Run(words);
            if (why != null)
            {
                Console.WriteLine("no: " + why);
            }
            Report(false);
        }
        UnityHost.Quit();
    }

    // Runs one command; gives why it could not, or null.
    static string Run(string[] w)
    {
        // Shared out targets for the parsers in the cases below, since all switch sections share
        // one scope.
        float f = 0;
        int n = 0;
        switch (w[0])
        {
            case "click":
                return w.Length == 2 ? Click(w[1]) : "usage: click NAME";
            case "swipe":
                if (w.Length != 2 || !int.TryParse(w[1], out n))
                {
                    return "usage: swipe CELL";
                }
                // The cell index goes to the scroll controller unchecked. Half a second (30
                // frames) then lets the scroll animation run.
                Scene.Scroll.HostSwipeTo(n);
                Wait(0.5f);
                return null;
            case "drag":
                float dy;
                if (w.Length != 3 || !Number(w[1], out f) || !Number(w[2], out dy))
                {
                    return "usage: drag DX DY";
                }
                Drag(new Vector2(f, dy));
                return null;
            case "touch":
            case "leave":
                return Touch(w);
            case "press":
                // With the optional fourth word "exit", the pointer leaves the object before it is
                // released.
                if (w.Length < 3 || w.Length > 4 || !Number(w[2], out f) || (w.Length == 4 && w[3] != "exit"))
                {
                    return "usage: press NAME SECONDS [exit]";
                }
                return Press(w[1], f, w.Length == 4);
            case "pick":
                // Find takes the first object with this name in depth-first order. That object
                // must carry a Dropdown.
                var go = w.Length == 3 ? Find(Scene.Canvas, w[1]) : null;
                var dropdown = go == null ? null : go.GetComponent<Dropdown>();
                if (dropdown == null || !int.TryParse(w[2], out n))
                {
                    return "usage: pick DROPDOWN INDEX";
                }
                // Assigning Dropdown.value fires onValueChanged when the value differs, as a
                // player's pick would.
                dropdown.value = n;
                Wait(0.1f);
                return null;
            case "wait":
                // A negative time is rejected. Zero is accepted and steps no frames.
                if (w.Length != 2 || !Number(w[1], out f) || f < 0)
                {
                    return "usage: wait SECONDS";
                }
                Wait(f);
                return null;
            case "show":
                // Prints at once, without stepping a frame.
                Show();
                return null;
        }
        return "unknown command " + w[0];
    }

    // The button drawn on top takes the click, as a raycast would: the last one in hierarchy order that is
    // active and not under a CanvasGroup with blocksRaycasts off (a closed widget).
    static string Click(string name)
    {
        // Reassigned on every match, so the last match in depth-first order is kept.
        Button hit = null;
        foreach (var t in Walk(Scene.Canvas))
        {
            if (Name(t) == name && t.GetComponent<Button>() != null && t.gameObject.activeInHierarchy && Raycast(t))
            {
                hit = t.GetComponent<Button>();
            }
        }
        if (hit == null)
        {
            return "no button " + name + " on screen";
        }
        // UnityHost.Click can refuse a button that was found, which gets its own message.
        if (!UnityHost.Click(hit))
        {
            return "button " + name + " is not clickable";
        }
        Wait(0.1f);
        return null;
    }

    static bool Raycast(Transform t)
    {
        // Starts at the button itself, so a CanvasGroup on the button counts as well as one on any
        // ancestor.
        for (; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.blocksRaycasts)
            {
                return false;
            }
        }
        return true;
    }

    // A finger (and the mouse) dragged from right of the centre by (dx, dy) pixels over 30 frames, then lifted.
    static void Drag(Vector2 delta)
    {
        // On a 1080 by 1920 screen the drag starts at (810, 960).
        var pos = new Vector2(Screen.width * 0.75f, Screen.height * 0.5f);
        // One Began frame with zero delta, then 30 Moved frames that each carry delta/30, so the
        // position ends at start plus delta. For example, "drag 300 0" moves 10 pixels a frame.
        // Then comes one Ended frame with the mouse up.
        Pointer(pos, Vector2.zero, TouchPhase.Began, true);
        for (int i = 0; i < 30; i++)
        {
            pos += delta / 30;
            Pointer(pos, delta / 30, TouchPhase.Moved, true);
        }
        Pointer(pos, Vector2.zero, TouchPhase.Ended, false);
        // Called with no touches, so the frames stepped by Wait see no touch, only the released
        // mouse.
        UnityHost.SetTouches();
        Wait(0.1f);
    }

    static void Pointer(Vector2 pos, Vector2 delta, TouchPhase phase, bool down)
    {
        // Touch and mouse are set to the same position, so code reading either one sees the same
        // drag. Each call steps exactly one frame.
        UnityHost.SetTouches(new Touch { position = pos, deltaPosition = delta, phase = phase });
        UnityHost.SetMouse(pos, down);
        UnityHost.Step(Frame);
    }

    // touch/leave OBJECT [OTHER] [IMPULSE]: an object of the current arena meets or parts from the player's
    // root collider, or from another named object or part of the player.
    static string Touch(string[] w)
    {
        // A trailing number is taken as the impulse only for "touch" and only with more than two
        // words. For example, "touch Coin1 5" gives impulse 5 and count 2, so the other side is
        // the player.
        float impulse = 0;
        int count = w.Length;
        if (w[0] == "touch" && count > 2 && Number(w[count - 1], out impulse))
        {
            count--;
        }
        var level = Physics2DLevel.CurrLevel;
        if (count < 2 || count > 3 || level == null)
        {
            return level == null ? "no arena" : "usage: " + w[0] + " OBJECT [OTHER]" + (w[0] == "touch" ? " [IMPULSE]" : "");
        }
        // The name is searched anywhere under the arena root. The collider may sit on that object
        // or on any child of it.
        var a = Collider(level.transform, w[1]);
        var player = level.GetComponentInChildren<Physics2DPlayer>();
        // With no OTHER word, the second side is the player's root collider (col2D).
        var b = count == 3 ? Collider(level.transform, w[2]) : player == null ? null : player.col2D;
        if (a == null || b == null)
        {
            return a == null ? "no collider " + w[1] : count == 3 ? "no collider " + w[2] : "no player";
        }
        if (w[0] == "touch")
        {
            UnityHost.Contact(a, b, impulse);
        }
        else
        {
            UnityHost.Separate(a, b);
        }
        Wait(0.1f);
        return null;
    }

    static Collider2D Collider(Transform root, string name)
    {
        var go = Find(root, name);
        // Takes the first Collider2D on the object or below it.
        return go == null ? null : go.GetComponentInChildren<Collider2D>();
    }

    static string Press(string name, float seconds, bool exit)
    {
        var go = Find(Scene.Canvas, name);
        if (go == null)
        {
            return "no object " + name;
        }
        // Reset here so the two printed counts belong to this press alone. Scene's listeners on
        // the KUGUIButton increase them.
        Scene.Presses = Scene.PressEnds = 0;
        UnityHost.PointerDown(go);
        Wait(seconds);
        if (exit)
        {
            UnityHost.PointerExit(go);
        }
        UnityHost.PointerUp(go);
        Console.WriteLine("onPress: " + Scene.Presses);
        Console.WriteLine("onPressEnd: " + Scene.PressEnds);
        return null;
    }

    static void Wait(float seconds)
    {
        // Rounds to the nearest whole frame: 0.1 seconds is 6 frames and 0.5 is 30. Anything under
        // 1/120 of a second steps nothing.
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
        {
            UnityHost.Step(Frame);
        }
    }

    // Prints the facts that changed since the last report (at start: the main ones).
    static void Report(bool start)
    {
        foreach (var fact in Facts())
        {
            string old;
            // For a known key, the line prints only if its text changed. For a new key, it prints
            // unless this is the start report and the key is not a string. So per-object facts are
            // first recorded silently, and objects that appear later print when first seen.
            if (_last.TryGetValue(fact.Key, out old) ? old != fact.Value : !start || fact.Key is string)
            {
                Console.WriteLine(fact.Value);
            }
            // Stored whether printed or not, so the next report compares against the latest text.
            _last[fact.Key] = fact.Value;
        }
    }

    static List<KeyValuePair<object, string>> Facts()
    {
        var facts = new List<KeyValuePair<object, string>>();
        Action<object, string> add = (key, line) => facts.Add(new KeyValuePair<object, string>(key, line));
        var status = KGameManager.CurrStatus;
        add("status", "status: " + status);
        var open = Scene.Widgets.Where(w => w.openFlag).Select(w => w.GetType().Name).ToArray();
        add("open", "open: " + (open.Length == 0 ? "none" : string.Join(", ", open)));
        add("coins", "coins: " + DataSaver.Coin);
        // Relies on the enum's order: any status from GameLoading to GameLose counts as playing.
        // Indices print 1-based, so list 0, level 1 shows as "1-2".
        bool playing = status >= Status.GameLoading && status <= Status.GameLose;
        add("level", "level: " + (playing ? (Physics2DManager.LevelListIndex + 1) + "-" + (Physics2DManager.LevelIndex + 1) : "none"));
        add("gravity", "gravity: " + V(Physics2D.gravity));
        // Covers every transform under every widget, the widget roots included.
        foreach (var t in Scene.Widgets.SelectMany(w => Walk(w.transform)))
        {
            // A child of a button is labelled with the button's name first, such as
            // "buyButton/price", so children with equal names under different buttons stay apart.
            string label = t.parent.GetComponent<Button>() != null ? Name(t.parent) + "/" + Name(t) : Name(t);
            var text = t.GetComponent<Text>();
            var button = t.GetComponent<Button>();
            // Gives one fact per transform, in priority order: Text, then Button, then a plain
            // shown/hidden line. A transform with both Text and Button reports only its text.
            if (text != null)
            {
                add(text, "text " + label + ": " + text.text);
            }
            else if (button != null)
            {
                // The state is "off" when the button is inactive anywhere up the tree, and
                // "locked" when it is active but not interactable. An unnamed colour gives an
                // empty string, and TrimEnd removes the space left before it.
                string state = !t.gameObject.activeInHierarchy ? "off" : button.interactable ? "on" : "locked";
                add(button, ("button " + label + ": " + state + " " + ColorName(button.image.color)).TrimEnd());
            }
            else
            {
                // Uses activeSelf, so a child of a hidden parent can still read as shown.
                add(t, (t.gameObject.activeSelf ? "shown: " : "hidden: ") + label);
            }
        }
        var cells = Scene.Scroll.GetComponent<CharacterScrollView>().cells;
        for (int i = 0; i < cells.Count; i++)
        {
            // Track 0 holds the cell's current animation. An empty track prints as "still".
            var track = cells[i].GetComponentInChildren<SkeletonGraphic>().AnimationState.GetCurrent(0);
            add(cells[i], "cell " + i + ": " + ColorName(cells[i].GetComponentInChildren<Image>().color) + ", " + (track == null ? "still" : track.Animation.Name));
        }
        return facts;
    }

    static void Show()
    {
        // Repeats only the string-keyed main facts, then the details below.
        foreach (var fact in Facts().Where(f => f.Key is string))
        {
            Console.WriteLine(fact.Value);
        }
        var settings = Physics2DManager.Settings;
        // Entry i of characterList pairs with entry i of DataSaver.CharacterList as its unlocked
        // flag. Locked entries also show their price.
        Console.WriteLine("characters: " + string.Join(", ", settings.characterList.Select((type, i) =>
            type + (DataSaver.CharacterList[i] ? "" : " (locked, " + settings.playerDic[type].price + ")"))));
        Console.WriteLine("selected: " + settings.characterList[DataSaver.CurrCharacter]);
        Console.WriteLine("save points: " + string.Join(" ", DataSaver.SavePointList));
        Console.WriteLine("unlocked lists: " + (DataSaver.CurrUnlockedLevelArray + 1));
        Console.WriteLine("language: " + LocalizationManager.CurrentLanguage + " (" + LocalizationManager.CurrentLanguageCode + ")");
        Console.WriteLine("music: " + (DataSaver.Music ? "on" : "off"));
        Console.WriteLine("sfx: " + (AudioController.GetCategory("SFX").Volume > 0 ? "on" : "off"));
        Console.WriteLine("dropdown: " + string.Join(", ", Scene.Dropdown.options.Select(o => o.text)) + " (value " + Scene.Dropdown.value + ")");
        Console.WriteLine("quality: " + KQuality.Quality);
        Console.WriteLine("guide: " + (DataSaver.ControlGuide ? "learned" : "not learned") + ", finger " + (GameWidget.Instance.finger.activeSelf ? "shown" : "hidden"));
        Console.WriteLine("physics: " + (Physics2D.autoSimulation ? "on" : "off"));
        Console.WriteLine("camera: " + V(Camera.main.transform.position));
        var path = Find(Scene.Canvas, "Line").GetComponent<LineRenderer>().colorGradient.colorKeys;
        // The second colour key's time marks how far along the path is lit.
        Console.WriteLine("path: lit to " + path[1].time.ToString("0.00", CultureInfo.InvariantCulture));
        // Counts every transform below lightParent at any depth, leaving lightParent itself out.
        Console.WriteLine("lights: " + IndexWidget.Instance.lightParent.GetComponentsInChildren<Transform>().Count(t => t != IndexWidget.Instance.lightParent));
        Console.WriteLine("flowline: " + Scene.FlowLine.positionCount + " points, width " + Scene.FlowLine.widthCurve.Evaluate(0).ToString("0.000", CultureInfo.InvariantCulture));
        Console.WriteLine("flowline1: " + Scene.FlowLine1.positionCount + " points, first at " + V(Scene.FlowLine1.GetPosition(0)));
        var level = Physics2DLevel.CurrLevel;
        if (level == null)
        {
            return;
        }
        Console.WriteLine("rotation: " + level.baseR2D.rotation.ToString("0.0", CultureInfo.InvariantCulture));
        var player = level.GetComponentInChildren<Physics2DPlayer>();
        if (player != null)
        {
            var joints = player.GetComponentsInChildren<HingeJoint2D>();
            Console.WriteLine("player: " + Name(player.meshGO.transform) + " at " + V(player.transform.position) + ", speed " + V(player.rig2D.velocity)
                + ", joints " + joints.Count(j => j.enabled) + "/" + joints.Length);
            foreach (var eye in player.GetComponentsInChildren<Eyeball>())
            {
                Console.WriteLine("eye: scale " + eye.transform.GetChild(0).localScale.x.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
        // Non-player objects are listed by id. The mesh position appears only when it differs from
        // the object's own position.
        foreach (var obj in Physics2DLevel.P2DObjDic.Values.Where(o => !(o is Physics2DPlayer)).OrderBy(o => o.id))
        {
            var effector = obj.GetComponent<Effector2D>();
            bool moved = obj.meshGO != null && obj.meshGO.transform.position != obj.transform.position;
            Console.WriteLine("object " + obj.name + ": " + V(obj.transform.position) + (moved ? ", mesh at " + V(obj.meshGO.transform.position) : "")
                + (effector != null ? ", " + effector.GetType().Name : "") + (obj.col2D != null && !obj.col2D.enabled ? ", hidden" : ""));
        }
    }

    static IEnumerable<Transform> Walk(Transform t)
    {
        // Depth-first, each parent before its children, and children in sibling order.
        yield return t;
        for (int i = 0; i < t.childCount; i++)
        {
            foreach (var child in Walk(t.GetChild(i)))
            {
                yield return child;
            }
        }
    }

    static string Name(Transform t)
    {
        // Instantiated copies carry "(Clone)" in their names. Removing it lets commands use the
        // prefab's name.
        return t.name.Replace("(Clone)", "");
    }

    static GameObject Find(Transform root, string name)
    {
        // When names repeat, such as the several "settingsButton" objects, the first in Walk order
        // wins.
        var t = Walk(root).FirstOrDefault(c => Name(c) == name);
        return t == null ? null : t.gameObject;
    }

    static bool Number(string s, out float f)
    {
        // The invariant culture makes "0.5" parse the same in every locale.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
    }

    static string V(Vector3 v)
    {
        // Prints two decimals, and leaves z out when it is exactly zero.
        return string.Format(CultureInfo.InvariantCulture, "{0:0.00}, {1:0.00}", v.x, v.y) + (v.z == 0 ? "" : string.Format(CultureInfo.InvariantCulture, ", {0:0.00}", v.z));
    }

    static string ColorName(Color c)
    {
        var names = new Dictionary<string, Color> { { "black", Color.black }, { "clear", Color.clear }, { "gray", Color.gray }, { "yellow", Color.yellow }, { "cyan", Color.cyan } };
        // Matching is exact, so any colour not in the table prints as an empty string.
        var name = names.FirstOrDefault(p => p.Value == c).Key;
        return name ?? "";
    }
}
