/*
 * Exercises hints against one persistent system object that MakeWorld rebuilds for each test.
 * Those static resets let state from an earlier test not leak into the next. The hint meter fills
 * in two seconds, and a registered hint user can consume a press or let it fall through to the
 * challenge graph. The graph picks a hint by current location and unmet prerequisites. Three
 * hint-button kinds switch labels between hint, charging and skip as the meter or a puzzle's skip
 * timer fills. A full puzzle skips to its critical completion queue, and the task line fades to
 * the next challenge as state changes.
 */
using UnityEngine;
using Xunit;

/// <summary> The hint meter, the hint buttons, puzzles and the task line. </summary>
public class HintTests
{
    /// <summary> A puzzle of a scene, with or without help. </summary>
    public class TestPuzzle : PuzzleBase
    {
        /// <summary>
        /// m_help sets what HelpAvailable reports. m_helpRequests counts OnHelpRequest calls and is
        /// checked after a tap on PuzzleHelp.
        /// </summary>
        public bool m_help;
        public int m_helpRequests;
        public override bool HelpAvailable { get { return m_help; } }
        public override void OnHelpRequest() { m_helpRequests++; }
    }

    /// <summary> A scene that handles the hint button itself. </summary>
    public class TestHintUser : MonoBehaviour, IHintUser
    {
        /// <summary>
        /// Whatever is set here is returned on every hint request, so a test picks CONSUME or
        /// FALLTHROUGH.
        /// </summary>
        public HintUsageMode m_usage;
        public HintMode GetHintMode() { return HintMode.HINT; }
        public HintUsageMode OnHintRequest() { return m_usage; }
    }

    /// <summary>
    /// One challenge per line with '|' between fields, as the tests use them: name, location, state
    /// variable, hint text key, task text, comma-separated prerequisites. The gate needs both door
    /// and key.
    /// </summary>
    const string kGraph = "door|Hall|door open|HINT_DOOR|Open the door|\n"
        + "key|Cellar|has key|HINT_KEY|Find the key|\n"
        + "gate|Garden|gate open|HINT_GATE|Open the gate|door,key\n";

    /// <summary>
    /// Static so MakeWorld can recreate them and the tests can flip them. Their names must match
    /// the third field of kGraph.
    /// </summary>
    static StateBool s_door, s_key, s_gate;
    static StateString s_location;

    static T Var<T>(string name) where T : StateVariable
    {
        T v = ScriptableObject.CreateInstance<T>();
        v.name = name;
        return v;
    }

    /// <summary> The persistent objects: state, hint meter (2 s to fill), hint popup, fanfare, lockout; the graph read. </summary>
    static void MakeWorld()
    {
        UnityHost.Reset();
        GameGUIManager.Reset();
        ChallengeGraph.Initialize(new TextAsset(kGraph));
        GameObject sys = new GameObject("System");
        // The system object stays inactive while its components are configured, then is activated
        // at the end.
        sys.active = false;
        StateManager state = sys.AddComponent<StateManager>();
        s_door = Var<StateBool>("door open");
        s_key = Var<StateBool>("has key");
        s_gate = Var<StateBool>("gate open");
        s_location = Var<StateString>("location");
        UnityHost.SetField(state, "m_variables", new StateVariable[] { s_door, s_key, s_gate, s_location });
        UnityHost.SetField(state, "m_currentLocationVar", s_location);
        sys.AddComponent<HintStatus>().m_secondsToFill = 2;
        sys.AddComponent<HintDisplay>();
        sys.AddComponent<CompletionFanfare>();
        sys.AddComponent<SkippableLockout>();
        PopupMessageDisplay popup = sys.AddComponent<PopupMessageDisplay>();
        popup.text = sys.AddComponent<OnGUITextImage>();
        popup.m_backdropSprite = sys.AddComponent<Sprite>();
        popup.m_continueText = new GameObject("Continue", typeof(MeshRenderer)).AddComponent<TextMesh>();
        popup.m_emitters = new ParticleEmitter[0];
        sys.active = true;
        // These run after activation: location Hall, no hint user, reset status and an empty
        // meter.
        s_location.Value = "Hall";
        HintStatus.RegisteredHintUser = null;
        HintStatus.ResetStatus();
        HintStatus.Fullness = 0;
    }

    [Fact]
    public void MeterFillsAndTheHintUserConsumesIt()
    {
        MakeWorld();
        TestHintUser user = new GameObject("Scene").AddComponent<TestHintUser>();
        user.m_usage = HintUsageMode.CONSUME;
        HintStatus.RegisteredHintUser = user;
        UnityHost.Run(1);
        // With m_secondsToFill 2, one second fills about half the meter, so a press is refused.
        Assert.InRange(HintStatus.Fullness, 0.45f, 0.55f);
        Assert.False(HintStatus.PressedHintButton());
        UnityHost.Run(1.1f);
        // After 2.1 seconds in all the meter is full. The consuming user takes the press, so the
        // meter drops to 0 and no graph challenge is shown.
        Assert.True(HintStatus.PressedHintButton());
        Assert.Equal(0f, HintStatus.Fullness);
        Assert.Null(HintDisplay.CurrentChallenge);
    }

    [Fact]
    public void GraphHintPopsUpWithoutHintUserOnFallThroughAndFromTheAction()
    {
        MakeWorld();
        // With no registered hint user the press is accepted even though the meter was just
        // emptied. One step later the popup shows the door challenge's hint text.
        Assert.True(HintStatus.PressedHintButton());
        UnityHost.Step();
        Assert.Equal("door", HintDisplay.CurrentChallenge.Name);
        Assert.Contains(LocalText.Get("HINT_DOOR"), UnityHost.Labels);

        TestHintUser user = new GameObject("Scene").AddComponent<TestHintUser>();
        user.m_usage = HintUsageMode.FALLTHROUGH;
        HintStatus.RegisteredHintUser = user;
        s_location.Value = "Cellar";
        HintStatus.Fullness = 1;
        // A FALLTHROUGH user passes the press on to the graph, which picks the key challenge at
        // the Cellar location.
        HintStatus.PressedHintButton();
        Assert.Equal("key", HintDisplay.CurrentChallenge.Name);

        // With the key held, GiveDagHintAction points to the door, though the location is still
        // Cellar.
        s_key.Value = true;
        GameObject queueObj = new GameObject("Queue");
        ActionQueue queue = queueObj.AddComponent<ActionQueue>();
        queue.m_actions = new ActionQueueElement[] { queueObj.AddComponent<GiveDagHintAction>() };
        queue.StartActionQueue();
        UnityHost.Step();
        Assert.Equal("door", HintDisplay.CurrentChallenge.Name);

        s_location.Value = "Garden";
        HintStatus.PressedHintButton();
        Assert.Equal("door", HintDisplay.CurrentChallenge.Name);   // the gate is here, but it needs the door
        // With the door open and the key already held, the gate's prerequisites are met and it
        // becomes the hint.
        s_door.Value = true;
        HintStatus.PressedHintButton();
        Assert.Equal("gate", HintDisplay.CurrentChallenge.Name);
    }

    /// <summary>
    /// Builds a TaggedText; the button assertions compare these by reference.
    /// </summary>
    static TaggedText Text(string text)
    {
        TaggedText tagged = ScriptableObject.CreateInstance<TaggedText>();
        tagged.text = text;
        return tagged;
    }

    static Local3dText Label(string name)
    {
        // The label object is inactive while its TextMesh is attached.
        GameObject obj = new GameObject(name, typeof(MeshRenderer));
        obj.active = false;
        Local3dText label = obj.AddComponent<Local3dText>();
        label.m_textMesh = obj.AddComponent<TextMesh>();
        obj.active = true;
        return label;
    }

    [Fact]
    public void HintButtonsFollowTheModeAndTheFill()
    {
        MakeWorld();
        TaggedText hint = Text("Hint"), skip = Text("Skip"), charging = Text("Charging");
        GameObject buttons = new GameObject("Buttons", typeof(MeshRenderer));
        // All three button kinds share one inactive object while their private fields are set.
        // Each button has its own label.
        buttons.active = false;
        HintButton plain = buttons.AddComponent<HintButton>();
        HintButtonEmpress empress = buttons.AddComponent<HintButtonEmpress>();
        SimpleHintButton simple = buttons.AddComponent<SimpleHintButton>();
        MonoBehaviour[] all = { plain, empress, simple };
        Local3dText[] labels = new Local3dText[3];
        for (int i = 0; i < 3; i++)
        {
            UnityHost.SetField(all[i], "m_label", labels[i] = Label("Label"));
            UnityHost.SetField(all[i], "m_hintText", hint);
            UnityHost.SetField(all[i], "m_skipText", skip);
            UnityHost.SetField(all[i], "m_skipChargingText", charging);
        }
        Sprite icon = buttons.AddComponent<Sprite>();
        UnityHost.SetField(plain, "m_icon", icon);
        UnityHost.SetField(plain, "m_emptyRate", 100f);
        UnityHost.SetField(empress, "m_emptyRate", 100f);
        empress.m_fullButtonSprite = buttons.AddComponent<Sprite>();
        UnityHost.SetField(simple, "m_emitter", new ParticleEmitter[0]);
        buttons.active = true;

        // With no puzzle and the meter half full, the plain and empress buttons show the hint text
        // and the simple button shows none.
        UnityHost.Run(1);
        Assert.Same(hint, labels[0].m_text);
        Assert.Same(hint, labels[1].m_text);
        Assert.Null(labels[2].m_text);
        Assert.InRange(icon.renderer.material.color.a, 0.2f, 0.3f);
        // The empress top border fits 1 minus the fill: 0.5 at half meter here, 0.75 after one of
        // four skip seconds, 0 when the skip is ready.
        Assert.InRange(empress.m_fullButtonSprite.m_topBorder, 0.45f, 0.55f);

        TestPuzzle puzzle = new GameObject("Puzzle").AddComponent<TestPuzzle>();
        // A puzzle with a 4-second skip time switches every button to the charging text. After 3.1
        // more seconds, past the 4 seconds, every button shows skip.
        puzzle.m_skipTime = 4;
        UnityHost.Run(1);
        foreach (Local3dText label in labels)
            Assert.Same(charging, label.m_text);
        Assert.InRange(empress.m_fullButtonSprite.m_topBorder, 0.7f, 0.8f);
        UnityHost.Run(3.1f);
        foreach (Local3dText label in labels)
            Assert.Same(skip, label.m_text);
        Assert.Equal(0f, empress.m_fullButtonSprite.m_topBorder);
    }

    [Fact]
    public void FullPuzzleSkipsToItsCriticalQueueAndOffersHelp()
    {
        MakeWorld();
        GameObject helpObj = new GameObject("Help");
        // PuzzleHelp's starting position, checked again after the skip.
        helpObj.transform.position = new Vector3(1, 2, 0);
        helpObj.AddComponent<PuzzleHelp>();
        GameObject queueObj = new GameObject("Done");
        ShowGUIAction hide = queueObj.AddComponent<ShowGUIAction>();
        ActionQueue queue = queueObj.AddComponent<ActionQueue>();
        queue.m_actions = new ActionQueueElement[] { hide };
        // The completion queue is marked as requiring critical, and its only action is a
        // ShowGUIAction.
        queue.m_requiresCritical = true;
        TestPuzzle puzzle = new GameObject("Puzzle").AddComponent<TestPuzzle>();
        puzzle.m_help = true;
        puzzle.m_skipTime = 2;
        puzzle.m_actionQueueOnCompleted = queue;
        UnityHost.Step();

        Assert.Same(puzzle, PuzzleHelp.RegisteredPuzzle);
        Assert.Equal(new Vector3(1, 2, 0), helpObj.transform.position);
        // Releasing input on the help object forwards one help request to the registered puzzle.
        helpObj.SendMessage("OnInputUp");
        Assert.Equal(1, puzzle.m_helpRequests);
        // Before the 2-second skip time passes the mode is CANTSKIP, and the press is refused.
        Assert.Equal(HintMode.CANTSKIP, HintStatus.DetectCurrentMode());
        Assert.False(HintStatus.PressedHintButton());

        UnityHost.Run(2);
        Assert.Equal(HintMode.SKIP, HintStatus.DetectCurrentMode());
        // Once skippable, the press is accepted. 0.2 seconds later the puzzle is unregistered, the
        // hint user is cleared and the help has moved 500 on x. The queue's ShowGUIAction leaves
        // the GUI hidden.
        Assert.True(HintStatus.PressedHintButton());
        UnityHost.Run(0.2f);
        Assert.Null(PuzzleHelp.RegisteredPuzzle);
        Assert.Null(HintStatus.RegisteredHintUser as MonoBehaviour);
        Assert.Equal(new Vector3(501, 2, 0), helpObj.transform.position);
        Assert.False(GameGUIManager.Visible);
    }

    [Fact]
    public void TaskLineFadesToTheNextChallenge()
    {
        MakeWorld();
        GameObject obj = new GameObject("Task", typeof(MeshRenderer));
        obj.active = false;
        TaskDisplay task = obj.AddComponent<TaskDisplay>();
        task.m_text = obj.AddComponent<TextMesh>();
        // m_fadeTime 1 sets the fade timings checked below.
        task.m_fadeTime = 1;
        obj.active = true;
        UnityHost.Run(1.1f);
        // After 1.1 seconds the line shows the first open challenge at full opacity.
        Assert.Equal("Open the door", task.m_text.text);
        Assert.Equal(Color.white, obj.renderer.material.color);

        // Opening the door moves the next challenge to the key. Half a second in, the text has
        // switched and the alpha is mid-fade; 0.6 seconds later it is fully white again.
        s_door.Value = true;
        UnityHost.Run(0.5f);
        Assert.Equal("Find the key", task.m_text.text);
        Assert.InRange(obj.renderer.material.color.a, 0.3f, 0.7f);
        UnityHost.Run(0.6f);
        Assert.Equal(Color.white, obj.renderer.material.color);
    }
}
