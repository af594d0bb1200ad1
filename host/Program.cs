// The start: does what Unity's player does for these scripts. It registers the Resources prefabs and
// the scene builders, loads "MainMenu", then runs typed commands from standard input, one frame after
// each (see the README's typed commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the host. It seeds Random, builds prefabs, registers scenes and loads "MainMenu", then
/// echoes and runs each command line from standard input until "quit", end of input, or a quit
/// request.
/// </summary>
public static class Program
{
    /// <summary>
    /// All these names share LevelScene.Build, so every level scene gets the same objects.
    /// </summary>
    static readonly string[] LevelNames =
    {
        "CityLevel_1", "CityLevel_2", "Level 1", "ForestLevel_1", "ForestLevel_2", "ForestLevel_3", "ForestLevel_4"
    };

    public static int Main()
    {
        // The seed defaults to 1 when RANDOM_SEED is unset or empty. NumberStyles.Integer allows a
        // sign and surrounding spaces, so " 7" gives 7, while "4.5" exits with code 2 before
        // anything is built.
        int seed = 1;
        string seedText = Environment.GetEnvironmentVariable("RANDOM_SEED");
        if (!string.IsNullOrEmpty(seedText) && !int.TryParse(seedText, NumberStyles.Integer, CultureInfo.InvariantCulture, out seed))
        {
            Console.Error.WriteLine("error: RANDOM_SEED is not a whole number: " + seedText);
            return 2;
        }
        UnityEngine.Random.InitState(seed);

        // Prefab registration runs through EngineHost.Build before any scene is registered or
        // loaded.
        EngineHost.Build(ResourcePrefabs.Register);
        EngineHost.RegisterScene("MainMenu", MainMenuScene.Build);
        foreach (string level in LevelNames)
        {
            EngineHost.RegisterScene(level, LevelScene.Build);
        }
        EngineHost.LoadScene("MainMenu");
        // One frame runs before the first input is read.
        EngineHost.Frame();

        string line;
        // The quit flag is checked before reading, so a quit requested during a frame ends the
        // loop without consuming another line.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines are skipped without an echo or a frame; every other line is echoed with
            // "> " first.
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // "quit" breaks out without a frame, but Shutdown below still runs.
            if (line == "quit")
            {
                break;
            }
            // A throwing command prints its exception to standard error and the loop goes on; if
            // the throw comes before Run's closing Frame, that frame is skipped.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }
        EngineHost.Shutdown();
        return 0;
    }

    /// <summary>One command; every command but wait is followed by one frame.</summary>
    static void Run(string line)
    {
        // The line splits at the first space, and the argument is trimmed. For example, "click
        // ShopPanel/CloseBtn" gives command "click" and arg "ShopPanel/CloseBtn".
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (command)
        {
            case "click":
                Click(arg);
                break;
            case "type":
                Type(arg);
                break;
            case "key":
                // Enum.TryParse also accepts numeric strings such as "65", so the int check
                // rejects them; None is rejected too.
                if (Enum.TryParse(arg, out KeyCode key) && key != KeyCode.None && !int.TryParse(arg, out _))
                {
                    EngineHost.PressKey(key);
                }
                else
                {
                    Console.WriteLine("error: unknown key " + arg);
                }
                break;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                {
                    Console.WriteLine("error: wait needs a number of seconds, not " + arg);
                    break;
                }
                // Frames are seconds divided by deltaTime, rounded, and at least 1. If deltaTime
                // were 0.02, "wait 1" would run 50 frames and "wait 0" would still run one.
                int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
                for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
                {
                    EngineHost.Frame();
                }
                // Return, not break, so wait adds no frame after its own.
                return;
            case "show":
                Show(arg);
                break;
            default:
                Console.WriteLine("error: unknown command " + command);
                break;
        }
        // Every other command, including errors and unknown commands, is followed by exactly one
        // frame.
        EngineHost.Frame();
    }

    static void Click(string name)
    {
        // Find prints its own error line, so a null result just ends the command.
        GameObject go = Find(name);
        if (go == null)
        {
            return;
        }
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        // A Button is checked before a Toggle, so an object with both is treated as a button. A
        // disabled or non-interactable control prints an error and is not fired.
        if (button != null)
        {
            if (!button.enabled || !button.interactable)
            {
                Console.WriteLine("error: " + name + " is not interactable");
                return;
            }
            button.onClick.Invoke();
        }
        else if (toggle != null)
        {
            if (!toggle.enabled || !toggle.interactable)
            {
                Console.WriteLine("error: " + name + " is not interactable");
                return;
            }
            // The toggle is flipped by setting isOn directly.
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            // An object with neither component gets the OnMouseDown message instead.
            EngineHost.SendMessage(go, "OnMouseDown");
        }
    }

    static void Type(string arg)
    {
        int space = arg.IndexOf(' ');
        string name = space < 0 ? arg : arg.Substring(0, space);
        // Everything after the name, inner spaces included, is the text; with no text the field is
        // set to "". Run has already trimmed trailing spaces.
        string text = space < 0 ? "" : arg.Substring(space + 1);
        GameObject go = Find(name);
        if (go == null)
        {
            return;
        }
        InputField field = go.GetComponent<InputField>();
        if (field == null)
        {
            Console.WriteLine("error: " + name + " has no InputField");
            return;
        }
        if (!field.enabled || !field.interactable)
        {
            Console.WriteLine("error: " + name + " is not interactable");
            return;
        }
        field.text = text;
    }

    /// <summary>
    /// The first active object, depth first from the live roots, whose name is NAME or whose path ends
    /// with NAME ("ShopPanel/CloseBtn"). A suffix "#N" takes the N-th such object instead
    /// ("BuyItem#3"). Prints an error line and gives null when there is none.
    /// </summary>
    static GameObject Find(string name)
    {
        int index = 1;
        string path = name;
        int hash = name.LastIndexOf('#');
        // hash > 0 keeps a leading "#" as part of the name. NumberStyles.None forbids a sign and
        // spaces. So "BuyItem#3" gives path "BuyItem" with index 3, while "Row#0" stays a plain
        // name.
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out int n) && n > 0)
        {
            index = n;
            path = name.Substring(0, hash);
        }
        var found = new List<GameObject>();
        string[] parts = path.Split('/');
        foreach (GameObject root in EngineHost.Roots())
        {
            Collect(root, parts, found);
        }
        // An empty path would split into one empty segment, so it is refused outright.
        if (found.Count < index || path.Length == 0)
        {
            Console.WriteLine("error: no active object " + name);
            return null;
        }
        // The index is 1-based, and results follow depth-first order over the roots.
        return found[index - 1];
    }

    static void Collect(GameObject go, string[] parts, List<GameObject> found)
    {
        // An inactive object returns before its children are visited, so its whole subtree is
        // skipped.
        if (!go.activeSelf)
        {
            return;
        }
        Transform t = go.transform;
        // The object's own name is matched against the last segment, and each parent against the
        // one before. For "ShopPanel/CloseBtn", CloseBtn matches and its parent ShopPanel matches,
        // so i reaches -1; the chain need not reach a root.
        int i = parts.Length - 1;
        while (i >= 0 && t != null && t.gameObject.name == parts[i])
        {
            t = t.parent;
            i--;
        }
        if (i < 0)
        {
            found.Add(go);
        }
        // Children are visited after their parent, so a parent comes before its descendants in
        // found.
        for (int c = 0; c < go.transform.childCount; c++)
        {
            Collect(go.transform.GetChild(c).gameObject, parts, found);
        }
    }

    static void Show(string name)
    {
        // With no argument, every active root tree is printed.
        if (name.Length == 0)
        {
            foreach (GameObject root in EngineHost.Roots())
            {
                Print(root, 0);
            }
            return;
        }
        GameObject go = Find(name);
        if (go != null)
        {
            Print(go, 0);
        }
    }

    static void Print(GameObject go, int depth)
    {
        // As in Collect, an inactive object hides its whole subtree.
        if (!go.activeSelf)
        {
            return;
        }
        List<string> parts = Describe(go);
        // Each depth level indents by two spaces; the parts, if any, follow a colon, joined by
        // commas.
        Console.WriteLine(new string(' ', 2 * depth) + go.name + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
        for (int c = 0; c < go.transform.childCount; c++)
        {
            Print(go.transform.GetChild(c).gameObject, depth + 1);
        }
    }

    /// <summary>What an object shows, in a fixed order.</summary>
    static List<string> Describe(GameObject go)
    {
        // The parts follow component order (Text, InputField, Toggle, Button, Slider, Image,
        // Animator, AudioSource, Hex, Camera), whatever order the components were added in.
        var parts = new List<string>();
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            parts.Add("Text " + Quote(text.text));
        }
        InputField field = go.GetComponent<InputField>();
        if (field != null)
        {
            parts.Add("InputField " + Quote(field.text));
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
        {
            parts.Add("Toggle " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : " not interactable"));
        }
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            parts.Add("Button " + (button.interactable ? "interactable" : "not interactable"));
        }
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            // "0.##" drops trailing zeros, so 100 prints as "100" and 50.5 as "50.5".
            parts.Add("Slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        }
        Image image = go.GetComponent<Image>();
        if (image != null)
        {
            // A disabled image reports "Image off" even when it has a sprite.
            parts.Add(!image.enabled ? "Image off" : image.sprite == null ? "Image no sprite" : "Image " + image.sprite.name);
        }
        Animator animator = go.GetComponent<Animator>();
        if (animator != null)
        {
            parts.Add("Animator " + (string.IsNullOrEmpty(animator.state) ? "none" : animator.state));
        }
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null)
        {
            parts.Add("AudioSource " + (audio.isPlaying ? "playing" : "stopped"));
        }
        Hex hex = go.GetComponent<Hex>();
        if (hex != null)
        {
            // The hero check comes first, so a hero hex that is also locked prints "Hex hero"; "
            // bonus" is appended whenever Bonus is set.
            parts.Add((hex.HereDog ? "Hex hero" : hex.isLocked ? "Hex blocked" : "Hex free") + (hex.Bonus != null ? " bonus" : ""));
        }
        Camera camera = go.GetComponent<Camera>();
        if (camera != null)
        {
            parts.Add("Camera fov " + camera.fieldOfView.ToString("0.##", CultureInfo.InvariantCulture));
        }
        return parts;
    }

    static string Quote(string s)
    {
        // Null becomes an empty string, carriage returns are dropped and newlines are escaped, so
        // each object stays on one output line.
        return "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
    }
}
