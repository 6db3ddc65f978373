/*
 * Turns mouse button 0 and the first touch into down, drag and up events each frame, raycasts from
 * the camera to find the object under the pointer, and delivers each event. An event goes first to
 * a registered interloper, which can consume it. Otherwise it is sent as a message to the hit
 * object and then passed to every listener. Static state is shared through the single instance set
 * in Awake, which must run before listeners are added or ProcessInput is called.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("")]
public class HybridInput : MonoBehaviour
{
	/// <summary>
	/// These are bit flags, and one frame can combine them: a mouse press gives 3, because the
	/// button also reads as held on that frame.
	/// </summary>
	public const int InputDown = 1;
	public const int InputDrag = 2;
	public const int InputUp = 4;
	
	protected static IInputInterloper m_interloper;
	
	protected static HybridInput m_instance;
	protected static HashSet<IInputListener> m_listeners;
	protected int m_layerMask;
	
	public static void RegisterInterloper(IInputInterloper newInterloper)
	{
		m_interloper = newInterloper;
	}
	
	public static void AddListener(IInputListener newListener)
	{
		m_listeners.Add(newListener);
	}
	
	public static void RemoveListener(IInputListener listener)
	{
		m_listeners.Remove(listener);
	}
	
	public static Vector2 LastInputPosition { get; private set; }
	public static float LastInputTime { get; private set; }
	public static bool Dragging { get; private set; }
	public static GameObject LastHovered { get; private set; }
	/// <summary>
	/// The newest entry comes first, and entries older than 15 seconds are pruned in each Update.
	/// </summary>
	public static List<InputInfo> RecentInput { get; private set; }
	/// <summary>
	/// When set, the next up event is swallowed and the flag is cleared.
	/// </summary>
	public static bool DiscardNextInputUp { get; set; }
	public static bool MirrorTouchscreenOffset { get; set; }
	public static Vector2 TouchscreenOffset { get; set; }
	/// <summary>
	/// Left-handed mode mirrors the horizontal offset, so (10, 5) becomes (-10, 5).
	/// </summary>
	public static Vector2 AdjustedTouchscreenOffset
	{
		get
		{
			if(MirrorTouchscreenOffset)
			{
				return new Vector2(-TouchscreenOffset.x,TouchscreenOffset.y);
			}
			else
			{
				return TouchscreenOffset;
			}
		}
	}
	public Vector2 DragStartPosition { get; private set; }
	public float DragStartTime { get; private set; }
	
	/// <summary>
	/// Lets other code inject a synthetic event. It relies on m_instance, so Awake must already
	/// have run.
	/// </summary>
	public static void ProcessInput(int flags, Vector2 screenPosition)
	{
		m_instance._ProcessInput(flags, screenPosition);
	}
	
	protected void Awake()
	{
		TouchScreenKeyboard.hideInput = true;
		m_instance = this;
		RecentInput = new List<InputInfo>();
		m_listeners = new HashSet<IInputListener>();
	}
	
	protected void Update()
	{
		RecentInput.RemoveAll(
			delegate(InputInfo info) { return Time.time - info.time > 15f; }
		);
		
		bool mouseDown = Input.GetMouseButtonDown(0);
		bool mouseDrag = Input.GetMouseButton(0);
		bool mouseUp = Input.GetMouseButtonUp(0);
		
		bool touchDown = false;
		bool touchDrag = false;
		bool touchUp = false;
		bool anyTouch = false;
		bool multitouch = false;
		if (Input.touchCount>0)
		{
			touchDown = Input.GetTouch(0).phase == TouchPhase.Began;
			touchDrag = Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary;
			touchUp = Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled;
			anyTouch = true;
		}
		multitouch = Input.touchCount>1;
		
		// Touch 0 takes priority over the mouse position whenever a touch exists.
		Vector2 inputPosition = anyTouch ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
		int phaseFlags = 0;
		if (mouseDown || touchDown)
		{
			phaseFlags |= InputDown;
			DragStartPosition = inputPosition;
			DragStartTime = Time.time;
			Dragging = true;
		}
		if (mouseDrag || touchDrag)
		{
			phaseFlags |= InputDrag;
		}
		if (mouseUp || touchUp)
		{
			phaseFlags |= InputUp;
			Dragging = false;
		}
		// A second finger ends dragging, but the phase flags are still dispatched.
		if (multitouch)
		{
			Dragging = false;
		}
		
		_ProcessInput(phaseFlags, inputPosition);
	}
	
	protected void _ProcessInput(int phaseFlags, Vector2 inputPosition)
	{
		if (Zoomup.Current)
		{
			// While Zoomup.Current is set, the kZoomup layer is hit-tested as well.
			m_layerMask = Layer.Mask(Layer.kDefault, Layer.kZoomup);
		}
		else
		{
			m_layerMask = Layer.Mask(Layer.kDefault);
		}
		
		
		GameObject topObject;
		RaycastHit hitInfo;
		Ray ray = Camera.main.ScreenPointToRay(inputPosition);
		ray.origin += (Vector3)AdjustedTouchscreenOffset;
		if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, m_layerMask ))
		{
			topObject = hitInfo.collider.gameObject;
		}
		else
		{
			topObject = null;
		}
		// Hover is updated on every call, even with no flags, while time and position change only
		// on an actual event.
		LastHovered = topObject;
		if (phaseFlags!=0) {
			LastInputTime = Time.time;
		}
		
		Vector3 worldInputPosition = Camera.main.ScreenToWorldPoint(new Vector3(inputPosition.x, inputPosition.y, Camera.main.nearClipPlane));
		Vector2 _worldInputPosition = new Vector2(worldInputPosition.x, worldInputPosition.y);
		// The same offset shifts both the raycast origin and the reported world position.
		_worldInputPosition += AdjustedTouchscreenOffset;
		if (phaseFlags!=0) {
			LastInputPosition = _worldInputPosition;
		}
		
		// When flags are combined, down, drag and up are dispatched in that order.
		if ((phaseFlags&InputDown)!=0)
		{
			// Records whether the press hit any collider.
			RecentInput.Insert(0, new InputInfo(Time.time, topObject!=null));
			MessageTopObject(topObject, _worldInputPosition, "OnInputDown");
		}
		if ((phaseFlags&InputDrag)!=0)
		{
			MessageTopObject(topObject, _worldInputPosition, "OnInputDrag");
		}
		if ((phaseFlags&InputUp)!=0)
		{
			if (DiscardNextInputUp) {
				DiscardNextInputUp = false;
			}
			else {
				MessageTopObject(topObject, _worldInputPosition, "OnInputUp");
			}
		}
	}
	
	protected void MessageTopObject(GameObject topObject, Vector2 worldInputPosition, string message)
	{
		// A true return from the interloper consumes the event, so neither the object nor the
		// listeners see it.
		if (!TryInterloper(message, worldInputPosition, topObject))
		{
			if (topObject!=null)
			{
				topObject.SendMessage(message, worldInputPosition, SendMessageOptions.DontRequireReceiver);
			}
			NotifyListeners(message, worldInputPosition, topObject);
		}
	}
	
	protected bool TryInterloper(string functionName, Vector2 inputPosition, GameObject hitObject)
	{
		if (m_interloper==null) { return false; }
		switch (functionName)
		{
			case "OnInputDown": return m_interloper.InputDown(inputPosition, hitObject);
			case "OnInputUp": return m_interloper.InputUp(inputPosition, hitObject);
			case "OnInputDrag": return m_interloper.InputDrag(inputPosition, hitObject);
		}
		return false;
	}
	
	protected void NotifyListeners(string functionName, Vector2 inputPosition, GameObject hitObject)
	{
		// Listeners are called in HashSet order, which is unspecified.
		foreach (IInputListener listener in m_listeners)
		{
			switch (functionName)
			{
				case "OnInputDown": listener.InputDown(inputPosition, hitObject); break;
				case "OnInputUp": listener.InputUp(inputPosition, hitObject); break;
				case "OnInputDrag": listener.InputDrag(inputPosition, hitObject); break;
			}
		}
	}
}

/// <summary>
/// Record of one press: when it happened and whether it hit something.
/// </summary>
public struct InputInfo {
	public float time;
	public bool hit;
	
	public InputInfo(float time, bool hit) {
		this.time = time;
		this.hit = hit;
	}
}
