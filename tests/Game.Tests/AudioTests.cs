using System.Linq;
using UnityEngine;
using Xunit;

/// <summary> The settings menu, music and ambience, sound effects and subtitles. </summary>
public class AudioTests
{
    /// <summary> Whether some source in the scene is playing the clip, and at what volume </summary>
    static AudioSource Source(AudioClip clip)
    {
        return Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().FirstOrDefault(s => s.clip == clip && s.isPlaying);
    }

    /// <summary> A component whose fields are set before it wakes, as a scene's are </summary>
    static T Make<T>(GameObject parent, params object[] fields) where T : Component
    {
        GameObject g = new GameObject(typeof(T).Name);
        g.active = false;
        if (parent != null) g.transform.parent = parent.transform;
        T c = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) UnityHost.SetField(c, (string)fields[i], fields[i + 1]);
        g.active = true;
        return c;
    }

    static ActionQueue Queue(params ActionQueueElement[] actions)
    {
        ActionQueue queue = actions[0].gameObject.AddComponent<ActionQueue>();
        queue.m_actions = actions;
        return queue;
    }

    [Fact]
    public void SettingsMenuSetsVolumesAndSavesThem()
    {
        UnityHost.Reset();
        DevelopmentTexts();
        AudioManager.BGMVolume = 1;
        Make<StaticInit>(null, "m_challengeGraph", new TextAsset(""));
        Assert.Equal(0.7f, AudioManager.BGMVolume);
        ProfileManager.UseTestProfile();
        SystemGUI gui = Make<SystemGUI>(null, "m_guiSkin", ScriptableObject.CreateInstance<GUISkin>(),
            "m_inputBlocker", new GameObject("Blocker", typeof(BoxCollider)).GetComponent<BoxCollider>(), "m_adModes", new string[0]);
        SystemGUIMenu menu = Make<SystemGUIMenu>(gui.gameObject, "m_menuName", "ingame", "m_area", ScriptableObject.CreateInstance<ScriptableRect>());
        Make<SettingsMenu>(gui.gameObject, "m_versionRect", ScriptableObject.CreateInstance<ScriptableRect>(), "m_style", "button",
            "m_menus", new[] { new SystemGUIMenuSignup { menu = menu } });
        UnityHost.Step();
        SystemGUI.StartInGameMenu();
        UnityHost.ClickButton(LocalText.Get(SettingsMenu.kOptionsKey));
        UnityHost.Step();
        Assert.Equal("settings", SystemGUI.GetCurrentMode());
        UnityHost.SetSlider(0, 0.2f);
        UnityHost.SetSlider(1, 0.4f);
        UnityHost.Step();
        Assert.Equal(new[] { 0.2f, 0.4f, 0.4f }, new[] { AudioManager.BGMVolume, AudioManager.SFXVolume, AudioManager.AmbVolume });
        Assert.Contains("Game\n(Android r1)", UnityHost.Labels);
        UnityHost.ClickButton(LocalText.Get(SettingsMenu.kOkKey));
        UnityHost.Step();
        Assert.Equal("ingame", SystemGUI.GetCurrentMode());
        AudioManager.BGMVolume = AudioManager.SFXVolume = AudioManager.AmbVolume = 1;
        Make<StaticInit>(null, "m_challengeGraph", new TextAsset(""));
        Assert.Equal(new[] { 0.2f, 0.4f, 0.4f }, new[] { AudioManager.BGMVolume, AudioManager.SFXVolume, AudioManager.AmbVolume });
    }

    [Fact]
    public void NodeMusicGivesWayToHigherVarBGMAndStopsOnLeaving()
    {
        UnityHost.Reset();
        AudioClip hall = new AudioClip("hall", 60), wind = new AudioClip("wind", 20), storm = new AudioClip("storm", 60);
        StateBool stormy = ScriptableObject.CreateInstance<StateBool>();
        Object.DontDestroyOnLoad(Make<StateManager>(null).gameObject);
        UnityHost.RegisterScene("Hall", () =>
        {
            Node node = Make<Node>(null, "m_BGM", hall, "m_ambient", wind, "m_titleInitOnly", true, "m_saveOnArrival", false);
            MetaState meta = node.gameObject.AddComponent<MetaState>();
            meta.States = new[] { new MetaStateInfo(meta), new MetaStateInfo(meta) { id = 1 } };
            meta.States[1].checks = new[] { new StateVariableChecker { m_bool = stormy } };
            Make<VarBGM>(node.gameObject, "m_bgm", storm, "m_info", new[] { new LinkedBool(), new LinkedBool { msiID = 1, val = true } });
        });
        UnityHost.RegisterScene("Yard", () => Make<Node>(null, "m_titleInitOnly", true, "m_saveOnArrival", false));
        AudioManager.BGMVolume = 0.5f;
        Node.LoadNode("Hall");
        UnityHost.Run(0.1f);
        Assert.Equal(0.5f, Source(hall).volume);
        Assert.NotNull(Source(wind));
        stormy.Value = true;
        UnityHost.Step();
        Assert.Null(Source(hall));
        Assert.NotNull(Source(storm));
        stormy.Value = false;
        UnityHost.Step();
        Assert.NotNull(Source(hall));
        Node.LoadNode("Yard");
        UnityHost.Run(0.1f);
        Assert.Null(Source(hall));
        Assert.Null(Source(wind));
    }

    [Fact]
    public void SoundEffectsPlayAndDieIfSkipped()
    {
        UnityHost.Reset();
        AudioClip creak = new AudioClip("creak", 3), bang = new AudioClip("bang", 1), clank = new AudioClip("clank", 1);
        PlaySoundAction sound = Make<PlaySoundAction>(null, "m_soundClip", creak, "m_dieIfQueueSkipped", true);
        WaitForSecondsAction wait = sound.gameObject.AddComponent<WaitForSecondsAction>();
        wait.m_seconds = 5;
        ActionQueue queue = Queue(sound, wait);
        queue.StartActionQueue();
        UnityHost.Run(0.5f);
        Assert.NotNull(Source(creak));
        queue.Skip();
        UnityHost.Run(0.1f);
        Assert.True(Source(creak).volume < 1);
        UnityHost.Run(0.2f);
        Assert.Null(Source(creak));

        AnimationClip fall = new AnimationClip("fall", 1);
        fall.AddEvent(new AnimationEvent { time = 0.1f, functionName = "PlaySFX", objectReferenceParameter = bang });
        fall.AddEvent(new AnimationEvent { time = 0.2f, functionName = "PlayRandomClip" });
        AnimationEvents events = Make<AnimationEvents>(null, "m_audioClips", new[] { clank });
        events.gameObject.AddComponent<Animation>().AddClip(fall, "fall");
        events.animation.Play("fall");
        UnityHost.Run(0.3f);
        Assert.NotNull(Source(bang));
        Assert.NotNull(Source(clank));
    }

    [Fact]
    public void TransitionSoundIsKeptOverTheLoadOtherEffectsAreNot()
    {
        UnityHost.Reset();
        AudioClip kept = new AudioClip("door", 5), lost = new AudioClip("lost", 5);
        UnityHost.RegisterScene("Next", () => { });
        Make<TransitionSounds>(null, "m_sounds", new[] { new AudioClip("indoor", 5), kept });
        MoveToNodeAction move = Make<MoveToNodeAction>(null, "m_nodeName", "Next", "m_noFade", true, "m_useStandardSFX", true,
            "m_soundSet", TransitionType.Outdoor);
        AudioManager.PlaySFX(lost);
        move.StartAction();
        UnityHost.Step();
        Assert.NotNull(Source(kept));
        Assert.Null(Source(lost));
        UnityHost.Run(5);
        Assert.Empty(Object.FindObjectsOfType(typeof(AudioSource)));
    }

    /// <summary> Localization in development mode: a key without text shows as itself </summary>
    internal static void DevelopmentTexts()
    {
        LocalizationSettings settings = ScriptableObject.CreateInstance<LocalizationSettings>();
        UnityHost.SetField(settings, "m_mode", LocalizationMode.Development);
        UnityHost.RegisterResource("Build Settings/" + LocalizationSettings.kLocalizationSettingsFile, settings);
    }

    static SubtitledAudio Speech()
    {
        SubtitledAudio speech = ScriptableObject.CreateInstance<SubtitledAudio>();
        speech.clip = new AudioClip("voice", 2.5f);
        speech.lines = new[] {
            new SubtitledAudio.Line { text = "Line one", startTime = 0, endTime = 1 },
            new SubtitledAudio.Line { text = "Line two", startTime = 1.2f, endTime = 2.5f } };
        return speech;
    }

    [Fact]
    public void SubtitleActionShowsLinesInTurnAndWaitsForTheLast()
    {
        UnityHost.Reset();
        GameGUIManager.Reset();
        DevelopmentTexts();
        new GameObject("Subtitles", typeof(Subtitles));
        HideDuringSubtitles icon = Make<HideDuringSubtitles>(null);
        icon.gameObject.AddComponent<MeshRenderer>();
        SubtitleAction say = Make<SubtitleAction>(null, "m_subtitle", Speech());
        ShowGUIAction hide = say.gameObject.AddComponent<ShowGUIAction>();
        Queue(say, hide).StartActionQueue();
        UnityHost.Run(0.5f);
        Assert.Contains("Line one", UnityHost.Labels);
        Assert.False(icon.renderer.enabled);
        UnityHost.Run(0.9f);
        Assert.Contains("Line two", UnityHost.Labels);
        Assert.True(GameGUIManager.Visible);
        UnityHost.Run(1.2f);
        Assert.False(GameGUIManager.Visible);
        Assert.False(Subtitles.IsPlaying);
        Assert.Empty(UnityHost.Labels);
        SubtitledAudio hum = ScriptableObject.CreateInstance<SubtitledAudio>();     // a voice without lines
        hum.clip = new AudioClip("hum", 1);
        Queue(Make<SubtitleAction>(null, "m_subtitle", hum), Make<ShowGUIAction>(null, "m_showGUI", true)).StartActionQueue();
        UnityHost.Run(1.2f);
        Assert.False(Subtitles.IsPlaying);
        Assert.True(GameGUIManager.Visible);        // the queue went on after it
    }

    [Fact]
    public void SkippedSubtitleHaltsAndAnnoyingOneWaitsFiveSeconds()
    {
        UnityHost.Reset();
        new GameObject("Subtitles", typeof(Subtitles));
        AudioManager.VoiceVolume = 0.6f;
        SubtitledAudio speech = Speech();
        SubtitleAction say = Make<SubtitleAction>(null, "m_subtitle", speech, "m_annoying", true);
        ActionQueue queue = Queue(say);
        queue.StartActionQueue();
        UnityHost.Run(0.5f);
        Assert.Equal(0.6f, Source(speech.clip).volume);
        queue.Skip();
        UnityHost.Step();
        Assert.False(Subtitles.IsPlaying);
        Assert.Null(Source(speech.clip));
        Queue(say).StartActionQueue();
        UnityHost.Step();
        Assert.False(Subtitles.IsPlaying);
        UnityHost.Run(4.5f);
        Queue(say).StartActionQueue();
        UnityHost.Step();
        Assert.True(Subtitles.IsPlaying);
    }
}
