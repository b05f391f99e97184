/*
 * Runs the game from a console: Main reads an optional --prefs file and --build CSV, and Start
 * sets the app fields, opens the prefs, registers the two scene builders and loads the splash.
 * Each input line then goes through Execute to Run until end of input or quit. Run turns a verb
 * into a click, typed text, a drag across frames, waited time or a message to a named object.
 * After each command ScreenText renders the header, the visible panels and the OnGUI labels of the
 * last frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game: starts the splash scene, runs the frames and turns the player's
/// typed commands into touches, clicks and the Android side's messages.
/// </summary>
public static class Host
{
    public static int Main(string[] args)
    {
        // Each flag's value is the argument right after it; without --prefs the file
        // playerprefs.txt is used, and without --build build mode stays off.
        int prefs = Array.IndexOf(args, "--prefs"), build = Array.IndexOf(args, "--build");
        Start(prefs >= 0 ? args[prefs + 1] : "playerprefs.txt", build >= 0 ? args[build + 1] : null);
        Console.Write(ScreenText());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(Execute(line));
        return 0;
    }

    public static void Start(string prefsFile, string buildFile)
    {
        Application.version = "1.0.3";
        Application.identifier = "com.example.game";
        // Prefs and build data are in place before LoadScene, because LoadScene calls Awake on
        // every new component before it returns.
        PlayerPrefs.Open(prefsFile);
        if (buildFile != null)
        {
            BuildManager.isBuildModeActive = true;
            BuildManager.csvText = File.ReadAllText(buildFile);
        }
        Engine.RegisterScene(0, Scenes.Splash);
        Engine.RegisterScene(1, Scenes.Game);
        Engine.LoadScene(0);
    }

    /// <summary>Runs one command line and gives the screen after it.</summary>
    public static string Execute(string line)
    {
        // At most three parts: the verb, a name, and the rest with its spaces kept, so "type
        // input_review great game" gives ["type", "input_review", "great game"].
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string problem = words.Length == 0 ? null : Run(words);
        return (problem == null ? "" : problem + "\n") + ScreenText();
    }

    static string Run(string[] words)
    {
        // Looked up for any command with a second word, though wait and drag read that word as a
        // number and ignore the object.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words[0])
        {
            // A verb with the wrong word count misses its guard and falls to the usage text.
            case "wait" when words.Length == 2:
                Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                return null;
            case "click" when words.Length == 2:
                Button button = target?.GetComponent<Button>();
                if (button == null || !button.interactable)
                    return "no button to click: " + words[1];
                button.onClick.Invoke();
                break;
            case "type" when words.Length >= 2:
                InputField input = target?.GetComponent<InputField>();
                if (input == null)
                    return "no input field: " + words[1];
                input.text = words.Length > 2 ? words[2] : "";
                input.onValueChanged.Invoke(input.text);
                input.onEndEdit.Invoke(input.text);
                break;
            case "drag" when words.Length == 3:
                Drag(float.Parse(words[1]), float.Parse(words[2]));
                return null;
            case "send" when words.Length >= 3:
                if (target == null)
                    return "no object: " + words[1];
                // The rest of the line splits once more, so "send X OnResult ok 1" calls OnResult
                // with "ok 1", and with no argument it passes null.
                string[] call = words[2].Split(' ', 2);
                target.SendMessage(call[0], call.Length > 1 ? call[1] : null);
                break;
            default:
                return "commands: wait S | click NAME | type NAME TEXT | drag DX DY | send OBJECT METHOD [ARG] | quit";
        }
        // One frame lets the reaction run: Updates, due Invokes and coroutines, then end-of-frame
        // destruction and any scene load; wait and drag return above because they ran their own
        // frames.
        Engine.Frame();
        return null;
    }

    static void Drag(float dx, float dy)
    {
        // The touch starts at the screen centre and is held for 11 frames at 0, 0.1 … 1 of the
        // offset, so "drag 100 0" moves 10 pixels a frame to the centre plus 100; one more frame
        // then runs with the touch released.
        var centre = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        Input.touching = true;
        for (int i = 0; i <= 10; i++)
        {
            Input.mousePosition = centre + new Vector3(dx, dy) * (i / 10f);
            Engine.Frame();
        }
        Input.touching = false;
        Engine.Frame();
    }

    public static string ScreenText()
    {
        var text = new StringBuilder();
        // The header is written only while CameraRig exists, that is in the game scene; img_bar is
        // looked up among all live objects, shown or hidden, and First throws if there is none.
        GameObject rig = GameObject.Find("CameraRig");
        if (rig != null)
            text.AppendLine(string.Format("== level {0} | {1} | camera {2:0.00} | bar {3:0}%", SaveLoadManager.getLevel(),
                GameManager.isRunning ? "running" : "not running", rig.transform.position.y,
                Engine.all.First(g => g.name == "img_bar").GetComponent<Image>().fillAmount * 100));
        // Lists active children of Canvas and the splash root SceneTransmission, each with its
        // active descendants that Describe knows; a panel with none of those is left out.
        foreach (GameObject panel in Engine.all.Where(g => g.activeInHierarchy && (g.transform.parent?.name == "Canvas" || g.name == "SceneTransmission")))
        {
            string items = string.Join(", ", panel.GetComponentsInChildren<Component>().Where(c => c.gameObject.activeInHierarchy).Select(Describe).Where(s => s != null));
            if (items.Length > 0)
                text.AppendLine("[" + panel.name + "] " + items);
        }
        foreach (string label in Engine.labels)
            text.AppendLine("gui: " + label);
        return text.ToString();
    }

    /// <summary>
    /// Only texts, buttons (with off state and sprite name), input fields and sprite colours get an
    /// entry; every other component gives null and is filtered out.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text t => t.name + " \"" + t.text + "\"",
        Button b => b.name + (b.interactable ? "" : " (off)") + (b.GetComponent<Image>() is Image i && i.sprite != null ? " " + i.sprite.name : ""),
        InputField f => f.name + " [" + f.text + "]",
        SpriteRenderer s => s.name + " " + s.color,
        _ => null
    };
}
