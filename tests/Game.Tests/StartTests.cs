using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary> Issue 8: the start from the boot scene, localization, options, the pause menu and the service buttons. </summary>
public class StartTests
{
    static OptionBool s_fullVersion;
    static int s_cleanups;

    static void SetStatic(Type t, string field, object value)
    {
        t.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    /// <summary> A fresh world: what a new process would have. </summary>
    static void Fresh()
    {
        UnityHost.Reset();
        GameGUIManager.Reset();
        SystemGUI.NotifyProfilesCorrupted = false;
        SetStatic(typeof(Node), "s_titleInitDone", false);
        SetStatic(typeof(Node), "s_gameInitDone", false);
        SetStatic(typeof(LocalText), "m_dictionary", null);
        ProfileManager.RefreshProfiles();
        DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) d = d.Parent;
        UnityHost.StreamingAssetsPath = Path.Combine(d.FullName, "src", "Assets", "StreamingAssets");
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject g = UnityHost.Prefab(name);
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    static T Add<T>(GameObject g, params object[] fields) where T : Component
    {
        T c = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) UnityHost.SetField(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
    {
        T a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        for (int i = 0; i < fields.Length; i += 2) UnityHost.SetField(a, (string)fields[i], fields[i + 1]);
        return a;
    }

    static SystemGUIMenuSignup In(SystemGUIMenu menu, float order) { return new SystemGUIMenuSignup { menu = menu, drawOrder = order }; }

    static void TitleInit(GameObject g)
    {
        Add<DontDestroyOnLoad>(g);
        UnityHost.RegisterResource("TitleInitPrefabs/" + g.name, g);
    }

    static GameObject Node(string name, bool title)
    {
        GameObject g = Make(name);
        Add<Node>(g, "m_titleInitOnly", title, "m_sceneHasGUI", !title, "m_saveOnArrival", !title);
        if (title) Add<TitleScreenLauncher>(g, "m_delayBeforeMenuAppears", 1f);
        UnityHost.RegisterScene(name, () => Object.Instantiate(g));
        return g;
    }

    /// <summary> The boot, title, start and service scenes and the title-init prefabs, as examples/Host builds them. </summary>
    static void Game(bool bfg = true)
    {
        Fresh();
        UnityHost.RegisterResource("Build Settings/BFGLibSettings", Asset<BFGLibSettings>("BFG", "m_enableBFGLib", bfg));
        StateString location = Asset<StateString>("location");
        s_fullVersion = Asset<OptionBool>("Full Version");
        GameObject boot = Make("Boot");
        Add<LocalText>(boot, "m_nextScene", "Title");
        UnityHost.RegisterScene("Boot", () => Object.Instantiate(boot));
        Node("Title", true);
        Node("Credits", true);
        Node(UpsellScreen.SceneName, true);
        GameObject menuButton = Make("Menu Button", Node("Start", false));
        Add<BoxCollider>(menuButton, "size", new Vector3(80, 80, 1));
        Add<Button3D>(menuButton);
        Add<MenuButton>(menuButton);
        GameObject cam = Make("Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(cam, "orthographicSize", 384f);
        TitleInit(cam);
        GameObject state = Make("State");
        Add<StateManager>(state, "m_variables", new StateVariable[] { location }, "m_currentLocationVar", location);
        TitleInit(state);
        GameObject options = Make("Options");
        Add<OptionManager>(options, "m_defaultBuildLayer", new OptionSet[0], "m_masterSetList", new OptionSet[0]);
        TitleInit(options);
        GameObject gui = Make("SystemGUI"), mainObj = Make("Main", gui), ingameObj = Make("Ingame", gui);
        Add<SystemGUI>(gui, "m_guiSkin", Asset<GUISkin>("Skin"), "m_guiTransitionDuration", 0.2f, "m_titleSceneName", "Title",
            "m_adModes", new[] { "main", "ingame" }, "m_inputBlocker", Add<BoxCollider>(Make("Blocker", gui)));
        SystemGUIMenu main = Add<SystemGUIFlexBoxMenu>(mainObj, "m_menuName", "main", "m_area", Asset<ScriptableRect>("Area"));
        SystemGUIMenu ingame = Add<SystemGUIFlexBoxMenu>(ingameObj, "m_menuName", "ingame", "m_area", Asset<ScriptableRect>("Area"));
        Add<PlayButton>(mainObj, "m_menu", In(main, 0), "m_startScene", "Start", "m_profileLocationVar", location);
        Add<MoreGamesButton>(mainObj, "m_menu", In(main, 1));
        Add<SupportButton>(mainObj, "m_menu", In(main, 2));
        Add<TellFriendXpromoButton>(mainObj, "m_menu", In(main, 3), "m_showOnAndroid", true);
        Add<CreditsButton>(mainObj, "m_menu", In(main, 4), "m_creditsScene", "Credits", "m_showOnAndroid", true);
        Add<QuitButton>(mainObj, "m_menu", In(main, 9));
        Add<ResumeButton>(ingameObj, "m_menu", In(ingame, 0));
        Add<ToTitleButton>(ingameObj, "m_menu", In(ingame, 1));
        Add<PurchaseButton>(ingameObj, "m_menu", In(ingame, 2), "m_fullVersionOption", s_fullVersion);
        Add<QuitButton>(ingameObj, "m_menu", In(ingame, 9));
        Add<ProfileCreateWindow>(Make("New Profile", gui), "m_maxNameLength", 12);
        TitleInit(gui);
        GameObject teaser = Make("Teaser");
        Add<RatingTeaser>(teaser, "m_teaserText", Asset<TaggedText>("Teaser", "text", "Rate"), "m_skin", Asset<GUISkin>("Skin"));
        Add<MeshRenderer>(teaser);
        TitleInit(teaser);
        foreach (Type t in new[] { typeof(HybridInput), typeof(SkippableLockout), typeof(FullscreenFader), typeof(SceneLoader) })
        {
            GameObject g = Make(t.Name);
            g.AddComponent(t);
            TitleInit(g);
        }
    }

    /// <summary> From the boot scene (a profile made before) to the main menu. </summary>
    static void ToMainMenu(bool bfg = true)
    {
        Game(bfg);
        ProfileManager.CurrentProfile = ProfileManager.CreateProfile("Anna");
        Application.LoadLevel("Boot");
        UnityHost.Run(2);
    }

    static void Press(string button, float seconds = 1)
    {
        UnityHost.ClickButton(button);
        UnityHost.Run(seconds);
    }

    [Fact]
    public void BootReachesTheTitleAndTheMainMenuOpensAfterItsDelay()
    {
        Game();
        Application.LoadLevel("Boot");
        UnityHost.Run(0.5f);
        Assert.Equal("Title", Application.loadedLevelName);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Localization", "English.txt")));
        Assert.Null(SystemGUI.GetCurrentMode());
        UnityHost.Run(1);
        Assert.Equal("profiles/createNew", SystemGUI.GetCurrentMode());
        UnityHost.Run(0.5f);
        Assert.Contains("What is your Name?", UnityHost.Labels);
        ((Component)Object.FindObjectsOfType(typeof(ProfileCreateWindow))[0]).gameObject.SendMessage("CommitName", "Anna");
        UnityHost.Run(1);
        Assert.Equal("main", SystemGUI.GetCurrentMode());
        Assert.Equal("Anna", ProfileManager.CurrentProfile.Name);
        Assert.Equal(new[] { "Play", "More Games", "Support", "Tell a Friend", "Credits", "Exit" }, UnityHost.Buttons);
    }

    /// <summary> A French dictionary beside the English keys, chosen by the system's language. </summary>
    static LocalizationSettings French(LocalizationMode mode, string culture)
    {
        Fresh();
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        string dir = LocalText.LocalizationPath;
        Directory.CreateDirectory(dir);
        File.WriteAllLines(Path.Combine(dir, "English.txt"), new[] { "Exit", "Line\\none" });
        File.WriteAllLines(Path.Combine(dir, "French.txt"), new[] { "Quitter", "Ligne\\tun" });
        LocalizationSettings s = Asset<LocalizationSettings>("L", "m_mode", mode, "m_detectLanguage", true,
            "m_availableLanguages", new[] { "English", "French" });
        UnityHost.RegisterResource("Build Settings/LocalizationSettings", s);
        return s;
    }

    [Fact]
    public void LocalTextGivesTheLanguagesTextOrTheKeyOrNotFound()
    {
        LocalizationSettings s = French(LocalizationMode.Enabled, "fr-FR");
        Assert.Equal("Quitter", LocalText.Get("Exit"));
        Assert.Equal("Ligne\tun", LocalText.Get("Line\none"));
        Assert.Equal(FullSystemLanguage.French, LocalText.CurrentLanguage);
        Assert.Equal("<key not found>", LocalText.Get("Missing"));
        UnityHost.SetField(s, "m_mode", LocalizationMode.Development);
        Assert.Equal("Missing", LocalText.Get("Missing"));
        Assert.Equal("Quitter", LocalText.Get("Exit"));
        UnityHost.SetField(s, "m_mode", LocalizationMode.Disabled);
        Assert.Equal("Exit", LocalText.Get("Exit"));
    }

    [Fact]
    public void AnUnavailableSystemLanguageFallsBackToTheDefault()
    {
        French(LocalizationMode.Enabled, "de-DE");
        Assert.Equal("Exit", LocalText.Get("Exit"));
        Assert.Equal(FullSystemLanguage.English, LocalText.CurrentLanguage);
    }

    [Fact]
    public void OptionsApplyByPriorityAndLayerAndAreSaved()
    {
        Fresh();
        OptionBool flag = Asset<OptionBool>("Flag");
        OptionSet off = Asset<OptionSet>("Off", "m_priority", 0f, "m_setters", new[] { new OptionSetter(flag) { m_boolValue = false } });
        OptionSet on = Asset<OptionSet>("On", "m_priority", 1f, "m_setters", new[] { new OptionSetter(flag) { m_boolValue = true } });
        OptionSet onOff = Asset<OptionSet>("OnOff", "m_priority", 1f, "m_setters", new[] { new OptionSetter(flag) { m_boolValue = false } });
        File.WriteAllLines(OptionManager.GlobalFilePath, new[] { "On" });
        GameObject manager = Make("Options");
        Add<OptionManager>(manager, "m_defaultBuildLayer", new[] { off }, "m_masterSetList", new[] { off, on, onOff });
        Object.Instantiate(manager);
        GameObject chest = new GameObject("Chest");
        chest.active = false;
        Add<OptionControlled>(chest, "m_checkers", new[] { new OptionChecker(flag) });
        MetaState state = Add<MetaState>(chest);
        state.States = new[] { new MetaStateInfo(state) };
        Add<ClickLauncher>(chest, "m_queues", new[] { new LaunchInfo { actionQueue = Add<ActionQueue>(chest) } });
        chest.active = true;
        UnityHost.Step();
        Assert.True(flag.Value);                    // the global "On" read back beats the build layer's "Off"
        Assert.Equal(0, chest.layer);
        ProfileManager.CurrentProfile = ProfileManager.CreateProfile("Anna");
        OptionManager.Add(onOff, OptionLayer.Profile);
        Assert.False(flag.Value);                   // same priority on a later layer replaces
        Assert.Equal(2, chest.layer);
        Assert.Equal(new[] { "OnOff" }, File.ReadAllLines(ProfileManager.CurrentProfile.Folder + "profileOptions"));
        OptionManager.Remove(on, OptionLayer.Global);
        Assert.Empty(File.ReadAllLines(OptionManager.GlobalFilePath));
    }

    [Fact]
    public void PauseMenuResumesAndExitsToTheTitle()
    {
        ToMainMenu();
        SystemGUI.OnExitToTitleCleanup += () => s_cleanups++;
        Press("Play");
        Assert.Equal("Start", Application.loadedLevelName);
        UnityHost.PressKey(KeyCode.Escape);
        UnityHost.Run(1);
        Assert.Equal("ingame", SystemGUI.GetCurrentMode());
        Assert.Equal(new[] { "Resume Game", "Main Menu", "Purchase", "Exit" }, UnityHost.Buttons);
        Press("Resume Game");
        Assert.False(SystemGUI.IsOpen);
        UnityHost.SetMouse(new Vector3(512, 384, 0), true);    // the menu button at the centre
        UnityHost.Step();
        UnityHost.SetMouse(new Vector3(512, 384, 0), false);
        UnityHost.Run(1);
        Assert.Equal("ingame", SystemGUI.GetCurrentMode());
        int cleanups = s_cleanups;
        Press("Main Menu", 2);
        Assert.Equal(cleanups + 1, s_cleanups);
        Assert.Equal("Title", Application.loadedLevelName);
        Assert.Equal("main", SystemGUI.GetCurrentMode());
    }

    [Fact]
    public void PurchaseGoesToTheUpsellUnpaidAndExitQuits()
    {
        ToMainMenu();
        Press("Play");
        UnityHost.PressKey(KeyCode.Escape);
        UnityHost.Run(1);
        Press("Purchase");
        Assert.Equal(UpsellScreen.SceneName, Application.loadedLevelName);
        Assert.False(s_fullVersion.Value);
        UnityHost.Run(1);
        Press("Exit");
        Assert.True(UnityHost.QuitRequested);
    }

    [Fact]
    public void ServiceButtonsCallTheSDKsOnlyWhenOnline()
    {
        ToMainMenu();
        Assert.True(BFGLib.AdsShown);
        Press("More Games");
        Press("Tell a Friend");
        Assert.Contains("BFGLib: ShowMoreGames", UnityHost.Log);
        Assert.Contains("xpromo: TellAFriend", UnityHost.Log);
        UnityHost.Reachability = NetworkReachability.NotReachable;
        Press("Support");
        Assert.DoesNotContain("BFGLib: ShowSupport", UnityHost.Log);
        Assert.Contains("No internet connection found, did not open webpage", UnityHost.Log);
        BFGLib.RatingOpportunity();
        UnityHost.Run(1);
        Assert.Equal(new[] { "Not Now", "Rate" }, UnityHost.Buttons);
        Press("Rate");
        Assert.Contains("BFGLib: RateGameImmediately", UnityHost.Log);
        Assert.Equal("main", SystemGUI.GetCurrentMode());
        Press("Credits");
        Assert.Equal("Credits", Application.loadedLevelName);
    }

    [Fact]
    public void AdsShowOnlyWhenBFGIsEnabled()
    {
        ToMainMenu(bfg: false);
        Assert.Equal("main", SystemGUI.GetCurrentMode());
        Assert.DoesNotContain("BFGLib: ShowAds", UnityHost.Log);
    }

    [Fact]
    public void SideloadingFetchesTheNamedBundlesOnceOnlyWhenEnabled()
    {
        Fresh();
        string root = Path.Combine(Application.persistentDataPath, "server");
        Directory.CreateDirectory(root);
        File.WriteAllText(Path.Combine(root, "init.bundle"), "data");
        SideloadSettings s = Asset<SideloadSettings>("S", "m_rootURL", "file://" + root, "m_gameInitBundleName", "init.bundle",
            "m_sceneBundleNames", new string[0]);
        UnityHost.RegisterResource("Build Settings/SideloadSettings", s);
        Assert.Null(Sideloader.SideloadIfNecessary());
        UnityHost.SetField(s, "m_enableSideloading", true);
        Assert.NotNull(Sideloader.SideloadIfNecessary());
        UnityHost.Step();
        Assert.Equal("data", File.ReadAllText(Paths.GameAppDataPath + "init.bundle"));
        File.Delete(Path.Combine(root, "init.bundle"));
        Sideloader.SideloadIfNecessary();
        UnityHost.Step();
        Assert.DoesNotContain(UnityHost.Log, l => l.StartsWith("Error"));
    }
}
