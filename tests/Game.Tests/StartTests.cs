/*
 * Tests the full start from the Boot scene to the title and main menu, along with localization,
 * options, the pause menu, the purchase screen and the service buttons. Fresh resets the host and,
 * through reflection, the static init flags and text dictionary that a new process would start
 * without; it then rereads the profiles and points streaming assets at the game's own folder. Game
 * adds Program.Build's scenes and prefabs on top of that. ToMainMenu makes a profile and then
 * boots, so the tests reach the main menu without naming anyone. Several tests read UnityHost.Log
 * to see which SDK calls were made.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary> The start from the boot scene, localization, options, the pause menu and the service buttons. </summary>
public class StartTests
{
    /// <summary>
    /// The cleanup handler is added to a static event, so this counter can carry over between
    /// tests; the pause test compares before and after instead of assuming 0.
    /// </summary>
    static int s_cleanups;

    static void SetStatic(Type t, string field, object value)
    {
        // Reaches only non-public static fields; with any other name, GetField returns null and
        // the call throws.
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
        UnityHost.StreamingAssetsPath = Program.FindStreamingAssets();
    }

    /// <summary> The host's scenes and title-init prefabs. </summary>
    static void Game()
    {
        Fresh();
        Program.Build();
    }

    /// <summary> The host's object of this type and name (a prefab, asset or scene object). </summary>
    static T Find<T>(string name) where T : Object
    {
        // FindObjectsOfTypeAll also returns assets and inactive objects. The first one with the
        // name wins, and null is returned when none matches.
        return (T)Array.Find(Resources.FindObjectsOfTypeAll(typeof(T)), o => o.name == name);
    }

    /// <summary> From the boot scene (a profile made before) to the main menu. </summary>
    static void ToMainMenu()
    {
        // The profile exists and is current before boot, so the title opens the main menu rather
        // than the name window.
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
        // Half a second after boot the title is loaded and the English dictionary has been placed
        // under the data path, but no menu is open yet. One second later the name window opens.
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
        // The main menu's buttons, compared in their drawing order.
        Assert.Equal(new[] { "Play", "Options", "More Games", "Support", "Tell a Friend", "Achievements", "Credits", "Story", "Exit", "Not you?" }, UnityHost.Buttons);
    }

    /// <summary> A French dictionary beside the English keys, chosen by the system's language. </summary>
    static LocalizationSettings French(LocalizationMode mode, string culture)
    {
        // Fresh drops any dictionary already loaded, and the UI culture is set before the settings
        // so that language detection sees it.
        Fresh();
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        string dir = LocalText.LocalizationPath;
        Directory.CreateDirectory(dir);
        // Key and text are paired by line position. The written "\\n" and "\\t" are read back as a
        // real newline and tab, so the key "Line\none" gives "Ligne\tun".
        File.WriteAllLines(Path.Combine(dir, "English.txt"), new[] { "Exit", "Line\\none" });
        File.WriteAllLines(Path.Combine(dir, "French.txt"), new[] { "Quitter", "Ligne\\tun" });
        LocalizationSettings s = Program.Asset<LocalizationSettings>("L", "m_mode", mode, "m_detectLanguage", true,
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
        // A missing key gives "<key not found>" in Enabled mode and the key itself in Development
        // mode. Disabled returns the key even when a translation exists.
        UnityHost.SetField(s, "m_mode", LocalizationMode.Development);
        Assert.Equal("Missing", LocalText.Get("Missing"));
        Assert.Equal("Quitter", LocalText.Get("Exit"));
        UnityHost.SetField(s, "m_mode", LocalizationMode.Disabled);
        Assert.Equal("Exit", LocalText.Get("Exit"));
    }

    [Fact]
    public void SystemLanguageFallsBackToTheDefaultAndTellsPortugalFromBrazil()
    {
        // German is not offered, so the language falls back to English. pt-PT, with both
        // Portuguese variants offered, selects PortuguesePortugal.
        French(LocalizationMode.Enabled, "de-DE");
        Assert.Equal("Exit", LocalText.Get("Exit"));
        Assert.Equal(FullSystemLanguage.English, LocalText.CurrentLanguage);
        LocalizationSettings s = French(LocalizationMode.Enabled, "pt-PT");
        UnityHost.SetField(s, "m_availableLanguages", new[] { "English", "PortugueseBrazil", "PortuguesePortugal" });
        LocalText.Get("Exit");
        Assert.Equal(FullSystemLanguage.PortuguesePortugal, LocalText.CurrentLanguage);
    }

    [Fact]
    public void OptionsApplyByPriorityAndLayerAndAreSaved()
    {
        Fresh();
        OptionBool flag = Program.Asset<OptionBool>("Flag");
        // Priorities: Off 0, On 1, OnOff 1, and Blank 2 with no option, which gives it nothing to
        // set.
        OptionSet off = Program.Asset<OptionSet>("Off", "m_priority", 0f, "m_setters", new[] { new OptionSetter(flag) { m_boolValue = false } });
        OptionSet on = Program.Asset<OptionSet>("On", "m_priority", 1f, "m_setters", new[] { new OptionSetter(flag) { m_boolValue = true } });
        OptionSet onOff = Program.Asset<OptionSet>("OnOff", "m_priority", 1f, "m_setters", new[] { new OptionSetter(flag) { m_boolValue = false } });
        OptionSet blank = Program.Asset<OptionSet>("Blank", "m_priority", 2f, "m_setters", new[] { new OptionSetter(null) });   // no option chosen yet
        // The global file names On, and since On's priority 1 is above Off's 0, flag starts true.
        File.WriteAllLines(OptionManager.GlobalFilePath, new[] { "On" });
        GameObject manager = Program.Make("Options");
        Program.Add<OptionManager>(manager, "m_defaultBuildLayer", new[] { off }, "m_masterSetList", new[] { blank, off, on, onOff });
        Object.Instantiate(manager);
        GameObject chest = new GameObject("Chest");
        // The chest stays inactive while its components get their fields, and is then activated.
        chest.active = false;
        Program.Add<OptionControlled>(chest, "m_checkers", new[] { new OptionChecker(flag) });
        MetaState state = Program.Add<MetaState>(chest);
        state.States = new[] { new MetaStateInfo(state) };
        Program.Add<ClickLauncher>(chest, "m_queues", new[] { new LaunchInfo { actionQueue = Program.Add<ActionQueue>(chest) } });
        chest.active = true;
        UnityHost.Step();
        Assert.True(flag.Value);                    // the global "On" read back beats the build layer's "Off"
        Assert.Equal(0, chest.layer);
        ProfileManager.CurrentProfile = ProfileManager.CreateProfile("Anna");
        // OnOff has the same priority as On on a later layer, so flag becomes false and the
        // option-controlled chest moves from layer 0 to layer 2.
        OptionManager.Add(onOff, OptionLayer.Profile);
        Assert.False(flag.Value);                   // same priority on a later layer replaces
        Assert.Equal(2, chest.layer);
        // Removing On from the global layer rewrites the global file, leaving it empty.
        OptionManager.Remove(on, OptionLayer.Global);
        Assert.Empty(File.ReadAllLines(OptionManager.GlobalFilePath));
    }

    [Fact]
    public void PauseMenuResumesAndExitsToTheTitle()
    {
        Game();
        ToMainMenu();
        SystemGUI.OnExitToTitleCleanup += () => s_cleanups++;
        Press("Play");
        Assert.Equal("Start", Application.loadedLevelName);
        UnityHost.PressKey(KeyCode.Escape);
        UnityHost.Run(1);
        Assert.Equal("ingame", SystemGUI.GetCurrentMode());
        Assert.Equal(new[] { "Resume Game", "Options", "Main Menu", "Purchase", "Exit" }, UnityHost.Buttons);
        Press("Resume Game");
        Assert.False(SystemGUI.IsOpen);
        UnityHost.SetMouse(new Vector3(982, 724, 0), true);    // the menu button, top right
        // Held for one step and then released, the pointer makes a full click on the menu button,
        // which reopens the pause menu.
        UnityHost.Step();
        UnityHost.SetMouse(new Vector3(982, 724, 0), false);
        UnityHost.Run(1);
        Assert.Equal("ingame", SystemGUI.GetCurrentMode());
        int cleanups = s_cleanups;
        // Going back to the main menu runs the cleanup handler once, loads the title and opens
        // main.
        Press("Main Menu", 2);
        Assert.Equal(cleanups + 1, s_cleanups);
        Assert.Equal("Title", Application.loadedLevelName);
        Assert.Equal("main", SystemGUI.GetCurrentMode());
    }

    [Fact]
    public void PurchaseGoesToTheUpsellUnpaidAndExitQuits()
    {
        Game();
        ToMainMenu();
        Press("Play");
        UnityHost.PressKey(KeyCode.Escape);
        UnityHost.Run(1);
        // Purchase loads the upsell scene with the full version still unpaid; after 3 s there,
        // Exit asks the host to quit.
        Press("Purchase");
        Assert.Equal(UpsellScreen.SceneName, Application.loadedLevelName);
        Assert.False(Find<OptionBool>("Full Version").Value);
        UnityHost.Run(3);
        Press("Exit");
        Assert.True(UnityHost.QuitRequested);
    }

    [Fact]
    public void ServiceButtonsCallTheSDKsOnlyWhenOnline()
    {
        Game();
        SystemGUIMenu main = Find<SystemGUIMenu>("Main Menu");      // the xpromo Tell a Friend, drawn before BFG's
        // Adds the xpromo Tell a Friend button to the main menu, with m_showOnAndroid set.
        Program.Add<TellFriendXpromoButton>(main.gameObject, "m_menu", Program.In(main, 3.5f), "m_showOnAndroid", true);
        ToMainMenu();
        // Reaching main shows ads, and More Games and Tell a Friend reach both SDKs. Once offline,
        // Support logs the connection message and makes no SDK call.
        Assert.Contains("BFGLib: ShowAds", UnityHost.Log);
        Press("More Games");
        Press("Tell a Friend");
        Assert.Contains("BFGLib: ShowMoreGames", UnityHost.Log);
        Assert.Contains("xpromo: TellAFriend", UnityHost.Log);
        UnityHost.Reachability = NetworkReachability.NotReachable;
        Press("Support");
        Assert.DoesNotContain("BFGLib: ShowSupport", UnityHost.Log);
        Assert.Contains("No internet connection found, did not open webpage", UnityHost.Log);
        new GameObject("Rate").AddComponent<RatingPromptAction>().StartAction();   // BFG is enabled: its teaser
        UnityHost.Run(1);
        // The teaser offers Not Now and Rate, and Rate calls the SDK and leaves the GUI on main.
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
        Game();
        // A BFGLibSettings with its fields unset replaces the build's, and with it no ads are
        // shown on reaching main.
        UnityHost.RegisterResource("Build Settings/BFGLibSettings", Program.Asset<BFGLibSettings>("BFGLibSettings"));
        ToMainMenu();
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
        SideloadSettings s = Program.Asset<SideloadSettings>("S", "m_rootURL", "file://" + root, "m_gameInitBundleName", "init.bundle",
            "m_sceneBundleNames", new string[0]);
        UnityHost.RegisterResource("Build Settings/SideloadSettings", s);
        // With sideloading off, nothing starts and null comes back. Turned on, the call returns a
        // result, and one step later the bundle has been copied into the game's data folder.
        Assert.Null(Sideloader.SideloadIfNecessary());
        UnityHost.SetField(s, "m_enableSideloading", true);
        Assert.NotNull(Sideloader.SideloadIfNecessary());
        UnityHost.Step();
        Assert.Equal("data", File.ReadAllText(Paths.GameAppDataPath + "init.bundle"));
        // The source is deleted before a second call, and no error is logged, which shows that a
        // bundle already fetched is not requested again.
        File.Delete(Path.Combine(root, "init.bundle"));
        Sideloader.SideloadIfNecessary();
        UnityHost.Step();
        Assert.DoesNotContain(UnityHost.Log, l => l.StartsWith("Error"));
    }
}
