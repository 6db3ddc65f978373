using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary> A scene's frame as the tests build it: a camera with world = screen - centre, HybridInput, taps through it. </summary>
static class Play
{
    public static void World(int width = 1024, int height = 768)
    {
        UnityHost.Reset();
        GameGUIManager.Reset();
        UnityEngine.Screen.SetResolution(width, height, true);
        LocalizationSettings keys = ScriptableObject.CreateInstance<LocalizationSettings>();
        UnityHost.SetField(keys, "m_mode", LocalizationMode.Disabled);
        UnityHost.RegisterResource("Build Settings/LocalizationSettings", keys);
        HybridInput.RegisterInterloper(null);
        HybridInput.TouchscreenOffset = Vector2.zero;
        HybridInput.MirrorTouchscreenOffset = false;
        Camera cam = new GameObject("Camera").AddComponent<Camera>();
        cam.orthographicSize = height / 2;
        cam.transform.position = new Vector3(0, 0, -5000);
        new GameObject("Input").AddComponent<HybridInput>();
    }

    public static Vector2 Screen(float x, float y) { return new Vector2(x + UnityEngine.Screen.width / 2, y + UnityEngine.Screen.height / 2); }

    public static T Box<T>(string name, float x, float y, float z, float size) where T : Component
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        g.AddComponent<BoxCollider>().size = new Vector3(size, size, 1);
        return g.AddComponent<T>();
    }

    /// <summary> Mouse press at the first point, moved through the others, released at the last. </summary>
    public static void Drag(params Vector2[] world)
    {
        foreach (Vector2 p in world)
        {
            UnityHost.SetMouse(Screen(p.x, p.y), true);
            UnityHost.Step();
        }
        UnityHost.SetMouse(Screen(world[world.Length - 1].x, world[world.Length - 1].y), false);
        UnityHost.Step();
    }

    public static void Tap(float x, float y) { Drag(new Vector2(x, y)); }

    public static Touch T(int id, float x, float y, TouchPhase phase) { return new Touch(id, Screen(x, y), phase); }

    public static Transform Named(string name)
    {
        return (Transform)System.Array.Find(Object.FindObjectsOfType(typeof(Transform)), t => t.name == name);
    }

    public static bool Playing(AudioClip clip)
    {
        return System.Array.Exists(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip == clip);
    }
}

/// <summary> Records the input it is sent, hears as a listener, or takes as an interloper. </summary>
class Probe : MonoBehaviour, IInputListener, IInputInterloper
{
    public List<string> Got = new List<string>();
    void OnInputDown(Vector2 p) { Got.Add("down " + At(p)); }
    void OnInputDrag(Vector2 p) { Got.Add("drag " + At(p)); }
    void OnInputUp(Vector2 p) { Got.Add("up " + At(p)); }
    static string At(Vector2 p) { return System.Math.Round(p.x) + " " + System.Math.Round(p.y); }
    void IInputListener.InputDown(Vector2 p, GameObject hit) { Got.Add("heard down " + hit.name); }
    void IInputListener.InputDrag(Vector2 p, GameObject hit) { }
    void IInputListener.InputUp(Vector2 p, GameObject hit) { Got.Add("heard up " + hit.name); }
    bool IInputInterloper.InputDown(Vector2 p, GameObject hit) { Got.Add("took down"); return true; }
    bool IInputInterloper.InputDrag(Vector2 p, GameObject hit) { return true; }
    bool IInputInterloper.InputUp(Vector2 p, GameObject hit) { Got.Add("took up"); return true; }
}

public class InputTests
{
    [Fact]
    public void PressDragReleaseReachTheTopColliderThenInterloperAndMirroredOffset()
    {
        Play.World();
        Probe top = Play.Box<Probe>("top", 0, 0, 0, 100), under = Play.Box<Probe>("under", 0, 0, 10, 100);
        Probe left = Play.Box<Probe>("left", -200, 0, 0, 100), ear = new GameObject("ear").AddComponent<Probe>();
        HybridInput.AddListener(ear);
        Play.Drag(new Vector2(10, 20), new Vector2(30, 20));
        Assert.Equal(new[] { "down 10 20", "drag 10 20", "drag 30 20", "up 30 20" }, top.Got);
        Assert.Empty(under.Got);
        Assert.Equal(new[] { "heard down top", "heard up top" }, ear.Got);

        HybridInput.RegisterInterloper(under);
        Play.Tap(0, 0);
        Assert.Equal(4, top.Got.Count);
        Assert.Equal(new[] { "took down", "took up" }, under.Got);

        HybridInput.RegisterInterloper(null);
        HybridInput.TouchscreenOffset = new Vector2(200, 0);
        HybridInput.MirrorTouchscreenOffset = true;
        UnityHost.SetTouches(Play.T(0, 0, 0, TouchPhase.Began));
        UnityHost.Step();
        Assert.Equal("down -200 0", left.Got[0]);
    }

    [Fact]
    public void PinchZoomsAndPansWithinBoundsThenZoomsOut()
    {
        Play.World(480, 320);
        Transform picture = new GameObject("Picture").transform;
        PinchZoom zoom = Play.Box<PinchZoom>("Zoom", 0, 0, 0, 2000);
        zoom.m_target = picture;
        zoom.m_panBoundaryAdjustment = new RectOffset();
        UnityHost.SetTouches(Play.T(0, -20, 0, TouchPhase.Began));
        UnityHost.Step();
        UnityHost.SetTouches(Play.T(0, -20, 0, TouchPhase.Moved), Play.T(1, 20, 0, TouchPhase.Began));
        UnityHost.Step();
        UnityHost.SetTouches(Play.T(0, -60, 0, TouchPhase.Moved), Play.T(1, 60, 0, TouchPhase.Moved));
        UnityHost.Step();
        Assert.Equal(3f, picture.localScale.x, 2);
        UnityHost.SetTouches(Play.T(0, 100, 0, TouchPhase.Moved));
        UnityHost.Step();
        UnityHost.SetTouches(Play.T(0, 5000, 0, TouchPhase.Ended));
        UnityHost.Step();
        UnityHost.Run(1);
        Assert.Equal(2.4f, picture.localScale.x, 2);
        Assert.Equal(512 * 1.4f, picture.position.x, 1);

        zoom.ZoomOut();
        UnityHost.Run(1);
        Assert.Equal(1f, picture.localScale.x, 2);
        Assert.Equal(0f, picture.position.x, 1);
    }

    [Fact]
    public void TouchScrollersAndScrollbarFollowDrags()
    {
        Play.World();
        HOListTouchScroller list = Play.Box<HOListTouchScroller>("List", -300, 0, 0, 200);
        ScreenshotTouchScroller shots = Play.Box<ScreenshotTouchScroller>("Shots", 0, 0, 0, 200);
        foreach (Component c in new Component[] { list, shots })
        {
            UnityHost.SetField(c, "m_scrolled", new GameObject("content").transform);
            UnityHost.SetField(c, "m_minimum", -500f);
            UnityHost.SetField(c, "m_moveThreshold", 10f);
        }
        Scrollbar bar = Play.Box<Scrollbar>("Bar", 300, 0, 0, 200);
        bar.m_minSliderPosition = new GameObject("min").transform;
        bar.m_maxSliderPosition = new GameObject("max").transform;
        bar.m_minSliderPosition.position = new Vector3(200, 0, 0);
        bar.m_maxSliderPosition.position = new Vector3(400, 0, 0);
        bar.m_slider = new GameObject("slider").transform;

        Play.Drag(new Vector2(-300, 50), new Vector2(-300, -50));
        Play.Drag(new Vector2(50, 0), new Vector2(-70, 0));
        Play.Drag(new Vector2(200, 0), new Vector2(350, 0), new Vector2(350, 0));

        Assert.Equal(-100f, ((Transform)Get(list, "m_scrolled")).localPosition.y, 1);
        Assert.Equal(-120f, ((Transform)Get(shots, "m_scrolled")).localPosition.x, 1);
        Assert.Equal(0.75f, bar.Value, 2);
        Assert.Equal(350f, bar.m_slider.position.x, 1);
    }

    static object Get(object o, string field)
    {
        return o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
    }
}
