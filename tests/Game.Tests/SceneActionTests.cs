/*
 * Tests launchers that start action queues from taps, dragged items and node arrival, plus
 * particle emitters, the interact tip and GUI helpers. Marked gives an object whose queue holds
 * only a Mark, so the Mark's Runs shows how many times that queue started. The inventory tests'
 * Bar supplies state variables and a two-slot bar. Each test first builds its world, with
 * Play.World or UnityHost.Reset, and then drives it with taps, drags and simulated time.
 */
using UnityEngine;
using Xunit;
using A = ActionTests;

/// <summary> Queues launched by taps and node arrival; effects and scene helpers </summary>
public class SceneActionTests
{
    /// <summary> A queue of one Mark: its runs tell whether the queue was started </summary>
    static Mark Marked(string name)
    {
        GameObject go = new GameObject(name);
        Mark mark = go.AddComponent<Mark>();
        // The queue goes on the same object as the Mark, so callers reach it through
        // GetComponent<ActionQueue>.
        A.Queue(go, mark);
        return mark;
    }

    [Fact]
    public void TapStartsTheQueueOfItsStateAndAWrongItemItsWrongItemQueue()
    {
        Play.World();
        StateBool open = A.Var("open"), gotKey = A.Var("gotKey"), gotLamp = A.Var("gotLamp");
        Bar.State(open, gotKey, gotLamp);
        InventoryItem key = Bar.Item("Key"), lamp = Bar.Item("Lamp");
        key.m_enablers = new[] { gotKey };
        lamp.m_enablers = new[] { gotLamp };
        gotKey.Value = gotLamp.Value = true;
        ClickLauncher door = Play.Box<ClickLauncher>("Door", 200, 0, 0, 100);
        ItemClickLauncher itemDoor = door.gameObject.AddComponent<ItemClickLauncher>();
        MetaState ms = door.gameObject.AddComponent<MetaState>();
        // There are two meta states: id 0 with no checks, and id 1 checked on open. The tap starts
        // the queue at the current state's index, closedRun while open is false and openRun once
        // it is true.
        ms.States = new[] { new MetaStateInfo(ms), new MetaStateInfo(ms) { id = 1, checks = new[] { new StateVariableChecker { m_bool = open } } } };
        ms.Sync();
        Mark closedRun = Marked("closed"), openRun = Marked("open"), wrong = Marked("wrong");
        door.m_queues[0].actionQueue = closedRun.GetComponent<ActionQueue>();
        door.m_queues[1].actionQueue = openRun.GetComponent<ActionQueue>();
        itemDoor.m_item = key;
        // The door accepts the key in both states. Dragging the lamp from slot 1 onto the door
        // therefore starts the wrong-item queue and not the right one.
        itemDoor.m_info[0].val = itemDoor.m_info[1].val = true;
        itemDoor.m_actionQueue = Marked("right").GetComponent<ActionQueue>();
        itemDoor.m_wrongItemActionQueue = wrong.GetComponent<ActionQueue>();
        // The bar is built after both items are enabled, so the key fills slot 0 and the lamp slot
        // 1.
        new Bar(key, lamp);

        Play.Tap(200, 0);
        Assert.Equal(1, closedRun.Runs);
        open.Value = true;
        Play.Tap(200, 0);
        Assert.Equal(1, openRun.Runs);
        Play.Drag(new Vector2(0, -300), new Vector2(200, 0));   // the lamp from the second slot onto the door
        Assert.Equal(1, wrong.Runs);
        Assert.Equal(0, itemDoor.m_actionQueue.GetComponent<Mark>().Runs);
    }

    [Fact]
    public void ArrivingAtANodePromptsItsFirstResponderCriticalWhenNeededAndSavesAtItsEnd()
    {
        UnityHost.Reset();
        StateBool v = A.Var("v");
        UserProfile profile = A.Profile(v);
        ActionQueue queue = null;
        // The node is built inactive, so its fields, the first responder included, are set before
        // Awake; activating it then runs it.
        UnityHost.RegisterScene("hall", delegate
        {
            GameObject go = new GameObject("responder queue");
            // The queue sets v and then waits 1 s. Once arrival prompts the responder, v is set
            // and the queue is critical; after 1.1 s it is no longer critical, and v has been
            // saved even though m_saveOnArrival is off.
            queue = A.Queue(go, A.Act<SetStateVarsAction>(go, s => s.m_sets = new[] { new StateVariableSetter(v) }),
                A.Act<WaitForSecondsAction>(go, w => w.m_seconds = 1));
            queue.CheckRequiresCritical();
            GameObject node = A.Inactive("node");
            PromptableLauncher responder = node.AddComponent<PromptableLauncher>();
            node.AddComponent<MetaState>().Reset();
            responder.m_queues[0].actionQueue = queue;
            Node n = node.AddComponent<Node>();
            n.m_titleInitOnly = true;
            n.m_saveOnArrival = false;
            n.m_firstResponder = responder;
            node.active = true;
        });
        Node.LoadNode("hall");
        UnityHost.Step();
        Assert.True(v.Value && queue.IsCritical);
        UnityHost.Run(1.1f);
        Assert.False(queue.IsCritical);
        Assert.Contains("v\tTrue", System.IO.File.ReadAllText(profile.Folder + "state"));
        GameObject idle = new GameObject("idle");
        PromptableLauncher quiet = idle.AddComponent<PromptableLauncher>();
        idle.AddComponent<MetaState>().Reset();
        Assert.Null(quiet.Prompt(true));            // no queue in its state: nothing starts
    }

    [Fact]
    public void MeshParticlesFallOnTrianglesByAreaAndStopDuringLockout()
    {
        UnityHost.Reset();
        // A lockout object must exist for the later SkippableLockout.Add and Subtract calls.
        A.Add<SkippableLockout>("lockout");
        GameObject go = A.Inactive("sparks");
        ParticleEmitter pe = go.AddComponent<ParticleEmitter>();
        pe.emit = false;
        pe.minEmission = pe.maxEmission = 100;
        CustomMeshParticleEmitter cmpe = go.AddComponent<CustomMeshParticleEmitter>();
        cmpe.m_meshLink = go.AddComponent<MeshFilter>();
        // There are two triangles: a unit right triangle of area 0.5 at the origin, and
        // (10,0),(30,0),(10,20) with area 200. Spread by area, more than 99% of the particles
        // should land on the second; the test asks for over 90%, and for each particle to lie
        // inside one of the two with 0.001 slack.
        cmpe.m_meshLink.mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up,
            new Vector3(10, 0, 0), new Vector3(30, 0, 0), new Vector3(10, 20, 0) }, triangles = new[] { 0, 1, 2, 3, 4, 5 } };
        go.AddComponent<NonlockoutParticles>();
        go.active = true;
        // This mesh is assigned only after activation, yet after 1 s more than 40 particles lie on
        // the large triangle.
        GameObject late = A.Inactive("late sparks");       // its mesh comes after Awake
        ParticleEmitter latePe = late.AddComponent<ParticleEmitter>();
        latePe.emit = false;
        CustomMeshParticleEmitter lateCmpe = late.AddComponent<CustomMeshParticleEmitter>();
        lateCmpe.m_meshLink = late.AddComponent<MeshFilter>();
        late.active = true;
        lateCmpe.m_meshLink.mesh = cmpe.m_meshLink.mesh;
        UnityHost.Run(1);
        Assert.True(System.Array.FindAll(latePe.particles, p => p.position.x >= 10).Length > 40);
        Particle[] ps = pe.particles;
        Assert.All(ps, p => Assert.True(p.position.x + p.position.y <= 1.001f || p.position.x >= 10 && p.position.x + p.position.y <= 30.001f));
        Assert.True(System.Array.FindAll(ps, p => p.position.x >= 10).Length > ps.Length * 0.9f);   // by area

        // During the lockout the particle count does not grow. After it ends, 100 per second for
        // 0.5 s gives about 50 new particles, hence the range 40–60.
        SkippableLockout.Add();
        UnityHost.Run(1);
        Assert.True(pe.particles.Length <= ps.Length);
        SkippableLockout.Subtract();
        UnityHost.Run(0.5f);
        Assert.InRange(pe.particles.Length, ps.Length + 40, ps.Length + 60);   // the mesh emitter's alone
    }

    [Fact]
    public void InteractTipShowsAfterIdleMissedTapsOrARestingFingerAndHidesAgain()
    {
        Play.World();
        Bar.State();
        new Bar();
        A.Add<SkippableLockout>("lockout");
        SkippableLockout.Add();                      // the idle time counts from the last lockout and input
        SkippableLockout.Subtract();
        // A missed tap on empty space also restarts the idle count.
        Play.Tap(-200, 200);
        // The manager gets the icon prefab, whose child glyph carries the InteractIcon the test
        // searches for.
        GameObject icon = UnityHost.Prefab("icon"), glyph = UnityHost.Prefab("glyph", typeof(MeshRenderer), typeof(InteractIcon));
        glyph.transform.parent = icon.transform;
        A.Add<InteractTipManager>("tips").m_interactIconPrefabs = new[] { icon };
        Play.Box<InteractTip>("chest", 200, 0, 0, 100).m_info = new[] { new InteractTipState() };

        // No icon appears after 20 s, but one does after 26 s. It is placed at the chest's x and y
        // with z -950.
        UnityHost.Run(20);
        Assert.Empty(Object.FindObjectsOfType(typeof(InteractIcon)));
        UnityHost.Run(6);
        InteractIcon shown = (InteractIcon)Object.FindObjectsOfType(typeof(InteractIcon))[0];
        Assert.Equal(new Vector3(200, 0, -950), shown.transform.position);
        Play.Tap(200, 0);
        UnityHost.Run(1);
        // Unity's bool conversion is false once the icon is destroyed, so tapping the chest
        // removes it within 1 s.
        Assert.False(shown);
        // Three missed taps bring one icon back, which is gone 9 s later; a finger resting on the
        // chest shows the icon again within 0.5 s.
        for (int i = 0; i < 3; i++)
            Play.Tap(-200, 200);
        Assert.Single(Object.FindObjectsOfType(typeof(InteractIcon)));
        UnityHost.Run(9);
        Assert.Empty(Object.FindObjectsOfType(typeof(InteractIcon)));
        UnityHost.SetMouse(Play.At(200, 0), true);   // the finger rests on the tip
        UnityHost.Run(0.5f);
        Assert.Single(Object.FindObjectsOfType(typeof(InteractIcon)));
    }

    /// <summary>
    /// Counts OnButtonPressed messages, so the test can see whether the Button3D on the same object
    /// fired.
    /// </summary>
    class Pressed : MonoBehaviour
    {
        public int m_count;
        void OnButtonPressed() { m_count++; }
    }

    [Fact]
    public void GuiItemsFollowTheGuiBackButtonAndEffectHelpers()
    {
        Play.World();
        A.Add<MeshRenderer>("fader").gameObject.AddComponent<FullscreenFader>();
        GameGUIItem item = Play.Box<MeshRenderer>("item", 0, 0, 0, 10).gameObject.AddComponent<GameGUIItem>();
        FadingGUIItem fading = Play.Box<MeshRenderer>("fading", 0, 100, 0, 10).gameObject.AddComponent<FadingGUIItem>();
        Pressed pressed = Play.Box<Pressed>("button", 0, -100, 0, 10);
        pressed.gameObject.AddComponent<Button3D>();
        Play.Box<MeshRenderer>("back", -400, -300, 0, 50).gameObject.AddComponent<BackButton>();
        ClickLauncher hall = Play.Box<ClickLauncher>("to hall", 0, 300, 0, 50);
        hall.gameObject.AddComponent<MetaState>().Reset();
        Mark back = Marked("back");
        hall.m_queues[0].actionQueue = back.GetComponent<ActionQueue>();
        // Set as the back hotspot, the hall launcher's collider is what the back button triggers
        // once no zoomup is open.
        BackButton.BackHotspot = hall.GetComponent<Collider>();
        Zoomup zoomup = A.Add<Zoomup>("zoomup");
        DecalScroller decal = A.Add<MeshRenderer>("decal").gameObject.AddComponent<DecalScroller>();
        decal.m_bgScrollRate = new Vector2(0.5f, 0);
        decal.m_decalScrollRate = new Vector2(0, 0.25f);
        Animation anim = A.Anim("prestarted", 2);
        anim.gameObject.AddComponent<AnimationPrestarter>().m_startTime = 1.5f;
        ParticleEmitter pe = A.Add<ParticleEmitter>("prestarted sparks");
        pe.gameObject.AddComponent<ParticlePrestarter>();
        A.Anim("once", 0.5f).gameObject.AddComponent<DestroyAfterAnimation>();

        UnityHost.Step();
        // After a single step the animation is already at 1.5 s or later, and the prestarted
        // emitter already has over 100 particles.
        Assert.True(anim["prestarted"].enabled && anim["prestarted"].time >= 1.5f);
        Assert.True(pe.particles.Length > 100);
        zoomup.Open();
        UnityHost.Run(1);
        // After 1 s, the rates give a main-texture offset of 0.5 in x and a decal offset of 0.25
        // in y, within 0.05.
        Assert.Equal(0.5f, decal.renderer.material.GetTextureOffset("_MainTex").x, 0.05f);
        Assert.Equal(0.25f, decal.renderer.material.GetTextureOffset("_Decal").y, 0.05f);
        Assert.Null(Play.Named("once"));
        Assert.Equal(1, fading.renderer.material.color.a);
        Play.Tap(0, -100);
        Assert.Equal(1, pressed.m_count);
        Play.Tap(-400, -300);                        // back: closes the zoomup first
        Assert.Null(Zoomup.Current);
        Assert.Equal(0, back.Runs);
        Play.Tap(-400, -300);
        Assert.Equal(1, back.Runs);

        // Hiding the GUI disables the item's renderer and moves it to layer 2; the fading item
        // reaches alpha 0 within 0.4 s, and taps on the button are ignored.
        GameGUIManager.Visible = false;
        UnityHost.Step();
        Assert.False(item.renderer.enabled);
        Assert.Equal(2, item.gameObject.layer);
        UnityHost.Run(0.4f);
        Assert.Equal(0, fading.renderer.material.color.a);
        Play.Tap(0, -100);
        Assert.Equal(1, pressed.m_count);
        // Making the GUI interactive again re-enables the renderer and puts the item back on layer
        // 0.
        GameGUIManager.Interactive = true;
        UnityHost.Step();
        Assert.True(item.renderer.enabled && item.gameObject.layer == 0);
    }
}
