using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary> Action queues and their actions, built as a scene holds them </summary>
public class ActionTests
{
    internal static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
    internal static SpriteUV Uv() { return ScriptableObject.CreateInstance<SpriteUV>(); }
    internal static GameObject Inactive(string name) { GameObject go = new GameObject(name); go.active = false; return go; }

    internal static Animation Anim(string name, float length, WrapMode mode = WrapMode.Once)
    {
        Animation a = Add<Animation>(name);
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

    /// <summary> An action on the queue's object, set up as the inspector would </summary>
    internal static T Act<T>(GameObject go, Action<T> set = null) where T : Action
    {
        T a = go.AddComponent<T>();
        if (set != null) set(a);
        return a;
    }

    static SetSpriteUVAction SetUv(GameObject go, Sprite target, float time, bool wait = true)
    {
        return Act<SetSpriteUVAction>(go, a => { a.m_target = target; a.m_uv = Uv(); a.m_time = time; a.m_wait = wait; });
    }

    internal static StateBool Var(string name)
    {
        StateBool v = ScriptableObject.CreateInstance<StateBool>();
        v.name = name;
        return v;
    }

    /// <summary> A StateManager of these variables and a new current profile </summary>
    internal static UserProfile Profile(params StateVariable[] vars)
    {
        ProfileManager.RefreshProfiles();
        GameObject go = Inactive("state");
        UnityHost.SetField(go.AddComponent<StateManager>(), "m_variables", vars);
        go.active = true;
        return ProfileManager.CurrentProfile = ProfileManager.CreateProfile("p");
    }

    static MeshRenderer Fader()
    {
        MeshRenderer r = Add<MeshRenderer>("fader");
        Object.DontDestroyOnLoad(r.gameObject);
        r.gameObject.AddComponent<FullscreenFader>();
        return r;
    }

    [Fact]
    public void QueuePlaysInOrderBranchesAndSkipsUntilBreakSkipUnderLockout()
    {
        UnityHost.Reset();
        Add<SkippableLockout>("lockout");
        MeshRenderer indicator = Add<MeshRenderer>("indicator");
        indicator.enabled = false;
        indicator.gameObject.AddComponent<LockoutIndicator>();
        Sprite skip = Add<Sprite>("skip");
        SpriteUV skipUv = skip.m_spriteUV = Uv();
        skip.gameObject.AddComponent<SkipButton>();

        GameObject go = new GameObject("queue");
        Sprite s1 = Add<Sprite>("s1"), s2 = Add<Sprite>("s2"), s3 = Add<Sprite>("s3");
        SetSpriteUVAction fade = SetUv(go, s1, 1, false), onTrue = SetUv(go, s2, 0), set = SetUv(go, s3, 1);
        ActionBranch branch = go.AddComponent<ActionBranch>();
        branch.m_option = ScriptableObject.CreateInstance<OptionBool>();
        UnityHost.SetField(branch.m_option, "m_value", true);
        branch.m_trueList.Add(onTrue);
        branch.m_falseList.Add(SetUv(go, s2, 0));
        ActionQueue aq = Queue(go, fade, branch, Act<WaitForSecondsAction>(go, a => a.m_seconds = 2), set,
            Act<BreakSkipAction>(go), Act<WaitForSecondsAction>(go, a => a.m_seconds = 2));
        aq.m_skippable = aq.m_lockout = true;
        aq.StartActionQueue();
        UnityHost.Step();
        Assert.Null(s1.GetSpriteUV());               // fading, and the queue went on
        Assert.Same(onTrue.m_uv, s2.GetSpriteUV());  // the true list
        Assert.Null(s3.GetSpriteUV());               // held by the wait
        Assert.True(SkippableLockout.Active && indicator.enabled);
        Assert.Same(skipUv, skip.GetSpriteUV());

        skip.SendMessage("OnInputUp", Vector2.zero);  // a tap on the skip button
        UnityHost.Run(0.2f);
        Assert.Same(set.m_uv, s3.GetSpriteUV());     // the wait cut, the fade skipped to its end
        UnityHost.Run(1.5f);
        Assert.True(SkippableLockout.Active);        // BreakSkip: the last wait plays in full
        UnityHost.Run(0.5f);
        Assert.False(SkippableLockout.Active || indicator.enabled);
        Assert.Null(skip.GetSpriteUV());

        GameObject fading = new GameObject("fading");
        SetSpriteUVAction slow = SetUv(fading, s1, 3), next = SetUv(fading, s2, 0);
        aq = Queue(fading, slow, next);
        aq.m_skippable = true;
        aq.StartActionQueue();
        UnityHost.Step();
        skip.SendMessage("OnInputUp", Vector2.zero);  // a skip during a waiting fade ends the fade at once
        UnityHost.Run(0.2f);
        Assert.Same(next.m_uv, s2.GetSpriteUV());

        aq = Queue(new GameObject("bad"), Act<SaveAction>(go), Act<SetStateVarsAction>(go));
        aq.CheckRequiresCritical();
        Assert.True(aq.RequiresCritical);
        Assert.Contains("criticality is removed", aq.m_error);
    }

    [Fact]
    public void AnimationFadeLightningAndZoomupActions()
    {
        UnityHost.Reset();
        GameObject go = new GameObject("queue");
        Animation reset = Anim("reset", 0.5f, WrapMode.ClampForever), kept = Anim("kept", 0.5f, WrapMode.ClampForever);
        Animation item1 = Anim("item1", 0.5f), item2 = Anim("item2", 0.5f);
        GameObject pgo = Inactive("player");
        AnimationQueuePlayer player = pgo.AddComponent<AnimationQueuePlayer>();
        player.m_playOnStart = false;
        player.m_queue = new[] { new AnimationQueueItem { m_animation = item1 }, new AnimationQueueItem { m_animation = item2 } };
        pgo.active = true;
        SpriteAnimation sa = Add<Sprite>("sprite").gameObject.AddComponent<SpriteAnimation>();
        sa.m_sequence = new SpriteSequence { sprites = new[] { Uv(), Uv(), Uv() } };
        sa.m_secondsPerFrame = 0.4f;
        MeshRenderer fader = Fader();
        Lightning lightning = Add<MeshRenderer>("l").gameObject.AddComponent<Lightning>(), auto = Add<MeshRenderer>("a").gameObject.AddComponent<Lightning>();
        lightning.m_flashTime = 0.5f;
        lightning.m_minInterval = lightning.m_maxInterval = auto.m_minInterval = auto.m_maxInterval = 6;
        Zoomup zoomup = Add<Zoomup>("zoomup");
        ZoomEar ear = Add<ZoomEar>("inside");
        ear.transform.parent = zoomup.transform;
        UnityHost.Step();

        Queue(go, Act<PlayAnimationAction>(go, a => { a.m_animation = reset; a.m_clip = reset.clip; }),
            Act<PlayAnimationAction>(go, a => { a.m_animation = kept; a.m_clip = kept.clip; a.m_persistIfNotSkipped = true; }),
            Act<PlayMovieAction>(go), Act<PlayAnimationQueueAction>(go, a => a.m_animationQueuePlayer = player),
            Act<PlaySpriteAnimationAction>(go, a => a.m_spriteAnimation = sa),
            Act<CustomFadeAction>(go, a => { a.m_endAlpha = 1; a.m_duration = 0.5f; a.m_color = Color.red; }),
            Act<LightningControlAction>(go, a => { a.m_lightning = lightning; a.m_flashImmediate = true; }),
            Act<OpenZoomupAction>(go, a => a.m_zoomup = zoomup), Act<WaitForSecondsAction>(go, a => a.m_seconds = 0.5f),
            Act<CloseZoomupAction>(go)).StartActionQueue();
        UnityHost.Run(0.25f);
        Assert.True(reset["reset"].enabled && !kept["kept"].enabled);
        UnityHost.Run(1);                            // the movie ended at once: the animation queue plays
        Assert.True(item1.gameObject.active && !item2.gameObject.active);
        UnityHost.Run(0.5f);
        Assert.True(item2.gameObject.active && !item1.gameObject.active);
        UnityHost.Run(0.45f);
        Assert.Same(sa.m_sequence.sprites[0], sa.GetComponent<Sprite>().GetSpriteUV());
        UnityHost.Run(0.4f);
        Assert.Same(sa.m_sequence.sprites[1], sa.GetComponent<Sprite>().GetSpriteUV());
        UnityHost.Run(0.8f);
        Assert.True(fader.enabled && fader.material.color.a < 1);
        UnityHost.Run(0.5f);
        Assert.Equal(Color.red, fader.material.color);
        Assert.True(lightning.renderer.enabled && !lightning.m_autoFlash);
        Assert.Same(zoomup, Zoomup.Current);
        Assert.Equal(8, ear.gameObject.layer);
        UnityHost.Run(0.6f);
        Assert.Equal("BO", ear.m_heard);
        Assert.False(lightning.renderer.enabled);
        UnityHost.Run(0.5f);
        Assert.Null(Zoomup.Current);
        Assert.Equal(2, ear.gameObject.layer);
        UnityHost.Run(0.5f);
        Assert.Equal("BOC", ear.m_heard);
        Assert.False(reset["reset"].enabled || reset["reset"].time > 0);   // back to its first frame
        Assert.True(kept["kept"].time > 1);                                  // persists
        UnityHost.Run(0.6f);                         // t 6.1: only the one left on auto flashes by itself
        Assert.True(auto.renderer.enabled && !lightning.renderer.enabled);
    }

    class ZoomEar : MonoBehaviour
    {
        public string m_heard = "";
        void OnZoomupBeganOpening() { m_heard += "B"; }
        void OnZoomupFinishedOpening() { m_heard += "O"; }
        void OnZoomupFinishedClosing() { m_heard += "C"; }
    }

    [Fact]
    public void MoveToNodeLoadsThroughBlackWhiteOrNoFade()
    {
        UnityHost.Reset();
        MeshRenderer fader = Fader();
        Object.DontDestroyOnLoad(Add<SceneLoader>("loader").gameObject);
        Object.DontDestroyOnLoad(Add<SkippableLockout>("lockout").gameObject);
        foreach (string node in new[] { "black", "white", "none" })
        {
            UnityHost.RegisterScene(node, delegate { });
            GameObject go = new GameObject("queue");
            Queue(go, Act<MoveToNodeAction>(go, a => { a.m_nodeName = node; a.m_whiteOut = node == "white"; a.m_noFade = node == "none"; })).StartActionQueue();
            UnityHost.Step();
            Assert.Equal(node != "none", SkippableLockout.Active && fader.enabled);
            UnityHost.Run(0.15f);
            Assert.Equal(node, Application.loadedLevelName);
            if (node != "none")
                Assert.Equal(node == "white" ? 1 : 0, fader.material.color.r);
            UnityHost.Run(1.1f);
            Assert.False(fader.enabled || SkippableLockout.Active);
        }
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
        GameObject pgo = Inactive("popup");
        PopupMessageDisplay popup = pgo.AddComponent<PopupMessageDisplay>();
        popup.text = pgo.AddComponent<OnGUITextImage>();
        popup.m_backdropSprite = pgo.AddComponent<Sprite>();
        popup.m_continueText = Add<MeshRenderer>("continue").gameObject.AddComponent<TextMesh>();
        popup.m_emitters = new[] { pgo.AddComponent<ParticleEmitter>() };
        popup.m_defaultStyle = ScriptableObject.CreateInstance<PopupMessageStyle>();
        popup.m_defaultStyle.m_backdropSpriteUV = Uv();
        pgo.active = true;
        CompletionFanfare fanfare = Add<CompletionFanfare>("fanfare");
        fanfare.m_soundEffect = new AudioClip("tada", 1);
        fanfare.m_visualEffect = UnityHost.Prefab("sparkle", typeof(Animation));
        fanfare.m_visualEffect.animation.clip = new AnimationClip("sparkle", 0.5f);

        GameObject pq = new GameObject("popup queue"), lq = new GameObject("launched");
        PopupMessage message = ScriptableObject.CreateInstance<PopupMessage>();
        message.key = "Found it";
        message.image = new Texture2D();
        Queue(pq, Act<ShowPopupMessageAction>(pq, s => { s.m_popupMessage = message; s.m_wait = true; }));
        ActionQueue launched = Queue(lq, Act<SaveAction>(lq), Act<RatingPromptAction>(lq), Act<CompletionFanfareAction>(lq));

        // An actor whose MetaState goes to state 1 once a and b are set: its look and its prompted queue follow
        GameObject actor = Inactive("actor");
        MetaState ms = actor.AddComponent<MetaState>();
        ms.States = new[] { new MetaStateInfo(ms), new MetaStateInfo(ms) { id = 1, checks = new[] {
            new StateVariableChecker { m_bool = a }, new StateVariableChecker { m_bool = b } } } };
        Sprite sprite = actor.AddComponent<Sprite>();
        sprite.m_spriteUV = Uv();
        SpriteUV look = Uv();
        actor.AddComponent<Appearance>().m_vis = new[] { new AppearanceInfo(), new AppearanceInfo { msiID = 1, newSprite = look } };
        PromptableLauncher launcher = actor.AddComponent<PromptableLauncher>();
        launcher.m_queues = new[] { new LaunchInfo(), new LaunchInfo { msiID = 1, actionQueue = pq.GetComponent<ActionQueue>() } };
        actor.active = true;
        UnityHost.Step();

        GameObject go = new GameObject("queue");
        Queue(go, Act<SetStateVarsAction>(go, s => { s.m_crossfadeTime = 0.5f; s.m_sets = new[] { new StateVariableSetter(a), new StateVariableSetter(b) }; }),
            Act<PromptLauncherAction>(go, p => p.m_launcherToPrompt = launcher),
            Act<LaunchActionAction>(go, l => l.m_actionQueueToLaunch = launched)).StartActionQueue();
        UnityHost.Step();
        Assert.NotSame(look, sprite.GetSpriteUV());   // both set in one batch: crossfading
        UnityHost.Run(0.6f);
        Assert.Same(look, sprite.GetSpriteUV());
        UnityHost.Run(1.5f);
        Assert.Contains(LocalText.Get("Found it"), UnityHost.Labels);
        Assert.Same(message.image, popup.text.Image);
        Assert.Same(popup.m_defaultStyle.m_backdropSpriteUV, popup.m_backdropSprite.GetSpriteUV());
        Assert.DoesNotContain(UnityHost.Log, l => l.Contains("AskForReview"));   // held by the popup
        popup.SendMessage("OnInputUp", Vector2.zero);                             // a tap on it
        UnityHost.Run(0.3f);
        Assert.DoesNotContain(LocalText.Get("Found it"), UnityHost.Labels);
        Assert.Null(popup.m_backdropSprite.GetSpriteUV());
        Assert.Contains("a\tTrue", System.IO.File.ReadAllText(profile.Folder + "state"));
        Assert.Contains(UnityHost.Log, l => l.Contains("AskForReview"));
        Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip == fanfare.m_soundEffect);
        Assert.Single(Object.FindObjectsOfType(typeof(Animation)));   // the fanfare's effect, for its clip
        UnityHost.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType(typeof(Animation)));

        PopupMessageDisplay.ShowMessage(message, null);   // cleared before it could be tapped away
        UnityHost.Step();
        PopupMessageDisplay.Clear();
        UnityHost.Run(0.5f);
        Assert.DoesNotContain(LocalText.Get("Found it"), UnityHost.Labels);
    }
}
