// The one short program that does Unity's part: builds the game's scenes and title-init prefabs in code, steps frames,
// reads typed commands from standard input and prints what the GUI drew and what the game logged.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Runs the game without an engine on top of UnityHost. Main resets the host, sets its data and
/// streaming-assets folders, builds every scene and title-init prefab in code through Build, loads
/// Boot, and then reads one command per line. Each command queues input on the host (a button
/// click, a slider value, a key, a tap), and Show steps frames at 30 per second and prints the new
/// log lines and the screen. Make, Add and Asset create prefabs, components and assets, setting
/// serialized fields by name the way a scene file holds them. s_skin links Build to
/// SystemGUIPrefab, and s_logShown carries over from one Show call to the next.
/// </summary>
static class Program
{
    /// <summary>
    /// Printed at start, for an unknown or empty command, and when a numeric argument is missing or
    /// unreadable.
    /// </summary>
    const string kHelp = "Commands: press <button text>[ #n] | slider <index> <value> | name <profile name> | escape | tap <x> <y> | wait <seconds> | quit";

    /// <summary>
    /// Created first in Build and handed to both SystemGUI and RatingTeaser, so it must exist
    /// before SystemGUIPrefab runs.
    /// </summary>
    static GUISkin s_skin;
    /// <summary>
    /// The real console writer, captured before Console.Out is silenced, so only this program's own
    /// prints reach the user.
    /// </summary>
    static TextWriter s_out;
    /// <summary>
    /// Index of the next UnityHost.Log entry to print; it only grows, so each entry is considered
    /// once across all Show calls.
    /// </summary>
    static int s_logShown;

    static void Main()
    {
        s_out = Console.Out;
        Console.SetOut(TextWriter.Null);    // the game's log is printed after each command, repeats folded
        UnityHost.Reset();
        UnityHost.DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), VersionInfo.ProductName);
        UnityHost.StreamingAssetsPath = FindStreamingAssets();
        Build();
        // Show(3) then runs three seconds of frames before the first prompt, so the first screen
        // the user sees comes after Boot has had time to move on.
        Application.LoadLevel("Boot");
        s_out.WriteLine(kHelp);
        Show(3);
        string line;
        // The loop ends at end of input (ReadLine gives null) or as soon as the host reports a
        // quit request.
        while (!UnityHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // A count of 2 keeps the rest of the line whole: "press New Game #2" gives the command
            // "press" and the argument "New Game #2".
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string arg = words.Length > 1 ? words[1] : "";
            // Each command is followed by two seconds of frames unless "wait" sets another span;
            // "wait 1" steps about 30 frames.
            float seconds = 2;
            try
            {
                switch (words[0])
                {
                    // When no such button is drawn, Press has already said so, and continue skips
                    // Show, so no frames run.
                    case "press": if (!Press(arg)) continue; break;
                    // "slider 0 0.5" sets slider 0 to 0.5. The invariant culture means the decimal
                    // mark is always '.', and a missing value raises IndexOutOfRangeException,
                    // which prints the help.
                    case "slider": string[] iv = arg.Split(' '); UnityHost.SetSlider(int.Parse(iv[0]), float.Parse(iv[1], CultureInfo.InvariantCulture)); break;
                    // The whole argument, spaces included, goes to every ProfileCreateWindow
                    // object in the scene; with none open nothing is sent, but frames still run.
                    case "name": Array.ForEach(Object.FindObjectsOfType(typeof(ProfileCreateWindow)), w => ((Component)w).gameObject.SendMessage("CommitName", arg)); break;
                    case "escape": UnityHost.PressKey(KeyCode.Escape); break;
                    case "tap": Tap(arg); break;
                    case "wait": seconds = float.Parse(arg, CultureInfo.InvariantCulture); break;
                    case "quit": Application.Quit(); break;
                    default: s_out.WriteLine(kHelp); continue;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                s_out.WriteLine(kHelp);     // a number missing or unreadable
                continue;
            }
            Show(seconds);
        }
    }

    /// <summary> Runs the frames, then prints the new log lines and what the GUI drew. </summary>
    static void Show(float seconds)
    {
        // One Step per 1/30 second of game time, stopping early once a quit is requested.
        for (float t = 0; t < seconds && !UnityHost.QuitRequested; t += 1f / 30f)
        {
            UnityHost.Step();
        }
        for (; s_logShown < UnityHost.Log.Count; s_logShown++)
        {
            // Consecutive equal entries print once: a log of a, a, b, a prints a, b, a. The
            // comparison also looks back to an entry printed by an earlier call, so a repeat that
            // spans two commands is folded as well.
            if (s_logShown == 0 || UnityHost.Log[s_logShown] != UnityHost.Log[s_logShown - 1])
            {
                s_out.WriteLine("  log: " + UnityHost.Log[s_logShown]);
            }
        }
        s_out.WriteLine("--- scene " + Application.loadedLevelName + " ---\n" + UnityHost.Screen() + "\n---");
    }

    /// <summary> Queues a click on the n-th button of the text ("text #n", else the first) drawn now; false, said, if there is none. </summary>
    static bool Press(string arg)
    {
        // The lazy group, the optional space and the anchored "#digits" split off a trailing
        // count: "Play #2" gives "Play" and 2, while "Play" does not match and counts as the
        // first.
        Match m = Regex.Match(arg, @"^(.*?) ?#(\d+)$");
        string text = m.Success ? m.Groups[1].Value : arg;
        int nth = m.Success ? int.Parse(m.Groups[2].Value) : 1;
        // Only buttons whose drawn text equals the given text exactly are counted, in the order
        // UnityHost.Buttons lists them.
        if (UnityHost.Buttons.Count(b => b == text) < nth)
        {
            s_out.WriteLine("No button \"" + arg + "\" on screen.");
            return false;
        }
        UnityHost.ClickButton(text, nth);
        return true;
    }

    /// <summary> A finger down and up at a screen pixel (origin bottom left, 1024x768). </summary>
    static void Tap(string arg)
    {
        string[] xy = arg.Split(' ');
        Vector3 p = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
        // The one Step between down and up lets the game see the finger held for a frame; the
        // release is handled in the frames Show runs afterwards.
        UnityHost.SetMouse(p, true);
        UnityHost.Step();
        UnityHost.SetMouse(p, false);
    }

    internal static string FindStreamingAssets()
    {
        // Walks up from the executable's folder, so the host finds src/Assets/StreamingAssets from
        // any output folder beneath it, and throws once it passes the file-system root.
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string path = Path.Combine(d.FullName, "src", "Assets", "StreamingAssets");
            if (Directory.Exists(path)) return path;
        }
        throw new DirectoryNotFoundException("src/Assets/StreamingAssets");
    }

    /// <summary> A prefab object (outside the scene until cloned), optionally a child of another. </summary>
    internal static GameObject Make(string name, GameObject parent = null, float z = 0)
    {
        GameObject g = UnityHost.Prefab(name);
        if (parent != null) g.transform.parent = parent.transform;
        // z sets depth toward the camera at -10: the input blocker sits at -8 and the popup at -5,
        // both in front of scene objects at 0.
        g.transform.localPosition = new Vector3(0, 0, z);
        return g;
    }

    /// <summary> Adds a component with its serialized fields, as a scene file holds them: name, value, name, value... </summary>
    internal static T Add<T>(GameObject g, params object[] fields) where T : Component
    {
        T c = g.AddComponent<T>();
        // Field names and values must come in pairs; an odd count throws IndexOutOfRangeException
        // at fields[i + 1].
        for (int i = 0; i < fields.Length; i += 2) UnityHost.SetField(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    internal static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
    {
        T a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        for (int i = 0; i < fields.Length; i += 2) UnityHost.SetField(a, (string)fields[i], fields[i + 1]);
        return a;
    }

    /// <summary>
    /// Each call makes a new ScriptableRect, so no two menus share one rectangle asset.
    /// </summary>
    static ScriptableRect Area(float x, float y, float w, float h) { return Asset<ScriptableRect>("Area", "x", x, "y", y, "width", w, "height", h); }
    /// <summary>
    /// The draw orders used below leave 1 in both menus for the Settings entry.
    /// </summary>
    internal static SystemGUIMenuSignup In(SystemGUIMenu menu, float order) { return new SystemGUIMenuSignup { menu = menu, drawOrder = order }; }
    static BoxCollider Box(GameObject g, float w, float h) { return Add<BoxCollider>(g, "size", new Vector3(w, h, 1)); }

    /// <summary>
    /// The scene is a factory that clones root on every load, so the prefab itself is never changed
    /// and each load starts fresh.
    /// </summary>
    static void Scene(string name, GameObject root) { UnityHost.RegisterScene(name, () => Object.Instantiate(root)); }

    static void TitleInit(string name, GameObject prefab)
    {
        // Without this component the clones of title-init prefabs would be destroyed by the next
        // scene load.
        Add<DontDestroyOnLoad>(prefab);
        UnityHost.RegisterResource("TitleInitPrefabs/" + name, prefab);
    }

    /// <summary> The build settings, the scenes (boot, title, a start node, and the service scenes) and the title-init prefabs. </summary>
    internal static void Build()
    {
        s_skin = Asset<GUISkin>("Skin");
        // BuildSettings loads "Build Settings/" plus the type name; registering each one here
        // keeps it from logging an error and falling back to defaults.
        UnityHost.RegisterResource("Build Settings/LocalizationSettings", Asset<LocalizationSettings>("LocalizationSettings"));
        UnityHost.RegisterResource("Build Settings/BFGLibSettings", Asset<BFGLibSettings>("BFGLibSettings", "m_enableBFGLib", true));
        UnityHost.RegisterResource("Build Settings/EtceteraSettings", Asset<EtceteraSettings>("EtceteraSettings"));
        UnityHost.RegisterResource("Build Settings/SideloadSettings", Asset<SideloadSettings>("SideloadSettings"));
        UnityHost.RegisterResource("Build Settings/BuildLayerOptions", Asset<BuildLayerOptions>("BuildLayerOptions"));

        // Game state and options
        StateString location = Asset<StateString>("location");
        OptionBool fullVersion = Asset<OptionBool>("Full Version");
        // The Demo set holds one setter that turns Full Version off; OptionManager gets Demo as
        // both its default build layer and its master set list below.
        OptionSetter unpaid = new OptionSetter(fullVersion) { m_boolValue = false };
        OptionSet demo = Asset<OptionSet>("Demo", "m_priority", 0f, "m_setters", new[] { unpaid });

        // Scenes
        GameObject boot = Make("Boot");
        Add<LocalText>(boot, "m_nextScene", "Title");
        Scene("Boot", boot);
        Scene("Title", TitleLike("Title", 1));
        // UpsellScreen.SceneName is "Upsell", so the offer scene is registered like the other
        // title-like scenes.
        foreach (string s in new[] { "Credits", "Achievements", "Story", UpsellScreen.SceneName })
        {
            Scene(s, TitleLike(s, 3));     // shown a few seconds, then the main menu again
        }
        GameObject start = Make("Start");
        Add<Node>(start);
        GameObject chest = Make("Old Chest", start);
        Box(chest, 200, 200);
        MetaState state = Add<MetaState>(chest);
        state.States = new[] { new MetaStateInfo(state) };
        ShowPopupMessageAction show = Add<ShowPopupMessageAction>(chest, "m_popupMessage", Asset<PopupMessage>("Chest", "key", "The old chest creaks open. It is empty."));
        ActionQueue queue = Add<ActionQueue>(chest, "m_actions", new ActionQueueElement[] { show });
        // A click on the chest's collider runs this launcher, which plays the queue, whose single
        // action shows the Chest popup.
        Add<ClickLauncher>(chest, "m_queues", new[] { new LaunchInfo { actionQueue = queue } });
        GameObject menuButton = Make("Menu Button", start);
        // With the 384 orthographic size the view spans 1024x768 world units, one unit per pixel,
        // centred on the origin; the chest is tapped at "tap 512 384" and this button at "tap 982
        // 724".
        menuButton.transform.localPosition = new Vector3(470, 340, 0);
        Box(menuButton, 80, 80);
        Add<Button3D>(menuButton);
        Add<MenuButton>(menuButton);
        Scene("Start", start);

        // Title-init prefabs
        GameObject camera = Make("Main Camera", null, -10);
        // 384 is half the 768-pixel screen height, which gives one world unit per pixel.
        Add<Camera>(camera, "orthographicSize", 384f);
        TitleInit("Camera", camera);
        GameObject stateManager = Make("State Manager");
        Add<StateManager>(stateManager, "m_variables", new StateVariable[] { location }, "m_currentLocationVar", location);
        TitleInit("StateManager", stateManager);
        GameObject options = Make("Option Manager");
        Add<OptionManager>(options, "m_defaultBuildLayer", new[] { demo }, "m_masterSetList", new[] { demo });
        TitleInit("OptionManager", options);
        TitleInit("SystemGUI", SystemGUIPrefab(location, fullVersion));
        GameObject services = Make("Service Object");
        Add<MeshRenderer>(services);
        // The rectangle 312, 250, 400, 200 centres the box across 1024 pixels (312 + 400 + 312).
        Add<RatingTeaser>(services, "m_teaserText", Asset<TaggedText>("Teaser", "text", "Enjoying the game? Please rate it!"),
            "m_skin", s_skin, "m_boxRect", new Rect(312, 250, 400, 200));
        TitleInit("RatingTeaser", services);
        // These components get no fields, only their own object, registered under the type name.
        foreach (Type t in new[] { typeof(HybridInput), typeof(SkippableLockout), typeof(FullscreenFader), typeof(SceneLoader), typeof(HintStatus) })
        {
            GameObject g = Make(t.Name);
            g.AddComponent(t);
            TitleInit(t.Name, g);
        }
        GameObject init = Make("Static Init");
        Add<StaticInit>(init, "m_challengeGraph", new TextAsset(""));
        TitleInit("StaticInit", init);
        GameObject popup = Make("Popup Message", null, -5);
        // A full-screen collider in front of the scene, so while the popup is shown a tap anywhere
        // lands on it.
        Box(popup, 1024, 768);
        GameObject cont = Make("Continue", popup);
        Add<MeshRenderer>(cont);
        Add<PopupMessageDisplay>(popup, "text", Add<OnGUITextImage>(popup, "m_rect", new Rect(262, 300, 500, 200)),
            "m_backdropSprite", Add<Sprite>(popup), "m_continueText", Add<TextMesh>(cont), "m_emitters", new ParticleEmitter[0]);
        TitleInit("PopupMessageDisplay", popup);
    }

    /// <summary> A node that needs no game init and opens the main menu after a delay. </summary>
    static GameObject TitleLike(string name, float delay)
    {
        GameObject g = Make(name);
        Add<Node>(g, "m_titleInitOnly", true, "m_sceneHasGUI", false, "m_saveOnArrival", false);
        // Title opens the menu after 1 second, and Credits, Achievements, Story and Upsell after
        // 3.
        Add<TitleScreenLauncher>(g, "m_delayBeforeMenuAppears", delay);
        return g;
    }

    /// <summary> SystemGUI with the main and in-game menus, their buttons and the profile, settings and notice windows. </summary>
    static GameObject SystemGUIPrefab(StateString location, OptionBool fullVersion)
    {
        GameObject gui = Make("SystemGUI");
        GameObject blocker = Make("Input Blocker", gui, -8);
        // The blocker's full-screen collider at z -8 sits in front of both the popup and the
        // scene. The ad modes repeat the two menu names created below.
        Add<SystemGUI>(gui, "m_guiSkin", s_skin, "m_guiTransitionDuration", 0.2f, "m_inputBlocker", Box(blocker, 1024, 768),
            "m_titleSceneName", "Title", "m_adModes", new[] { "main", "ingame" });
        GameObject mainObj = Make("Main Menu", gui), ingameObj = Make("In-game Menu", gui);
        SystemGUIMenu main = Add<SystemGUIFlexBoxMenu>(mainObj, "m_menuName", "main", "m_area", Area(0, 0, 400, 600));
        SystemGUIMenu ingame = Add<SystemGUIFlexBoxMenu>(ingameObj, "m_menuName", "ingame", "m_area", Area(0, 0, 400, 400));
        // "Start" must match the scene registered in Build; orders 1 and 8 are unused here, and
        // Settings fills 1.
        Add<PlayButton>(mainObj, "m_menu", In(main, 0), "m_startScene", "Start", "m_profileLocationVar", location);
        Add<MoreGamesButton>(mainObj, "m_menu", In(main, 2));
        Add<SupportButton>(mainObj, "m_menu", In(main, 3));
        Add<TellFriendButton>(mainObj, "m_menu", In(main, 4));
        Add<AchievementsButton>(mainObj, "m_menu", In(main, 5), "m_achievementsScene", "Achievements", "m_showOnAndroid", true);
        Add<CreditsButton>(mainObj, "m_menu", In(main, 6), "m_creditsScene", "Credits", "m_showOnAndroid", true);
        Add<StoryButton>(mainObj, "m_menu", In(main, 7), "m_storyScene", "Story", "m_showOnAndroid", true);
        Add<QuitButton>(mainObj, "m_menu", In(main, 9));
        Add<WelcomeBox>(mainObj, "m_area", Area(20, 20, 200, 100));
        Add<ResumeButton>(ingameObj, "m_menu", In(ingame, 0));
        Add<ToTitleButton>(ingameObj, "m_menu", In(ingame, 2));
        Add<PurchaseButton>(ingameObj, "m_menu", In(ingame, 3), "m_fullVersionOption", fullVersion);
        Add<QuitButton>(ingameObj, "m_menu", In(ingame, 9));
        // SettingsMenu signs up in both menus at order 1, between Play or Resume at 0 and the
        // entry at 2.
        Add<SettingsMenu>(Make("Settings", gui), "m_width", 500f, "m_versionRect", Area(10, 10, 200, 40), "m_menus", new[] { In(main, 1), In(ingame, 1) });
        Add<ProfileMenu>(Make("Profiles", gui), "m_profilesWidth", 400f, "m_maxProfiles", 4);
        Add<ProfileCreateWindow>(Make("New Profile", gui), "m_newProfileWidth", 400f, "m_maxNameLength", 12);
        Add<ProfileDeleteWindow>(Make("Delete Profile", gui), "m_width", 400f);
        Add<ConfirmNewGameWindow>(Make("Confirm New Game", gui), "m_width", 400f, "m_startScene", "Start");
        Add<CorruptProfileWindow>(Make("Corrupt Profile", gui), "m_width", 400f);
        return gui;
    }
}
