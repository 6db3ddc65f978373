/*
 * Two xUnit tests build a scene through UnityHost, register state variables with ProfileTests.Var,
 * and then advance with Step or Run before asserting. The first wires a door's MetaState to a bool
 * and an int. Its Appearance, VarBGM and ClickLauncher entries are keyed by msiID, and the test
 * checks that toggling the bool and clicking the door switch the mesh, layer, music and badge. The
 * second checks that one SetStateVarsAction with three setters notifies a listener subscribed to
 * both variables only once.
 */
using UnityEngine;
using Xunit;

/// <summary> Meta states: a MetaState follows its checks, and what it controls follows it. </summary>
public class StateTests
{
    [Fact]
    public void MetaStateAndItsControlledComponentsFollowTheVariables()
    {
        UnityHost.Reset();
        StateBool open = ProfileTests.Var<StateBool>("door open");
        StateInt count = ProfileTests.Var<StateInt>("count");
        ProfileTests.Add<StateManager>(new GameObject("State"), "m_variables", new StateVariable[] { open, count });
        new GameObject("Lockout").AddComponent<SkippableLockout>();

        GameObject node = new GameObject("Node");
        ProfileTests.Add<Node>(node, "m_titleInitOnly", true, "m_saveOnArrival", false);
        // The node counts as complete when count equals 1, and the badge's "pop" animation is
        // expected to enable only then.
        node.AddComponent<NodeComplete>().m_checks = new[] { new StateVariableChecker { m_int = count, m_intValue = 1 } };
        Animation badge = new GameObject("Badge").AddComponent<Animation>();
        badge.clip = new AnimationClip("pop", 1);
        badge.playAutomatically = false;
        badge.gameObject.AddComponent<NodeCompleteBadge>();

        GameObject door = new GameObject("Door");
        ProfileTests.Add<MetaState>(door, "m_states", new[]
        {
            new MetaStateInfo(null) { id = 0 },
            new MetaStateInfo(null) { id = 1, checks = new[] { new StateVariableChecker { m_bool = open } } },
            new MetaStateInfo(null) { id = 2, checks = new[] { new StateVariableChecker() } }     // a blank check: never met
        });
        SetStateVarsAction add = door.AddComponent<SetStateVarsAction>();
        add.m_sets = new[] { new StateVariableSetter(count) };
        ActionQueue queue = door.AddComponent<ActionQueue>();
        queue.m_actions = new ActionQueueElement[] { add };
        // In state 0 a click launches nothing. In state 1 it runs the queue that adds to count.
        door.AddComponent<ClickLauncher>().m_queues = new[] { new LaunchInfo { msiID = 0 }, new LaunchInfo { msiID = 1, actionQueue = queue } };
        GameObject look = new GameObject("Look");
        look.transform.parent = door.transform;
        MeshRenderer mesh = look.AddComponent<MeshRenderer>();
        look.AddComponent<Appearance>().m_vis = new[] { new AppearanceInfo { msiID = 0, enabled = false }, new AppearanceInfo { msiID = 1 } };
        VarBGM music = look.AddComponent<VarBGM>();
        music.m_bgm = new AudioClip("theme", 60);
        music.m_info = new[] { new LinkedBool { msiID = 0 }, new LinkedBool { msiID = 1, val = true } };
        UnityHost.Step();
        // Reads the AudioSource of the first AudioManager found, which the VarBGM assertions
        // inspect.
        AudioSource bgm = ((Component)Object.FindObjectsOfType(typeof(AudioManager))[0]).GetComponent<AudioSource>();

        // With open false, the door sits in state 0, so msiID 0 entries apply: the mesh is hidden
        // and no music clip is set.
        Assert.False(mesh.enabled);
        Assert.Equal(2, door.layer);
        Assert.Null(bgm.clip);

        open.Value = true;
        UnityHost.Step();
        Assert.True(mesh.enabled);
        Assert.Equal(0, door.layer);
        Assert.Same(music.m_bgm, bgm.clip);
        Assert.False(badge["pop"].enabled);

        // Simulates a click while in state 1, so the queue runs and count goes from 0 to 1.
        door.SendMessage("OnInputUp", Vector2.zero);
        UnityHost.Run(0.2f);
        Assert.Equal(1, count.Value);
        Assert.True(badge["pop"].enabled);

        // Returning to state 0 hides the mesh again and stops the music.
        open.Value = false;
        UnityHost.Step();
        Assert.False(mesh.enabled);
        Assert.False(bgm.isPlaying);
    }

    /// <summary>
    /// Counts OnStateChange calls so the tests can see how many notifications arrived.
    /// </summary>
    class Listener : IStateListener
    {
        public int heard;
        public void OnStateChange() { heard++; }
    }

    [Fact]
    public void SetStateVarsActionBatchesSoListenersHearOnce()
    {
        UnityHost.Reset();
        StateBool a = ProfileTests.Var<StateBool>("a");
        StateInt b = ProfileTests.Var<StateInt>("b");
        Listener listener = new Listener();
        StateManager.Subscribe(a, listener);
        StateManager.Subscribe(b, listener);
        GameObject q = new GameObject("Queue");
        SetStateVarsAction set = q.AddComponent<SetStateVarsAction>();
        set.m_sets = new[] { new StateVariableSetter(a), new StateVariableSetter(b), new StateVariableSetter(b) };
        ActionQueue queue = q.AddComponent<ActionQueue>();
        queue.m_actions = new ActionQueueElement[] { set };
        queue.MakeCritical();
        queue.StartActionQueue();
        UnityHost.Run(0.2f);
        Assert.Equal(1, listener.heard);
        Assert.Equal(2, b.Value);
        StateManager.Unsubscribe(a, listener);
        a.Value = false;
        b.Value = 0;
        // The count moves from 1 to 2: after unsubscribing from a, only the assignment to b still
        // reaches the listener.
        Assert.Equal(2, listener.heard);
    }
}
