using System.IO;
using UnityEngine;
using Xunit;

/// <summary> Issue 3: profiles through the title menus, saving, and state variables. </summary>
public class ProfileTests
{
    static StateString s_loc;
    static StateBool s_visited;
    static GameObject s_gui;

    static T Var<T>(string name) where T : ScriptableObject
    {
        T v = ScriptableObject.CreateInstance<T>();
        v.name = name;
        return v;
    }

    /// <summary> Adds a component with its serialized fields set before Awake, as a scene load does. </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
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

    /// <summary> The kept machinery (state, scene loader, system menus), then the title scene. </summary>
    static void Title(bool noProfiles = false, bool keepDisk = false)
    {
        string disk = Application.persistentDataPath;
        UnityHost.Reset();
        if (keepDisk)
        {
            foreach (string f in Directory.GetFileSystemEntries(disk)) { Directory.Move(f, Path.Combine(Application.persistentDataPath, Path.GetFileName(f))); }
        }
        ProfileManager.CurrentProfile = null;
        SystemGUI.NotifyProfilesCorrupted = false;
        s_loc = Var<StateString>("location");
        s_visited = Var<StateBool>("visited Hall");
        GameObject m = new GameObject("Machinery");
        Object.DontDestroyOnLoad(m);
        Add<StateManager>(m, "m_variables", new StateVariable[] { s_loc, s_visited }, "m_currentLocationVar", s_loc);
        m.AddComponent<MeshRenderer>();
        Add<FullscreenFader>(m);
        Add<SceneLoader>(m);
        OptionBool option = null;
        if (noProfiles)
        {
            option = Var<OptionBool>("noProfiles");
            UnityHost.SetField(option, "m_value", true);
        }
        s_gui = new GameObject("SystemGUI");
        Object.DontDestroyOnLoad(s_gui);
        Add<SystemGUI>(s_gui, "m_guiSkin", ScriptableObject.CreateInstance<GUISkin>(), "m_adModes", new string[0],
            "m_inputBlocker", s_gui.AddComponent<BoxCollider>(), "m_noProfilesOption", option);
        ScriptableRect area = ScriptableObject.CreateInstance<ScriptableRect>();
        SystemGUIMenu main = Add<SystemGUIMenu>(s_gui, "m_menuName", "main", "m_area", area);
        Add<PlayButton>(s_gui, "m_menu", new SystemGUIMenuSignup { menu = main }, "m_startScene", "Start",
            "m_profileLocationVar", s_loc, "m_noProfilesOption", option, "m_style", "button");
        Add<WelcomeBox>(s_gui, "m_area", area, "m_welcomeWindowStyle", "box", "m_noProfilesOption", option);
        Add<ProfileCreateWindow>(s_gui, "m_maxNameLength", 12);
        Add<ProfileMenu>(s_gui, "m_maxProfiles", 4);
        Add<ProfileDeleteWindow>(s_gui);
        Add<CorruptProfileWindow>(s_gui);
        Add<ConfirmNewGameWindow>(s_gui, "m_startScene", "Start");
        UnityHost.RegisterScene("Title", () => new GameObject("Title").AddComponent<TitleScreenLauncher>());
        UnityHost.RegisterScene("Start", () => Add<Node>(new GameObject("Node"), "m_titleInitOnly", true));
        UnityHost.RegisterScene("Hall", () => Add<Node>(new GameObject("Node"), "m_titleInitOnly", true));
        Application.LoadLevel("Title");
        UnityHost.Run(1);
    }

    static void Type(string name)
    {
        s_gui.SendMessage("CommitName", name);
        UnityHost.Run(0.5f);
    }

    static void Click(string button)
    {
        UnityHost.ClickButton(button);
        UnityHost.Run(0.5f);
    }

    [Fact]
    public void FirstRunCreatesTheProfileFromTheTypedName()
    {
        Title();
        File.WriteAllLines("/tmp/t3/log.txt", UnityHost.Log); File.AppendAllText("/tmp/t3/log.txt", SystemGUI.GetCurrentMode() + "|" + SystemGUI.IsOpen + "|" + UnityHost.Screen() + "|" + Application.loadedLevelName);
        Assert.Contains("What is your Name?", UnityHost.Labels);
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
}
