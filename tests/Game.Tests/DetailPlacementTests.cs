/*
 * Drives a detail-placement scene with taps on a simulated 1024×768 screen. A tap close enough to
 * an unplaced detail's goal in the picture locks that detail there and records it in the
 * placed-state array. The two-slot tray then refills from the details still waiting. Build wires
 * the scene, picture, trays, click blocker and two run-counting queues. It is called again after
 * Play.Leave, so the second half checks what the state variables restore. Each test creates the
 * state variables before Build, because Build hands them to the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DetailPlacementTests
{
    /// <summary>
    /// These hold the persistent state. They are created by Bar.State in each test and survive
    /// Play.Leave, so a rebuilt scene reads the same values.
    /// </summary>
    StateBool m_done;
    StateBoolArray m_placed;
    DetailPlacementScene m_scene;
    /// <summary>
    /// Build refills these three slots each time, so after a rebuild they refer to the new details.
    /// </summary>
    Detail[] m_details = new Detail[3];
    Mark m_fanfare, m_completion;

    /// <summary> Three details with goals at y 100 (x -200, 0, 200) in the picture; two-slot trays (x -100, 100). </summary>
    void Build()
    {
        // A 2000-unit box collider at the origin covers the whole screen, so every tap lands on
        // the scene.
        m_scene = Play.Box<DetailPlacementScene>("DPS", 0, 0, 0, 2000);
        m_scene.m_stateVar = m_done;
        m_scene.m_detailsPlacedVar = m_placed;
        m_scene.m_pinchZoom = new GameObject("Zoom").AddComponent<PinchZoom>();
        m_scene.m_pinchZoom.m_target = new GameObject("Picture").transform;
        m_scene.m_pinchZoom.m_panBoundaryAdjustment = new RectOffset();
        for (int i = 0; i < 3; i++)
        {
            m_details[i] = new GameObject("Detail").AddComponent<Detail>();
            m_details[i].transform.parent = m_scene.m_pinchZoom.m_target;
            m_details[i].m_goalPoint = new Vector2(-200 + 200 * i, 100);
        }
        m_scene.m_details = m_details;
        m_scene.m_placementSFX = new[] { new AudioClip("place", 1) };
        m_scene.m_hintEffect = UnityHost.Prefab("Sparkle");
        // Both trays are supplied; at the default resolution the test expects the large one to be
        // used and the small one hidden.
        m_scene.m_largeScreenTray = Tray();
        m_scene.m_smallScreenTray = Tray();
        m_scene.m_clickBlocker = new GameObject("Blocker").AddComponent<HiddenObjectClickAbsorber>();
        m_scene.m_clickBlocker.emitter = m_scene.m_clickBlocker.gameObject.AddComponent<ParticleEmitter>();
        m_scene.m_clickBlocker.clickypantsCursor = Bar.Visible(new GameObject("Cursor"));
        m_scene.m_fanfareActionQueue = m_scene.gameObject.AddComponent<ActionQueue>();
        // m_fanfare and m_completion count how often each queue ran; placing the last detail is
        // expected to run each once.
        m_scene.m_fanfareActionQueue.m_actions = new[] { m_fanfare = m_scene.gameObject.AddComponent<Mark>() };
        m_scene.m_completionActionQueue = new GameObject("Completion").AddComponent<ActionQueue>();
        m_scene.m_completionActionQueue.m_actions = new[] { m_completion = m_scene.m_completionActionQueue.gameObject.AddComponent<Mark>() };
        // One step lets the scene start and fill the tray before the assertions.
        UnityHost.Step();
    }

    static DetailTray Tray()
    {
        DetailTray tray = new GameObject("Tray").AddComponent<DetailTray>();
        tray.GetComponent<Sprite>().SetSpriteUV(Bar.Make<SpriteUV>("tray"));
        // The slots sit at x -100 and 100, y -300. That is why a detail in the second slot reports
        // x 100.
        tray.m_slots = new[] { Play.Box<Probe>("Slot", -100, -300, 0, 0).transform, Play.Box<Probe>("Slot", 100, -300, 0, 0).transform };
        return tray;
    }

    [Fact]
    public void PlacesNearTapsAsZoomedHintsRestoresAndCompletes()
    {
        Play.World();
        Bar.State(m_done = Bar.Make<StateBool>("dpsDone"), m_placed = Bar.Make<StateBoolArray>("dpsPlaced"));
        Build();
        DetailTray tray = m_scene.m_largeScreenTray;
        Assert.False(m_scene.m_smallScreenTray.gameObject.active);
        // At the start the tray holds details 0 and 1, and detail 2 waits inactive.
        Assert.Equal(m_details.Take(2), tray.ActiveDetails);
        Assert.Equal(100f, m_details[1].transform.position.x);
        Assert.False(m_details[2].gameObject.active);

        // (30, 100) is 30 units from detail 1's goal and locks nothing, while (5, 104) is about
        // 6.4 away and locks it. The accepted distance lies between the two.
        Play.Tap(30, 100);
        Assert.DoesNotContain(m_details, d => d.Locked);
        Play.Tap(5, 104);
        Assert.True(m_details[1].Locked);
        Assert.Equal(new Vector3(0, 100, 0), m_details[1].transform.localPosition);
        Assert.True(Play.Playing(m_scene.m_placementSFX[0]));
        Assert.Equal(new[] { false, true, false }, m_placed.Value);
        // With detail 1 gone, detail 2 moves into the freed second slot.
        Assert.Equal(new[] { m_details[0], m_details[2] }, tray.ActiveDetails);
        Assert.Equal(100f, m_details[2].transform.position.x);
        // The scene consumes the hint. The sparkle appears at detail 0's goal (-200, 100) with z
        // -1000.
        Assert.Equal(HintUsageMode.CONSUME, HintStatus.RegisteredHintUser.OnHintRequest());
        Assert.Equal(new Vector3(-200, 100, -1000), Play.Named("Sparkle(Clone)").localPosition);

        // Everything but the frame and state is destroyed. The rebuilt scene restores detail 1 as
        // locked and shown, and leaves it out of the tray.
        Play.Leave();
        Build();
        Assert.True(m_details[1].Locked && m_details[1].gameObject.active);
        Assert.Equal(new[] { m_details[0], m_details[2] }, m_scene.m_largeScreenTray.ActiveDetails);
        Transform picture = m_scene.m_pinchZoom.m_target;
        // Pinch zoom is disabled so it does not alter the scale set by hand.
        m_scene.m_pinchZoom.enabled = false;
        picture.localScale = new Vector3(2, 2, 1);
        // At scale 2, detail 0's goal (-200, 100) shows at (-400, 200). A tap at (-380, 200) is 20
        // units off on screen and still places it.
        Play.Tap(-380, 200);
        Assert.True(m_details[0].Locked);
        Assert.Equal(100f, m_details[2].transform.position.x);     // the pool stays at its slots under the zoom
        picture.localScale = new Vector3(1, 1, 1);
        Play.Tap(200, 100);
        // One second lets the fanfare queue, the state write and the completion queue run after
        // the last placement.
        UnityHost.Run(1);
        Assert.Equal(1, m_fanfare.Runs);
        Assert.True(m_done.Value);
        Assert.Equal(1, m_completion.Runs);
        // Once every detail is placed, the tray's sprite UV is cleared.
        Assert.Null(m_scene.m_largeScreenTray.GetComponent<Sprite>().GetSpriteUV());
    }

    [Fact]
    public void WithoutACompletionQueueTheLastPlacementReturnsToTheEjectionNode()
    {
        Play.World();
        Bar.State(m_done = Bar.Make<StateBool>("dpsDone"), m_placed = Bar.Make<StateBoolArray>("dpsPlaced"));
        // The fader and scene loader are needed here because completion leads to a scene change.
        new GameObject("Fader", typeof(MeshRenderer), typeof(FullscreenFader), typeof(SceneLoader));
        UnityHost.RegisterScene("Hall", () => new GameObject("Hall"));
        Build();
        // With no completion queue and an ejection node set, the last placement is expected to
        // load the "Hall" scene instead.
        m_scene.m_completionActionQueue = null;
        m_scene.m_ejectionNode = "Hall";
        // Taps on each goal in turn place all three details. The third detail only enters the tray
        // after the first placement frees a slot.
        foreach (float x in new float[] { -200, 0, 200 })
            Play.Tap(x, 100);
        UnityHost.Run(2);
        Assert.True(m_done.Value);
        Assert.Equal("Hall", Application.loadedLevelName);
    }
}
