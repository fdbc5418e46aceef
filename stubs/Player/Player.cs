// Stand-in for the engine's player: a console program that loads the game's scenes, runs frames
// and takes the user's clicks, one command a line. Player.Run does the same for tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Player
{
    const float FrameTime = 1f / 30f;
    const string Help = "Commands: wait SECONDS | click NAME | hold NAME SECONDS | key | slide NAME VALUE | show";

    static TextWriter sOut = Console.Out;

    public static void Main(string[] args)
    {
        Run(ReadLines(Console.In), Console.Out);
    }

    static IEnumerable<string> ReadLines(TextReader reader)
    {
        string line;
        while ((line = reader.ReadLine()) != null) yield return line;
    }

    /// <summary>Starts the game (Start) and runs the commands until their end or until the game quits.</summary>
    public static void Run(IEnumerable<string> commands, TextWriter output)
    {
        Start(output);
        foreach (string command in commands)
            if (!Execute(command)) break;
    }

    /// <summary>Runs the commands and gives back everything printed.</summary>
    public static string Run(IEnumerable<string> commands)
    {
        var sw = new StringWriter();
        Run(commands, sw);
        return sw.ToString();
    }

    /// <summary>Resets the engine (logging to output), sets the scene builder, loads "Menu_Standard" and runs a frame.</summary>
    public static void Start(TextWriter output)
    {
        sOut = output;
        Engine.Log = output;
        Engine.Reset();
        Engine.SceneBuilder = BuildScene;
        Engine.LoadLevelNow("Menu_Standard");
        Engine.Frame(FrameTime);
    }

    /// <summary>Runs one command line; false once the game has quit.</summary>
    public static bool Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return !Engine.QuitRequested;
        sOut.WriteLine("> " + line);
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(words[0].Length).Trim();
        float number;
        switch (words[0])
        {
            case "wait":
                if (words.Length == 2 && TryNumber(words[1], out number)) Wait(number);
                else sOut.WriteLine(Help);
                break;
            case "click":
                if (words.Length < 2) { sOut.WriteLine(Help); break; }
                Click(rest);
                break;
            case "hold":
                if (words.Length < 3 || !TryNumber(words[words.Length - 1], out number)) { sOut.WriteLine(Help); break; }
                Hold(LastWordOff(rest), number);
                break;
            case "key":
                // A key stays down for one frame only, and a second frame follows, so one command
                // always takes two frames.
                Engine.PressKey();
                Engine.Frame(FrameTime);
                Engine.Frame(FrameTime);
                break;
            case "slide":
                if (words.Length < 3 || !TryNumber(words[words.Length - 1], out number)) { sOut.WriteLine(Help); break; }
                Slide(LastWordOff(rest), number);
                break;
            case "show":
                Show();
                break;
            default:
                sOut.WriteLine(Help);
                break;
        }
        return !Engine.QuitRequested;
    }

    static bool TryNumber(string s, out float f) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); }

    static string LastWordOff(string s) { return s.Substring(0, s.TrimEnd().LastIndexOfAny(new[] { ' ', '\t' })).Trim(); }

    #region Commands

    /// <summary>Frames of 1/30 s for that much unscaled time.</summary>
    public static void Wait(float seconds)
    {
        // Time only passes in whole 1/30 s frames: 0.1 s gives 3 frames, and any positive wait
        // gives at least one.
        int frames = (int)Math.Round(seconds / FrameTime);
        if (frames == 0 && seconds > 0) frames = 1;
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame(FrameTime);
    }

    public static void Click(string name)
    {
        // A click is a named object under a mouse-down frame and then a mouse-up frame; no pointer
        // position is involved.
        GameObject go = Target(name, true);
        if (go == null) return;
        Engine.MouseDown(go);
        Engine.Frame(FrameTime);
        Engine.MouseUp(go);
        Engine.Frame(FrameTime);
    }

    public static void Hold(string name, float seconds)
    {
        GameObject go = Target(name, true);
        if (go == null) return;
        Engine.MouseDown(go);
        Wait(seconds);
        Engine.MouseUp(go);
        Engine.Frame(FrameTime);
    }

    public static void Slide(string name, float value)
    {
        GameObject go = Target(name, false);
        if (go == null) return;
        // The slider value is set outright; no drag input is sent.
        go.GetComponent<UISlider>().sliderValue = value;
        Engine.Frame(FrameTime);
    }

    /// <summary>Prints the active screens (top last) and under each the text of its active labels.</summary>
    public static void Show()
    {
        if (Screens().Count == 0) sOut.WriteLine("(no active screen)");
        foreach (GameObject screen in Screens())
        {
            sOut.WriteLine("[" + screen.name + "]");
            ShowLabels(screen.transform);
        }
    }

    static void ShowLabels(Transform t)
    {
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf) continue;
            foreach (UILabel label in child.gameObject.GetComponents<UILabel>())
                sOut.WriteLine("  " + (child.name == "Label" ? t.name : child.name) + ": " + (label.text ?? "").Replace("\r", "").Replace("\n", "\\n"));
            ShowLabels(child);
        }
    }

    #endregion

    #region Finding objects

    /// <summary>The active screens, the active children of "UI Root (2D)/2D Camera", latest activated last.</summary>
    public static List<GameObject> Screens()
    {
        var screens = new List<GameObject>();
        foreach (GameObject go in Engine.Objects)
        {
            Transform p = go.transform.parent;
            if (go.activeInHierarchy && p != null && p.name == "2D Camera" && p.parent != null && p.parent.name == "UI Root (2D)")
                screens.Add(go);
        }
        screens.Sort((a, b) => Engine.ActivationOrder(a).CompareTo(Engine.ActivationOrder(b)));
        return screens;
    }

    /// <summary>
    /// The active object of that name, preferring the one under the latest activated screen. A name no
    /// object under the active screens has is made under the top screen (when create); an inactive one
    /// there can't be used.
    /// </summary>
    static GameObject Target(string name, bool create)
    {
        var active = new List<GameObject>();
        bool any = false;
        List<GameObject> screens = Screens();
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name != name) continue;
            if (go.activeInHierarchy) active.Add(go);
            else if (screens.Exists(screen => go.transform.IsChildOf(screen.transform))) any = true;
        }
        if (active.Count > 0)
        {
            for (int i = screens.Count - 1; i >= 0; i--)
                foreach (GameObject go in active)
                    if (go.transform.IsChildOf(screens[i].transform)) return go;
            return active[0];
        }
        if (any)
        {
            sOut.WriteLine(name + " is not active, it can't be clicked");
            return null;
        }
        if (!create || screens.Count == 0)
        {
            sOut.WriteLine("No object named " + name);
            return null;
        }
        // Unlike any real player, a name that no object has gets a new empty object under the top
        // screen, so the click still carries that name.
        var made = new GameObject(name);
        made.transform.parent = screens[screens.Count - 1].transform;
        return made;
    }

    #endregion

    #region Scene builder

    static readonly string[] MenuScreens = {
        "GTNSplash:CGTNScreen", "SteamError:CAnnouncementScreen", "MainMenu:CMainMenuScreen", "Options:COptionsScreen",
        "About:CAboutScreen", "Credits:CAboutScreen", "Help:CHelpScreen", "Achievement:CAchievementScreen",
        "Difficulty:CDifficultyScreen", "LoadScreen:CLoadScreen", "LoadScene:CLoadingScreen", "Confirm:CConfirmOverlay" };

    static readonly string[] GameScreens = {
        "Game:CInGameScreen", "Equipment:CEquipmentScreen", "EquipmentSelection:CEquipmentSelectionScreen",
        "CardSelect:CCardSelectScreen", "Pause:CPauseScreen", "Options:COptionsScreen", "Help:CHelpScreen",
        "LoadScreen:CLoadScreen", "EndGame:CEndScreen", "LoadScene:CLoadingScreen", "MessageBox:CMessageBoxOverlay",
        "Confirm:CConfirmOverlay" };

    /// <summary>Makes the named scene's objects and puts the game's scripts on them.</summary>
    public static void BuildScene(string scene)
    {
        // Scenes are made in code as bare objects, one for each screen, with no contents from a
        // scene file; scripts are found by class name in the assembly named Game.
        switch (scene)
        {
            case "Menu_Standard":
            case "Menu_Mobile":
                AddScreens(MenuScreens);
                AddScript(new GameObject("GameStart"), "CGameStart");
                break;
            case "MotionComic":
            case "MotionComic Low Performance":
                Transform camera = AddScreens(new[] { "LoadScene:CLoadingScreen" });
                var comic = new GameObject("MotionGraphic");
                comic.transform.parent = camera;
                AddScript(comic, "CMotionGraphicScreen");
                break;
            case "Game_Standard":
            case "Game_Widescreen":
            case "Game_MobileWidescreen":
                Transform cam = AddScreens(GameScreens);
                var tutorial = new GameObject("TutorialOverlay");
                tutorial.SetActive(false);
                tutorial.transform.parent = cam;
                var dice = new GameObject("Object_DiceRoll");
                for (int i = 1; i <= 6; i++)
                {
                    var roller = new GameObject("Dice_Roller_" + i);
                    roller.transform.parent = dice.transform;
                    AddScript(roller, "DiceRoller");
                }
                AddScript(new GameObject("GameStart"), "CGameStart");
                break;
            default:
                Debug.LogWarning("Scene builder: no scene named " + scene);
                break;
        }
    }

    /// <summary>"UI Root (2D)/2D Camera" with a Camera, and under it one inactive object a screen carrying its script.</summary>
    static Transform AddScreens(string[] screens)
    {
        var root = new GameObject("UI Root (2D)");
        var camera = new GameObject("2D Camera");
        camera.transform.parent = root.transform;
        camera.AddComponent<Camera>();
        foreach (string entry in screens)
        {
            string[] parts = entry.Split(':');
            var screen = new GameObject(parts[0]);
            screen.SetActive(false);
            screen.transform.parent = camera.transform;
            AddScript(screen, parts[1]);
        }
        return camera.transform;
    }

    static Assembly sGame;

    static void AddScript(GameObject go, string typeName)
    {
        if (sGame == null) sGame = Assembly.Load("Game");
        Type type = sGame.GetType(typeName);
        // A class missing from the game assembly is logged and skipped, and the build goes on.
        if (type == null) Debug.Log("Scene builder: no class " + typeName + ", skipped on " + go.name);
        else go.AddComponent(type);
    }

    #endregion
}
