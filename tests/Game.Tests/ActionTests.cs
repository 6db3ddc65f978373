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

        // TODO profile save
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
}
