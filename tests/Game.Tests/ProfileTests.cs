/*
 * Tests profile creation, choice, deletion, corruption handling and saving through the title
 * menus. Title rebuilds the world for each test: it resets the host, can carry the old save folder
 * over, makes fresh state variables, builds the kept objects (state manager, fader, scene loader,
 * lockout, system GUI with its menus and windows), registers three scenes and loads Title. Type
 * and Click drive the GUI by name and then run half a second so the windows settle before the next
 * assertion. The static fields hold the variables and the GUI object of the latest Title call, so
 * every test calls Title first.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary> Profiles through the title menus, saving, and state variables. </summary>
public class ProfileTests
{
    static StateString s_loc;
    static StateBool s_visited;
    static StateInt s_count;
    static GameObject s_gui;

    /// <summary>
    /// State variables and options are matched by name; this is why the state file holds lines such
    /// as "location\tHall".
    /// </summary>
    internal static T Var<T>(string name) where T : ScriptableObject
    {
        T v = ScriptableObject.CreateInstance<T>();
        v.name = name;
        return v;
    }

    /// <summary> Adds a component with its serialized fields set before Awake, as a scene load does. </summary>
    internal static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        // Deactivating the object holds back Awake until the fields are set, and restoring the
        // earlier active flag then runs it. Fields come as name/value pairs, so an odd count
        // throws on fields[i + 1].
        bool active = go.active;
        go.active = false;
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            UnityHost.SetField(c, (string)fields[i], fields[i + 1]);
        }
        go.active = active;
        return c;
    }

    /// <summary> The kept machinery (state, scene loader, system menus), then the title scene; keepDisk: a restart. </summary>
    static void Title(bool noProfiles = false, bool keepDisk = false)
    {
        // The data path is read before the Reset. With keepDisk, each entry under the old path is
        // moved into the path as it stands after the Reset, so profiles saved earlier survive a
        // restart.
        string disk = Application.persistentDataPath;
        UnityHost.Reset();
        if (keepDisk)
        {
            foreach (string f in Directory.GetFileSystemEntries(disk))
            {
                Directory.Move(f, Path.Combine(Application.persistentDataPath, Path.GetFileName(f)));
            }
        }
        // Clears the current profile and the corruption notice, so no test starts with either left
        // over from another.
        ProfileManager.CurrentProfile = null;
        SystemGUI.NotifyProfilesCorrupted = false;
        s_loc = Var<StateString>("location");
        s_visited = Var<StateBool>("visited Hall");
        s_count = Var<StateInt>("count");
        GameObject m = new GameObject("Machinery");
        Object.DontDestroyOnLoad(m);
        // s_loc is also the current-location variable, so arriving at a node records that node's
        // name in it.
        Add<StateManager>(m, "m_variables", new StateVariable[] { s_loc, s_visited, s_count }, "m_currentLocationVar", s_loc);
        m.AddComponent<MeshRenderer>();
        Add<FullscreenFader>(m);
        Add<SceneLoader>(m);
        Add<SkippableLockout>(m);
        OptionBool option = null;
        // The option stays null unless asked for. When it is set, it goes to the GUI, the play
        // button and the welcome box, and the title then starts with a nameless current profile.
        if (noProfiles)
        {
            option = Var<OptionBool>("noProfiles");
            UnityHost.SetField(option, "m_value", true);
        }
        LocalizationSettings texts = ScriptableObject.CreateInstance<LocalizationSettings>();
        // With localization disabled, text lookups return their keys unchanged, so the tests can
        // assert on the English labels.
        UnityHost.SetField(texts, "m_mode", LocalizationMode.Disabled);
        UnityHost.RegisterResource("Build Settings/LocalizationSettings", texts);
        s_gui = new GameObject("SystemGUI");
        Object.DontDestroyOnLoad(s_gui);
        GameObject blocker = new GameObject("Blocker");
        blocker.transform.parent = s_gui.transform;
        // The blocker is a child with a BoxCollider, handed to the GUI as its input blocker.
        Add<SystemGUI>(s_gui, "m_guiSkin", ScriptableObject.CreateInstance<GUISkin>(), "m_adModes", new string[0],
            "m_inputBlocker", blocker.AddComponent<BoxCollider>(), "m_noProfilesOption", option);
        ScriptableRect area = ScriptableObject.CreateInstance<ScriptableRect>();
        // The play button and the welcome box take the main menu and its area rect, so they draw
        // inside that menu.
        SystemGUIMenu main = Add<SystemGUIMenu>(s_gui, "m_menuName", "main", "m_area", area);
        Add<PlayButton>(s_gui, "m_menu", new SystemGUIMenuSignup { menu = main }, "m_startScene", "Start",
            "m_profileLocationVar", s_loc, "m_noProfilesOption", option, "m_style", "button");
        Add<WelcomeBox>(s_gui, "m_area", area, "m_welcomeWindowStyle", "box", "m_noProfilesOption", option);
        Add<ProfileCreateWindow>(s_gui, "m_maxNameLength", 12);
        Add<ProfileMenu>(s_gui, "m_maxProfiles", 4);
        Add<ProfileDeleteWindow>(s_gui);
        Add<CorruptProfileWindow>(s_gui);
        Add<ConfirmNewGameWindow>(s_gui, "m_startScene", "Start");
        // Title holds only a TitleScreenLauncher; Start and Hall each hold a Node built with
        // m_titleInitOnly set before its Awake.
        UnityHost.RegisterScene("Title", () => new GameObject("Title").AddComponent<TitleScreenLauncher>());
        UnityHost.RegisterScene("Start", () => Add<Node>(new GameObject("Node"), "m_titleInitOnly", true));
        UnityHost.RegisterScene("Hall", () => Add<Node>(new GameObject("Node"), "m_titleInitOnly", true));
        Application.LoadLevel("Title");
        // One second lets the title load and its first window open.
        UnityHost.Run(1);
    }

    static void Type(string name)
    {
        // Sends CommitName to every component on the GUI object, as submitting the name field
        // would.
        s_gui.SendMessage("CommitName", name);
        UnityHost.Run(0.5f);
    }

    static void Click(string button, int nth = 1)
    {
        // nth picks among buttons that share a label, counting from 1.
        UnityHost.ClickButton(button, nth);
        UnityHost.Run(0.5f);
    }

    [Fact]
    public void FirstRunCreatesTheProfileFromTheTypedName()
    {
        Title();
        Assert.Contains("What is your Name?", UnityHost.Labels);
        // A blank name is refused, and so is "ann" after "Ann", so the case of a name does not
        // make it distinct; one profile remains.
        Type("   ");
        Assert.Contains("Please choose a different name.", UnityHost.Labels);
        Type("Ann");
        Assert.Equal("Ann", ProfileManager.CurrentProfile.Name);
        Assert.Contains("Not you?", UnityHost.Buttons);
        Assert.Contains("Ann", UnityHost.Labels);
        Click("Not you?");
        Click("New Profile");
        Type("ann");
        Assert.Contains("Please choose a different name.", UnityHost.Labels);
        Assert.Single(ProfileManager.Profiles);
    }

    [Fact]
    public void ProfilesMenuChoosesAndDeletesThroughTheConfirmation()
    {
        Title();
        Type("Ann");
        Click("Not you?");
        Click("New Profile");
        Type("Bob");
        Assert.Contains("Bob", UnityHost.Labels);
        Click("Not you?");
        Assert.Contains("Choose a Profile", UnityHost.Labels);
        // HOSeed follows the current profile: choosing Ann changes it, and making Bob
        // (Profiles[1], created second) current again restores Bob's value.
        int bobSeed = StateManager.HOSeed();
        Click("Ann");
        Assert.Equal("Ann", ProfileManager.CurrentProfile.Name);
        Assert.NotEqual(bobSeed, StateManager.HOSeed());
        ProfileManager.CurrentProfile = ProfileManager.Profiles[1];
        Assert.Equal(bobSeed, StateManager.HOSeed());
        ProfileManager.CurrentProfile = ProfileManager.Profiles[0];
        Assert.Contains("Ann", UnityHost.Labels);
        Click("Not you?");
        // Declining keeps both profiles. The first delete button belongs to Ann, who is current,
        // so confirming it leaves Bob alone, no current profile and no Cancel button; choosing Bob
        // then returns to main.
        Click("", 2);
        Assert.Contains("Are you sure you want to delete this profile?", UnityHost.Labels);
        Assert.Contains("Bob", UnityHost.Labels);       // the second delete button is Bob's
        Click("No, don't delete");
        Assert.Equal(2, ProfileManager.Profiles.Length);
        Click("");
        Click("Yes, delete");
        Assert.Equal("Bob", Assert.Single(ProfileManager.Profiles).Name);
        Assert.Null(ProfileManager.CurrentProfile);
        Assert.DoesNotContain("Cancel", UnityHost.Buttons);
        Click("Bob");
        Assert.Equal("main", SystemGUI.GetCurrentMode());
        Assert.Contains("Bob", UnityHost.Labels);
    }

    [Fact]
    public void PlayContinueAndNewGame()
    {
        Title(noProfiles: true);
        // With noProfiles, the current profile has an empty name and there is no New Game button
        // before the first play.
        Assert.Equal("", ProfileManager.CurrentProfile.Name);
        Assert.DoesNotContain("New Game", UnityHost.Buttons);
        Click("Play");
        Assert.Equal("Start", Application.loadedLevelName);
        // Arriving at Hall sets "visited Hall", and Continue later reloads Hall.
        Node.LoadNode("Hall");
        UnityHost.Run(0.5f);
        Assert.True(s_visited.Value);
        Application.LoadLevel("Title");
        UnityHost.Run(1);
        Click("Continue");
        Assert.Equal("Hall", Application.loadedLevelName);
        Application.LoadLevel("Title");
        UnityHost.Run(1);
        // A confirmed new game restarts at Start, clears visited, keeps the single nameless
        // profile and writes location Start to its state file.
        Click("New Game");
        Click("Yes");
        Assert.Equal("Start", Application.loadedLevelName);
        Assert.False(s_visited.Value);
        Assert.Equal("", Assert.Single(ProfileManager.Profiles).Name);
        Assert.Contains("location\tStart", File.ReadAllLines(ProfileManager.CurrentProfile.Folder + "state"));
    }

    [Fact]
    public void DamagedProfileIsDroppedAndTheTitleSaysSo()
    {
        Title();
        Type("Ann");
        Click("Not you?");
        Click("New Profile");
        Type("Bob");
        ProfileManager.CurrentProfile.Save();
        // Ann's state file is replaced by one whose count value is not an integer. After the
        // restart, Ann is dropped with a notice, Ok opens the profiles menu, and Bob remains as
        // the only and current profile.
        File.WriteAllLines(ProfileManager.Profiles[0].Folder + "state", new[] { "7", "count\tmany" });
        Title(keepDisk: true);
        Assert.Contains("One or more profiles are corrupted. The corrupted profiles have been lost.", UnityHost.Labels);
        Click("Ok");
        Assert.Equal("profiles", SystemGUI.GetCurrentMode());
        Assert.Equal("Bob", Assert.Single(ProfileManager.Profiles).Name);
        Assert.Equal("Bob", ProfileManager.CurrentProfile.Name);
    }

    [Fact]
    public void PlayOnADamagedCurrentProfileStartsItAfresh()
    {
        Title();
        Type("Ann");
        Click("Not you?");
        Click("New Profile");
        Type("Bob");
        s_count.Value = 5;
        ProfileManager.CurrentProfile.Save();
        // Bob's count line loses its value, and making Bob current again, through Profiles[1],
        // marks the profile corrupted.
        File.WriteAllLines(ProfileManager.CurrentProfile.Folder + "state", new[] { "7", "count" });
        ProfileManager.CurrentProfile = ProfileManager.Profiles[1];
        Assert.True(ProfileManager.CurrentProfile.Corrupted);
        // Play shows the notice, and Ok returns to main with Bob restarted: not corrupted, count
        // back to 0, and both profiles kept.
        Click("Play");
        Assert.Contains("One or more profiles are corrupted. The corrupted profiles have been lost.", UnityHost.Labels);
        Click("Ok");
        Assert.Equal("main", SystemGUI.GetCurrentMode());
        Assert.Equal("Bob", ProfileManager.CurrentProfile.Name);
        Assert.False(ProfileManager.CurrentProfile.Corrupted);
        Assert.Equal(0, s_count.Value);
        Assert.Equal(2, ProfileManager.Profiles.Length);
    }

    [Fact]
    public void NodeSaveActionCriticalQueueAndProfileOptionsWriteTheProfile()
    {
        Title();
        OptionBool hard = Var<OptionBool>("hard");
        OptionSet hardSet = Var<OptionSet>("Hard");
        hardSet.m_setters = new[] { new OptionSetter(hard) { m_boolValue = true } };
        // The option manager knows only Hard and has an empty build layer.
        Add<OptionManager>(new GameObject("Options"), "m_masterSetList", new[] { hardSet }, "m_defaultBuildLayer", new OptionSet[0]);
        Type("Ann");
        string state = ProfileManager.CurrentProfile.Folder + "state";
        // Arriving at Hall writes its name into the state file.
        Node.LoadNode("Hall");
        UnityHost.Run(0.5f);
        Assert.Contains("location\tHall", File.ReadAllLines(state));

        GameObject q = new GameObject("Queue");
        SetStateVarsAction count = q.AddComponent<SetStateVarsAction>();
        count.m_sets = new[] { new StateVariableSetter(s_count) };
        ActionQueue queue = q.AddComponent<ActionQueue>();
        // Each run of the setter adds 1 to count: count, save, count gives a value of 2 with 1
        // written. Running the queue again as critical brings count to 3 and writes 3, which shows
        // the critical queue saving at its end.
        queue.m_actions = new ActionQueueElement[] { count, q.AddComponent<SaveAction>(), count };
        queue.MakeCritical();
        queue.StartActionQueue();
        UnityHost.Run(0.5f);
        Assert.Equal(2, s_count.Value);
        Assert.Contains("count\t1", File.ReadAllLines(state));
        queue.m_actions = new ActionQueueElement[] { count };
        queue.MakeCritical();
        queue.StartActionQueue();
        UnityHost.Run(0.5f);
        Assert.Contains("count\t3", File.ReadAllLines(state));

        // Adding Hard on the profile layer sets hard and writes the set's name to profileOptions.
        OptionManager.Add(hardSet, OptionLayer.Profile);
        Assert.True(hard.Value);
        Assert.Equal(new[] { "Hard" }, File.ReadAllLines(ProfileManager.CurrentProfile.Folder + "profileOptions"));
        OptionManager.Remove(hardSet, OptionLayer.Profile, true);
        s_count.Value = 9;
        // Load brings count back from 9 to the saved 3, and brings Hard back as active on the
        // profile layer.
        ProfileManager.CurrentProfile.Load();
        Assert.Equal(3, s_count.Value);
        Assert.Contains(OptionManager.GetActiveOptionSets(), a => a.Set == hardSet && a.Layer == OptionLayer.Profile);
    }
}
