using UnityEngine;
using Xunit;

/// <summary> Action queues and their actions, built as a scene would hold them </summary>
public class ActionTests
{
    internal static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
    internal static SpriteUV Uv() { return ScriptableObject.CreateInstance<SpriteUV>(); }

    internal static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.active = false;
        return go;
    }

    internal static Animation Anim(string name, float length, WrapMode mode = WrapMode.Once)
    {
        Animation a = new GameObject(name).AddComponent<Animation>();
        a.playAutomatically = false;
        a.clip = new AnimationClip(name, length) { wrapMode = mode };
        return a;
    }

    internal static ActionQueue Queue(GameObject go, params ActionQueueElement[] actions)
    {
        ActionQueue aq = go.AddComponent<ActionQueue>();
        aq.m_actions = actions;
        return aq;
    }

    internal static T Act<T>(GameObject go, bool wait = true) where T : Action
    {
        T a = go.AddComponent<T>();
        a.m_wait = wait;
        return a;
    }

    internal static SetSpriteUVAction SetUv(GameObject go, Sprite target, float time, bool wait = true)
    {
        SetSpriteUVAction a = Act<SetSpriteUVAction>(go, wait);
        a.m_target = target;
        a.m_uv = Uv();
        a.m_time = time;
        return a;
    }

    [Fact]
    public void QueuePlaysInOrderAndBranchesByOption()
    {
        UnityHost.Reset();
        GameObject go = new GameObject("queue");
        Sprite s1 = Add<Sprite>("s1"), s2 = Add<Sprite>("s2"), s3 = Add<Sprite>("s3");
        SetSpriteUVAction fade = SetUv(go, s1, 1f, false);
        ActionBranch branch = go.AddComponent<ActionBranch>();
        branch.m_option = ScriptableObject.CreateInstance<OptionBool>();
        UnityHost.SetField(branch.m_option, "m_value", true);
        SetSpriteUVAction onTrue = SetUv(go, s2, 0), onFalse = SetUv(go, s2, 0);
        branch.m_trueList.Add(onTrue);
        branch.m_falseList.Add(onFalse);
        WaitForSecondsAction wait = Act<WaitForSecondsAction>(go);
        wait.m_seconds = 1f;
        SetSpriteUVAction last = SetUv(go, s3, 0);
        Queue(go, fade, branch, wait, last).StartActionQueue();

        UnityHost.Step();
        Assert.Null(s1.GetSpriteUV());              // still fading, and the queue went on
        Assert.Same(onTrue.m_uv, s2.GetSpriteUV()); // the true list played
        Assert.Null(s3.GetSpriteUV());              // held by the wait
        UnityHost.Run(1.1f);
        Assert.Same(fade.m_uv, s1.GetSpriteUV());
        Assert.Same(last.m_uv, s3.GetSpriteUV());
    }

    [Fact]
    public void SkipButtonSkipsQueueUntilBreakSkipAndLockoutHoldsWhilePlaying()
    {
        UnityHost.Reset();
        Add<SkippableLockout>("lockout");
        GameObject indicator = new GameObject("indicator");
        indicator.AddComponent<MeshRenderer>().enabled = false;
        indicator.AddComponent<LockoutIndicator>();
        Sprite skipSprite = Add<Sprite>("skip");
        skipSprite.m_spriteUV = Uv();
        SpriteUV skipUv = skipSprite.m_spriteUV;
        skipSprite.gameObject.AddComponent<SkipButton>();
        UnityHost.Step();
        Assert.Null(skipSprite.GetSpriteUV());

        GameObject go = new GameObject("queue");
        Sprite target = Add<Sprite>("target");
        WaitForSecondsAction wait1 = Act<WaitForSecondsAction>(go), wait2 = Act<WaitForSecondsAction>(go);
        wait1.m_seconds = wait2.m_seconds = 2f;
        SetSpriteUVAction set = SetUv(go, target, 1f);
        ActionQueue aq = Queue(go, wait1, set, Act<BreakSkipAction>(go), wait2);
        aq.m_skippable = aq.m_lockout = true;
        aq.StartActionQueue();
        UnityHost.Step();
        Assert.True(SkippableLockout.Active);
        Assert.True(indicator.renderer.enabled);
        Assert.Same(skipUv, skipSprite.GetSpriteUV());

        skipSprite.SendMessage("OnInputUp", Vector2.zero);   // the tap HybridInput sends
        UnityHost.Run(0.2f);
        Assert.Same(set.m_uv, target.GetSpriteUV());  // wait1 cut, the fade skipped to its end
        UnityHost.Run(1.5f);
        Assert.True(SkippableLockout.Active);         // BreakSkip: wait2 plays in full
        UnityHost.Run(0.5f);
        Assert.False(SkippableLockout.Active);
        Assert.False(indicator.renderer.enabled);
        Assert.Null(skipSprite.GetSpriteUV());
    }

    [Fact]
    public void CriticalityIsCheckedAndCriticalQueueSavesProfile()
    {
        UnityHost.Reset();
        GameObject go = new GameObject("queue");
        ActionQueue bad = Queue(go, Act<SaveAction>(go), Act<SetStateVarsAction>(go));
        bad.CheckRequiresCritical();
        Assert.True(bad.RequiresCritical);
        Assert.Contains("criticality is removed", bad.m_error);

        StateBool v = Var("v");
        UserProfile profile = Profile(v);
        SetStateVarsAction set = Act<SetStateVarsAction>(go);
        set.m_sets = new[] { new StateVariableSetter(v) };
        ActionQueue critical = Queue(new GameObject("critical"), set);
        critical.CheckRequiresCritical();
        critical.MakeCritical();
        critical.StartActionQueue();
        Assert.False(System.IO.File.Exists(profile.Folder + "state"));
        UnityHost.Step();
        Assert.False(critical.IsCritical);
        Assert.Contains("v\tTrue", System.IO.File.ReadAllText(profile.Folder + "state"));
    }

    [Fact]
    public void AnimationActionsPlayInTurnAndResetUnlessPersisting()
    {
        UnityHost.Reset();
        GameObject go = new GameObject("queue");
        Animation reset = Anim("reset", 0.5f, WrapMode.ClampForever), kept = Anim("kept", 0.5f, WrapMode.ClampForever);
        PlayAnimationAction play1 = Act<PlayAnimationAction>(go), play2 = Act<PlayAnimationAction>(go);
        play1.m_animation = reset;
        play1.m_clip = reset.clip;
        play2.m_animation = kept;
        play2.m_clip = kept.clip;
        play2.m_persistIfNotSkipped = true;

        Animation item1 = Anim("item1", 0.5f), item2 = Anim("item2", 0.5f);
        GameObject playerGo = Inactive("player");
        AnimationQueuePlayer player = playerGo.AddComponent<AnimationQueuePlayer>();
        player.m_playOnStart = false;
        player.m_queue = new[] { new AnimationQueueItem { m_animation = item1 }, new AnimationQueueItem { m_animation = item2 } };
        playerGo.active = true;
        PlayAnimationQueueAction playQueue = Act<PlayAnimationQueueAction>(go);
        playQueue.m_animationQueuePlayer = player;

        Sprite sprite = Add<Sprite>("sprite");
        SpriteAnimation sa = sprite.gameObject.AddComponent<SpriteAnimation>();
        sa.m_sequence = new SpriteSequence { sprites = new[] { Uv(), Uv(), Uv() } };
        sa.m_secondsPerFrame = 0.3f;
        PlaySpriteAnimationAction playSprite = Act<PlaySpriteAnimationAction>(go);
        playSprite.m_spriteAnimation = sa;
        UnityHost.Step();
        Assert.False(item1.gameObject.active);

        Queue(go, play1, play2, Act<PlayMovieAction>(go), playQueue, playSprite).StartActionQueue();
        UnityHost.Run(0.25f);
        Assert.True(reset["reset"].enabled);
        Assert.False(kept["kept"].enabled);
        UnityHost.Run(0.5f);
        Assert.True(kept["kept"].enabled);
        UnityHost.Run(0.5f);                        // the movie ended at once: the animation queue plays
        Assert.True(item1.gameObject.active && item1["item1"].enabled);
        Assert.False(item2.gameObject.active);
        UnityHost.Run(0.5f);
        Assert.False(item1.gameObject.active);
        Assert.True(item2.gameObject.active);
        UnityHost.Run(0.5f);
        Assert.Same(sa.m_sequence.sprites[0], sprite.GetSpriteUV());
        UnityHost.Run(0.3f);
        Assert.Same(sa.m_sequence.sprites[1], sprite.GetSpriteUV());
        UnityHost.Run(0.6f);
        Assert.Same(sa.m_sequence.sprites[2], sprite.GetSpriteUV());
        Assert.False(reset["reset"].enabled);       // back to its first frame
        Assert.Equal(0f, reset["reset"].time);
        Assert.True(kept["kept"].time > 1f);        // persists
    }

    /// <summary> Hears what a Zoomup tells its objects </summary>
    class ZoomEar : MonoBehaviour
    {
        public string m_heard = "";
        void OnZoomupBeganOpening() { m_heard += "B"; }
        void OnZoomupFinishedOpening() { m_heard += "O"; }
        void OnZoomupFinishedClosing() { m_heard += "C"; }
    }

    internal static MeshRenderer Fader()
    {
        GameObject go = new GameObject("fader");
        Object.DontDestroyOnLoad(go);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<FullscreenFader>();
        return go.GetComponent<MeshRenderer>();
    }

    [Fact]
    public void FadeLightningAndZoomupActions()
    {
        UnityHost.Reset();
        GameObject go = new GameObject("queue");
        MeshRenderer fader = Fader();
        CustomFadeAction fade = Act<CustomFadeAction>(go);
        fade.m_endAlpha = 1;
        fade.m_duration = 0.5f;
        fade.m_color = Color.red;
        Lightning controlled = Add<Lightning>("l1"), auto = Add<Lightning>("l2");
        controlled.gameObject.AddComponent<MeshRenderer>();
        auto.gameObject.AddComponent<MeshRenderer>();
        LightningControlAction control = Act<LightningControlAction>(go);
        control.m_lightning = controlled;
        control.m_flashImmediate = true;
        Zoomup zoomup = Add<Zoomup>("zoomup");
        ZoomEar ear = Add<ZoomEar>("inside");
        ear.transform.parent = zoomup.transform;
        OpenZoomupAction open = Act<OpenZoomupAction>(go);
        open.m_zoomup = zoomup;
        WaitForSecondsAction wait = Act<WaitForSecondsAction>(go);
        wait.m_seconds = 0.5f;
        Queue(go, fade, control, open, wait, Act<CloseZoomupAction>(go)).StartActionQueue();

        UnityHost.Step();
        Assert.True(fader.enabled && fader.material.color.a < 1);
        UnityHost.Run(0.6f);
        Assert.Equal(Color.red, fader.material.color);
        Assert.True(controlled.renderer.enabled);
        Assert.False(controlled.m_autoFlash);
        Assert.Same(zoomup, Zoomup.Current);
        Assert.Equal(8, ear.gameObject.layer);
        Assert.Equal("B", ear.m_heard);
        UnityHost.Run(0.6f);
        Assert.Equal("BO", ear.m_heard);
        Assert.False(controlled.renderer.enabled);
        UnityHost.Run(0.5f);
        Assert.Null(Zoomup.Current);
        Assert.Equal(2, ear.gameObject.layer);
        Assert.Equal("BO", ear.m_heard);
        UnityHost.Run(0.5f);
        Assert.Equal("BOC", ear.m_heard);

        int flashes = 0, controlledFlashes = 0;
        for (float t = 0; t < 13; t += 1f / 30)
        {
            bool was = auto.renderer.enabled, wasControlled = controlled.renderer.enabled;
            UnityHost.Step();
            flashes += auto.renderer.enabled && !was ? 1 : 0;
            controlledFlashes += controlled.renderer.enabled && !wasControlled ? 1 : 0;
        }
        Assert.True(flashes >= 1);
        Assert.Equal(0, controlledFlashes);
    }

    [Fact]
    public void MoveToNodeLoadsThroughBlackWhiteOrNoFade()
    {
        UnityHost.Reset();
        MeshRenderer fader = Fader();
        Object.DontDestroyOnLoad(Add<SceneLoader>("loader").gameObject);
        Object.DontDestroyOnLoad(Add<SkippableLockout>("lockout").gameObject);
        foreach (string node in new[] { "black", "white", "none" })
            UnityHost.RegisterScene(node, delegate { });
        foreach (string node in new[] { "black", "white", "none" })
        {
            GameObject go = new GameObject("queue");
            MoveToNodeAction move = Act<MoveToNodeAction>(go);
            move.m_nodeName = node;
            move.m_whiteOut = node == "white";
            move.m_noFade = node == "none";
            Queue(go, move).StartActionQueue();
            UnityHost.Step();
            Assert.Equal(node != "none", SkippableLockout.Active && fader.enabled);
            UnityHost.Run(0.15f);
            Assert.Equal(node, Application.loadedLevelName);
            Assert.Equal(node == "white" ? 1f : node == "black" ? 0f : fader.material.color.r, fader.material.color.r);
            UnityHost.Run(1.1f);
            Assert.False(fader.enabled || SkippableLockout.Active);
        }
    }

    internal static StateBool Var(string name)
    {
        StateBool v = ScriptableObject.CreateInstance<StateBool>();
        v.name = name;
        return v;
    }

    /// <summary> A StateManager of these variables and a fresh current profile </summary>
    internal static UserProfile Profile(params StateVariable[] vars)
    {
        ProfileManager.RefreshProfiles();
        GameObject go = Inactive("state");
        UnityHost.SetField(go.AddComponent<StateManager>(), "m_variables", vars);
        go.active = true;
        return ProfileManager.CurrentProfile = ProfileManager.CreateProfile("p");
    }

    internal static PopupMessageDisplay Popup()
    {
        GameObject go = Inactive("popup");
        PopupMessageDisplay popup = go.AddComponent<PopupMessageDisplay>();
        popup.text = go.AddComponent<OnGUITextImage>();
        popup.m_backdropSprite = go.AddComponent<Sprite>();
        popup.m_continueText = Add<TextMesh>("continue");
        popup.m_continueText.gameObject.AddComponent<MeshRenderer>();
        popup.m_emitters = new[] { go.AddComponent<ParticleEmitter>() };
        popup.m_defaultStyle = ScriptableObject.CreateInstance<PopupMessageStyle>();
        popup.m_defaultStyle.m_backdropSpriteUV = Uv();
        go.active = true;
        return popup;
    }

    [Fact]
    public void StatePromptPopupLaunchSaveRatingAndFanfareActions()
    {
        UnityHost.Reset();
        StateBool a = Var("a"), b = Var("b");
        UserProfile profile = Profile(a, b);
        EtceteraSettings etc = ScriptableObject.CreateInstance<EtceteraSettings>();
        UnityHost.SetField(etc, "m_reviewEnabled", true);
        UnityHost.RegisterResource("Build Settings/EtceteraSettings", etc);
        PopupMessageDisplay popup = Popup();
        CompletionFanfare fanfare = Add<CompletionFanfare>("fanfare");
        fanfare.m_soundEffect = new AudioClip("tada", 1);
        fanfare.m_visualEffect = UnityHost.Prefab("sparkle", typeof(Animation));
        fanfare.m_visualEffect.animation.clip = new AnimationClip("sparkle", 0.5f);

        GameObject popupQueue = new GameObject("popup queue"), launched = new GameObject("launched");
        ShowPopupMessageAction show = Act<ShowPopupMessageAction>(popupQueue);
        show.m_popupMessage = ScriptableObject.CreateInstance<PopupMessage>();
        show.m_popupMessage.key = "Found it";
        Queue(popupQueue, show);
        ActionQueue launchedQueue = Queue(launched, Act<SaveAction>(launched), Act<RatingPromptAction>(launched), Act<CompletionFanfareAction>(launched));

        // An actor whose MetaState goes to state 1 once a and b are set: its look and its prompted queue follow
        GameObject actor = Inactive("actor");
        MetaState ms = actor.AddComponent<MetaState>();
        ms.States = new[] { new MetaStateInfo(ms), new MetaStateInfo(ms) { id = 1, checks = new[] {
            new StateVariableChecker { m_bool = a }, new StateVariableChecker { m_bool = b } } } };
        Sprite sprite = actor.AddComponent<Sprite>();
        sprite.m_spriteUV = Uv();
        Appearance appearance = actor.AddComponent<Appearance>();
        appearance.m_vis = new[] { new AppearanceInfo(), new AppearanceInfo { msiID = 1, newSprite = Uv() } };
        PromptableLauncher launcher = actor.AddComponent<PromptableLauncher>();
        launcher.m_queues = new[] { new LaunchInfo(), new LaunchInfo { msiID = 1, actionQueue = popupQueue.GetComponent<ActionQueue>() } };
        actor.active = true;
        UnityHost.Step();

        GameObject go = new GameObject("queue");
        SetStateVarsAction set = Act<SetStateVarsAction>(go);
        set.m_crossfadeTime = 0.5f;
        set.m_sets = new[] { new StateVariableSetter(a), new StateVariableSetter(b) };
        PromptLauncherAction prompt = Act<PromptLauncherAction>(go);
        prompt.m_launcherToPrompt = launcher;
        LaunchActionAction launch = Act<LaunchActionAction>(go);
        launch.m_actionQueueToLaunch = launchedQueue;
        Queue(go, set, prompt, launch).StartActionQueue();
        UnityHost.Step();
        Assert.NotSame(appearance.m_vis[1].newSprite, sprite.GetSpriteUV());   // both set at once, crossfading
        UnityHost.Run(0.6f);
        Assert.Same(appearance.m_vis[1].newSprite, sprite.GetSpriteUV());
        UnityHost.Run(0.5f);
        Assert.Contains(LocalText.Get("Found it"), UnityHost.Labels);
        Assert.Same(popup.m_defaultStyle.m_backdropSpriteUV, popup.m_backdropSprite.GetSpriteUV());
        UnityHost.Run(1);
        Assert.Empty(UnityHost.Log.FindAll(l => l.Contains("AskForReview")));   // held by the popup
        popup.SendMessage("OnInputUp", Vector2.zero);    // the tap HybridInput sends
        UnityHost.Run(0.3f);
        Assert.DoesNotContain(LocalText.Get("Found it"), UnityHost.Labels);
        Assert.Null(popup.m_backdropSprite.GetSpriteUV());
        Assert.Contains("True", System.IO.File.ReadAllText(profile.Folder + "state"));
        Assert.Contains(UnityHost.Log, l => l.Contains("AskForReview"));
        Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip == fanfare.m_soundEffect);
        Assert.Single(Object.FindObjectsOfType(typeof(Animation)));   // the effect plays its clip
        UnityHost.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType(typeof(Animation)));
    }
}
