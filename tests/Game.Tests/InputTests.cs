/*
 * Play builds a simulated frame and feeds it a player's taps, drags and touches. World resets the
 * host and GUI and sets the resolution. It disables localization, clears HybridInput's interloper
 * and touch offset, and adds a camera and a lockout. The orthographic size of half the screen
 * height puts one world unit on one pixel, with world (0, 0) at the screen centre. Probe records
 * the input events that reach it, and Mark counts action runs. The tests cover hit routing to the
 * nearest collider, listeners and interloper, a mirrored touch offset, pinch zoom and touch
 * scrolling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary> A scene's frame (camera: world = screen - centre; HybridInput; lockout; texts shown as keys) and a player's input. </summary>
static class Play
{
    public static void World(int w = 1024, int h = 768)
    {
        UnityHost.Reset();
        GameGUIManager.Reset();
        Screen.SetResolution(w, h, true);
        var keys = ScriptableObject.CreateInstance<LocalizationSettings>();
        UnityHost.SetField(keys, "m_mode", LocalizationMode.Disabled);
        UnityHost.RegisterResource("Build Settings/LocalizationSettings", keys);
        HybridInput.RegisterInterloper(null);
        HybridInput.TouchscreenOffset = Vector2.zero;
        HybridInput.MirrorTouchscreenOffset = false;
        var cam = new GameObject("Camera").AddComponent<Camera>();
        // Half the height as orthographic size makes one world unit one pixel. With the camera at
        // the origin, world = screen - centre.
        cam.orthographicSize = h / 2;
        cam.transform.position = new Vector3(0, 0, -5000);
        new GameObject("Input").AddComponent<HybridInput>();
        new GameObject("Lockout").AddComponent<SkippableLockout>();
    }

    /// <summary> Leaves the scene (all but the frame and the state) and reloads the profile. </summary>
    public static void Leave()
    {
        // Destroys every root transform whose name does not occur in the keep-list string. Names
        // are matched as substrings of that string, not as whole words.
        foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
            if (t.parent == null && "State Camera Input Lockout".IndexOf(t.name) < 0) Object.Destroy(t.gameObject);
        // The step runs before the profile reload, so the destroyed objects are gone first.
        UnityHost.Step();
        ProfileManager.CurrentProfile = ProfileManager.CurrentProfile;
    }

    /// <summary>
    /// Converts world to screen by adding half the screen. At 1024×768, (10, 20) becomes (522,
    /// 404).
    /// </summary>
    public static Vector2 At(float x, float y) => new Vector2(x + Screen.width / 2, y + Screen.height / 2);
    public static Touch T(int id, float x, float y, TouchPhase phase) => new Touch(id, At(x, y), phase);
    public static T Box<T>(string name, float x, float y, float z, float size) where T : Component
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        g.AddComponent<BoxCollider>().size = new Vector3(size, size, 1);
        return g.AddComponent<T>();
    }

    /// <summary> Mouse press at the first point, moved through the others, released at the last. </summary>
    public static void Drag(params Vector2[] world)
    {
        // Runs one step more than there are points. Each point gets a step with the button held,
        // and the last step releases at the final point. A tap is therefore two steps: press, then
        // release.
        for (int i = 0; i <= world.Length; i++)
        {
            Vector2 p = world[System.Math.Min(i, world.Length - 1)];
            UnityHost.SetMouse(At(p.x, p.y), i < world.Length);
            UnityHost.Step();
        }
    }

    public static void Tap(float x, float y) => Drag(new Vector2(x, y));

    /// <summary>
    /// Returns the first Transform with that name, or null if none matches.
    /// </summary>
    public static Transform Named(string name) => (Transform)System.Array.Find(Object.FindObjectsOfType(typeof(Transform)), t => t.name == name);
    /// <summary>
    /// True when some AudioSource has this clip assigned.
    /// </summary>
    public static bool Playing(AudioClip clip) => System.Array.Exists(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip == clip);
}

/// <summary> Records the input it is sent, hears as a listener, or takes as an interloper. </summary>
class Probe : MonoBehaviour, IInputListener, IInputInterloper
{
    public List<string> Got = new List<string>();
    void OnInputDown(Vector2 p) => Got.Add("down " + At(p));
    void OnInputDrag(Vector2 p) => Got.Add("drag " + At(p));
    void OnInputUp(Vector2 p) => Got.Add("up " + At(p));
    /// <summary>
    /// Rounds to whole units so the recorded strings are exact.
    /// </summary>
    static string At(Vector2 p) => System.Math.Round(p.x) + " " + System.Math.Round(p.y);
    void IInputListener.InputDown(Vector2 p, GameObject hit) => Got.Add("heard " + hit.name);
    void IInputListener.InputDrag(Vector2 p, GameObject hit) { }
    void IInputListener.InputUp(Vector2 p, GameObject hit) => Got.Add("heard " + hit.name);
    /// <summary>
    /// As interloper it reports "took" for down and up and returns true. Drags are taken silently.
    /// </summary>
    bool IInputInterloper.InputDown(Vector2 p, GameObject hit) => Took();
    bool IInputInterloper.InputDrag(Vector2 p, GameObject hit) => true;
    bool IInputInterloper.InputUp(Vector2 p, GameObject hit) => Took();
    bool Took() { Got.Add("took"); return true; }
}

/// <summary> Counts its runs: what an action queue did. </summary>
class Mark : Action
{
    public int Runs;
    /// <summary>
    /// Counts the run and finishes at once.
    /// </summary>
    protected override IEnumerator _StartAction() { Runs++; yield break; }
}

public class InputTests
{
    [Fact]
    public void PressDragReleaseReachTheTopColliderThenInterloperAndMirroredOffset()
    {
        Play.World();
        // Top and under overlap, but top is at z 0, nearer the camera at z -5000, so top gets the
        // input.
        Probe top = Play.Box<Probe>("top", 0, 0, 0, 100), under = Play.Box<Probe>("under", 0, 0, 10, 100);
        Probe left = Play.Box<Probe>("left", -200, 0, 0, 100), ear = new GameObject("").AddComponent<Probe>();
        HybridInput.AddListener(ear);
        Play.Drag(new Vector2(10, 20), new Vector2(30, 20));
        // The first step yields both down and drag at the start point. The next steps give the
        // drag to (30, 20) and the release there.
        Assert.Equal(new[] { "down 10 20", "drag 10 20", "drag 30 20", "up 30 20" }, top.Got);
        // The listener hears down and up with the hit object. Its drag handler records nothing.
        Assert.Equal(new[] { "heard top", "heard top" }, ear.Got);
        HybridInput.RegisterInterloper(under);
        Play.Tap(0, 0);
        Assert.Equal(new[] { "took", "took" }, under.Got);
        // With the interloper registered, top receives nothing new beyond its four earlier events.
        Assert.Equal(4, top.Got.Count);
        HybridInput.RegisterInterloper(null);
        HybridInput.TouchscreenOffset = new Vector2(200, 0);
        HybridInput.MirrorTouchscreenOffset = true;
        UnityHost.SetTouches(Play.T(0, 0, 0, TouchPhase.Began));
        UnityHost.Step();
        // With mirroring on, the 200 offset moves a centre touch to x -200, onto the left box.
        Assert.Equal("down -200 0", left.Got[0]);
    }

    [Fact]
    public void PinchZoomsAndPansWithinBoundsThenZoomsOut()
    {
        // At 480×320, the expected scales and positions below rest on this resolution.
        Play.World(480, 320);
        PinchZoom zoom = Play.Box<PinchZoom>("Zoom", 0, 0, 0, 2000);
        Transform picture = zoom.m_target = new GameObject("").transform;
        zoom.m_panBoundaryAdjustment = new RectOffset();
        // Finger 0 goes down at -20, finger 1 begins at 20, 40 apart. Both move to -60 and 60, 120
        // apart, and then finger 0 alone moves, which pans.
        foreach (var t in new[] { new[] { Play.T(0, -20, 0, TouchPhase.Began) }, new[] { Play.T(0, -20, 0, TouchPhase.Moved), Play.T(1, 20, 0, TouchPhase.Began) },
            new[] { Play.T(0, -60, 0, TouchPhase.Moved), Play.T(1, 60, 0, TouchPhase.Moved) }, new[] { Play.T(0, 100, 0, TouchPhase.Moved) } })
        {
            UnityHost.SetTouches(t);
            UnityHost.Step();
        }
        // The spread from 40 to 120 gives a scale of 120 / 40 = 3.
        Assert.Equal(3f, picture.localScale.x, 2);
        UnityHost.SetTouches(Play.T(0, 5000, 0, TouchPhase.Ended));
        UnityHost.Run(1);
        // After release the test expects the scale to settle at 2.4 and x at 512 × 1.4 = 716.8
        // within a second.
        Assert.Equal(2.4f, picture.localScale.x, 2);
        Assert.Equal(512 * 1.4f, picture.position.x, 1);
        zoom.ZoomOut();
        UnityHost.Run(1);
        // ZoomOut returns to scale 1 and x 0.
        Assert.Equal(1f, picture.localScale.x, 2);
        Assert.Equal(0f, picture.position.x, 1);
    }

    [Fact]
    public void TouchScrollersAndScrollbarFollowDrags()
    {
        Play.World();
        Transform list = new GameObject("").transform, shots = new GameObject("").transform;
        foreach (Component c in new Component[] { Play.Box<HOListTouchScroller>("", -300, 0, 0, 200), Play.Box<ScreenshotTouchScroller>("", 0, 0, 0, 200) })
        {
            UnityHost.SetField(c, "m_scrolled", c is HOListTouchScroller ? list : shots);
            // Both scrollers get a minimum of -500, well below the drags used here.
            UnityHost.SetField(c, "m_minimum", -500f);
        }
        Scrollbar bar = Play.Box<Scrollbar>("", 300, 0, 0, 200);
        bar.m_minSliderPosition = Play.Box<Probe>("", 200, 0, 20, 0).transform;
        bar.m_maxSliderPosition = Play.Box<Probe>("", 400, 0, 20, 0).transform;
        bar.m_slider = new GameObject("").transform;
        // A drag of -100 on y over the list scroller moves the list to y -100.
        Play.Drag(new Vector2(-300, 50), new Vector2(-300, -50));
        // A drag of -120 on x over the screenshot scroller moves the shots to x -120.
        Play.Drag(new Vector2(50, 0), new Vector2(-70, 0));
        // The slider runs from x 200 to 400. A drag ending at 350 gives (350 - 200) / 200 = 0.75
        // and puts the slider at x 350.
        Play.Drag(new Vector2(200, 0), new Vector2(350, 0), new Vector2(350, 0));
        Assert.Equal(-100f, list.localPosition.y, 1);
        Assert.Equal(-120f, shots.localPosition.x, 1);
        Assert.Equal(0.75f, bar.Value, 2);
        Assert.Equal(350f, bar.m_slider.position.x, 1);
    }
}
