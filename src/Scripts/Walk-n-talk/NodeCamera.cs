using UnityEngine;

[AddComponentMenu("Node/NodeCamera")]
public class NodeCamera : MonoBehaviour
{
    // Current camera is statically accessible.
    public static Camera Current { get; private set; }

    /// <summary>
    /// Current is whichever camera last awoke or was enabled; a later one replaces it.
    /// </summary>
    protected void Awake()
    {
        // Set static reference for event triggers and stuff.
        Current = camera;
        // D3D / Shader Model 3 driver stuff: apparently some graphics cards (including mine if I use the right settings) will set images '0.5 texels'
        // to the... up, and right? whatever. This (somewhat) fixes it, but don't think it'll follow the rules on every graphics card?
        if (SystemInfox.IsD3D) { transform.Translate(new Vector3(0.5f, -0.5f, 0)); }
		// Aspect ratio is changed elsewhere for letterboxing
		if (!SystemGUI.ScreenLetterboxed) {
			Current.aspect = SystemGUI.NormalAspect;
		}
    }
    protected void OnEnable()
    {
        Current = camera;
    }
    /// <summary>
    /// Clears only if still current, so disabling a replaced camera keeps the newer one.
    /// </summary>
    protected void OnDisable()
    {
        // Current camera is gone.
        if (Current == camera) { Current = null; }
    }
}
