/*
 * Pans and scales a target transform from touch: one finger drags and two fingers pinch, with an
 * optional debug path that uses the mouse wheel, the Z and X keys and mouse drag. A gesture starts
 * only after an OnInputDown message arrives and lasts while touches remain. During a gesture,
 * scale and position may overshoot their bounds; afterwards both ease back each frame. A tap that
 * never pans past m_threshold is replayed to HybridInput on release, so the object beneath
 * receives it.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour {
	public Vector3 m_minScale = new Vector3(1f, 1f, 1f);
	/// <summary>
	/// These are the resting scale bounds. During a gesture they widen to m_minScale /
	/// m_zoomOutOverdrive and m_maxScale * m_zoomInOverdrive, for example 2.4 * 1.6 = 3.84, and
	/// then ease back to 2.4.
	/// </summary>
	public Vector3 m_maxScale = new Vector3(2.4f, 2.4f, 1f);
	public Transform m_target;
	public float m_panOverdrive;
	public float m_threshold = 24f;
	public float m_zoomInOverdrive = 1.6f;
	public float m_zoomOutOverdrive = 1f;
	public RectOffset m_panBoundaryAdjustment;
	protected Vector3 m_desiredScale;
	protected Vector3 m_desiredPosition;
	protected Vector3 m_startPosition;
	protected bool m_isAnchored;
	protected bool m_isDoubleAnchored;
	protected Vector2 m_anchor1;
	protected Vector2 m_anchor2;
	protected Vector3 m_anchorPosition;
	protected Vector3 m_anchorScale;
	protected bool m_redoInput;
	protected bool m_enabled;
	protected Vector2 m_redoInputPosition;
	protected bool m_allowDebugInput;
	
	public void ZoomOut()
	{
		m_desiredScale = Vector3.one;
		m_desiredPosition = m_startPosition;
	}
	
	public void OnInputDown(Vector2 inputPosition)
	{
		m_enabled = true;
		m_redoInput = true;
		m_redoInputPosition = inputPosition;
	}
	
	public void OnInputUp(Vector2 inputPosition)
	{
		if (m_redoInput)
		{
			// Moving this object to the ignore layer keeps it out of HybridInput's raycast mask,
			// so the replayed press reaches whatever lies underneath.
			gameObject.layer = Layer.kIgnore;
				// The stored position is a world point, which is why it is converted back to
				// screen space.
				HybridInput.ProcessInput(HybridInput.InputDown,Camera.main.WorldToScreenPoint(m_redoInputPosition));
			gameObject.layer = Layer.kDefault;
		}
	}
	
	protected void Start()
	{
		m_desiredScale = Vector3.one;
		m_startPosition = m_target.localPosition;
		// On large screens raycasts never hit this object, so touch zooming never starts.
		if(DisplayMetrics.LargeScreen) {
			gameObject.layer=Layer.kIgnore;
		}
	}
	
	protected void Update()
	{
		if (m_enabled)
		{
			Touch[] touches = Input.touches;
			if (touches.Length>=2)
			{
				m_isAnchored = false;
				m_redoInput = false;
				// Anchors are captured on the first two-finger frame, and later frames measure
				// against them. Example: fingers 2 units apart at the anchor and 3 apart now give
				// a pinch of 1.5, which scales 1.2 to 1.8.
				if (!m_isDoubleAnchored)
				{
					m_isDoubleAnchored = true;
					m_anchor1 = Camera.main.ScreenToWorldPoint(touches[0].position);
					m_anchor2 = Camera.main.ScreenToWorldPoint(touches[1].position);
					m_anchorPosition = m_target.position;
					m_anchorScale = m_target.localScale;
				}
				Vector2 touch1Position = Camera.main.ScreenToWorldPoint(touches[0].position);
				Vector2 touch2Position = Camera.main.ScreenToWorldPoint(touches[1].position);
				float anchorDistance = Vector2.Distance(m_anchor1, m_anchor2);
				float touchDistance = Vector2.Distance(touch1Position, touch2Position);
				float pinch = touchDistance/anchorDistance;
				m_desiredScale = m_anchorScale*pinch;
				m_desiredScale.x = Mathf.Clamp(m_desiredScale.x, m_minScale.x/m_zoomOutOverdrive, m_maxScale.x*m_zoomInOverdrive);
				m_desiredScale.y = Mathf.Clamp(m_desiredScale.y, m_minScale.y/m_zoomOutOverdrive, m_maxScale.y*m_zoomInOverdrive);
				m_desiredScale.z = 1f;
				m_target.localScale = m_desiredScale;
				Vector2 touchCenter = (touch1Position+touch2Position)/2;
				Vector2 anchorCenter = (m_anchor1+m_anchor2)/2;
				// Keeps the content under the fingers' midpoint: the offset from the anchor
				// midpoint is scaled by the scale ratio and placed at the current midpoint.
				m_desiredPosition = (Vector3)touchCenter+(m_anchorPosition-(Vector3)anchorCenter)*m_target.localScale.x/m_anchorScale.x;
			}
			else if (touches.Length==1)
			{
				m_isDoubleAnchored = false;
				// Leaving two-finger mode cleared m_isAnchored, so the pan re-anchors on the
				// remaining finger.
				if (!m_isAnchored)
				{
					m_isAnchored = true;
					m_anchor1 = Camera.main.ScreenToWorldPoint(touches[0].position);
					m_anchorPosition = m_target.position;
				}
				Vector2 touch = Camera.main.ScreenToWorldPoint(touches[0].position);
				Vector2 pan = touch-m_anchor1;
				if (pan.magnitude>m_threshold)
				{
					m_redoInput = false;
				}
				m_desiredPosition = m_anchorPosition+(Vector3)pan;
			}
			else
			{
				// All fingers are lifted, so the gesture ends and the easing below takes over.
				m_isAnchored = false;
				m_isDoubleAnchored = false;
				m_enabled = false;
			}
		}
		
		if (m_allowDebugInput)
		{
			bool mouseDown = Input.GetMouseButton(0);
			
			float zoom = Input.GetAxis("Mouse ScrollWheel")+(Input.GetKey(KeyCode.Z)?Time.deltaTime:0f)+(Input.GetKey(KeyCode.X)?-Time.deltaTime:0f);
			if (zoom!=0f)
			{
				float pinch = zoom;
				m_desiredScale = m_desiredScale+Vector3.one*pinch;
				m_desiredScale.x = Mathf.Clamp(m_desiredScale.x, m_minScale.x/m_zoomOutOverdrive, m_maxScale.x*m_zoomInOverdrive);
				m_desiredScale.y = Mathf.Clamp(m_desiredScale.y, m_minScale.y/m_zoomOutOverdrive, m_maxScale.y*m_zoomInOverdrive);
				m_desiredScale.z = 1f;
				Vector3 oldScale = m_target.localScale;
				m_target.localScale = m_desiredScale;
				Vector3 touchCenter = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				touchCenter.z = 0f;
				// Zooms about the mouse point. With the point at 0, a position of 2 and a scale
				// going from 1 to 1.5, the position becomes 3.
				m_desiredPosition = touchCenter-(touchCenter-m_desiredPosition)*m_desiredScale.x/oldScale.x;
			}
			else if (mouseDown)
			{
				if (!m_isAnchored)
				{
					m_isAnchored = true;
					m_anchor1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					m_anchorPosition = m_target.position;
				}
				Vector2 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector2 pan = touch-m_anchor1;
				if (pan.magnitude>m_threshold)
				{
					m_redoInput = false;
				}
				m_desiredPosition = m_anchorPosition+(Vector3)pan;
			}
			else
			{
				m_isAnchored = false;
			}
		}
		
		if (!m_enabled)
		{
			// Easing: the scale moves 60% of the remaining gap each frame, so 3.0 heading toward
			// 2.4 becomes 2.64. The goal and current positions are both multiplied by the same
			// ratio.
			m_desiredScale.x = Mathf.Clamp(m_desiredScale.x, m_minScale.x, m_maxScale.x);
			m_desiredScale.y = Mathf.Clamp(m_desiredScale.y, m_minScale.y, m_maxScale.y);
			Vector3 interScale = m_desiredScale*0.6f+m_target.localScale*0.4f;
			interScale.z = 1f;
			m_desiredPosition.x = m_desiredPosition.x*interScale.x/m_target.localScale.x;
			m_desiredPosition.y = m_desiredPosition.y*interScale.y/m_target.localScale.y;
			Vector3 pos = m_target.localPosition;
			pos.x = pos.x*interScale.x/m_target.localScale.x;
			pos.y = pos.y*interScale.y/m_target.localScale.y;
			m_target.localScale = interScale;
			m_target.localPosition = pos;
		}
		float width = SystemGUI.NormalWorld.width+m_panBoundaryAdjustment.horizontal;
		float height = SystemGUI.NormalWorld.height+m_panBoundaryAdjustment.vertical;
		// Allowed travel grows with zoom beyond m_minScale and is zero at that scale, while right
		// minus left skews it. Example: width 10, no adjustment, scale 2 and minimum 1 give 10 / 2
		// * 1 = 5.
		float maxHorizMove = (width+m_panBoundaryAdjustment.right-m_panBoundaryAdjustment.left)/2*Mathf.Max(0,m_target.localScale.x-m_minScale.x);
		float minHorizMove = (width+m_panBoundaryAdjustment.left-m_panBoundaryAdjustment.right)/2*Mathf.Max(0,m_target.localScale.x-m_minScale.x);
		float maxVertMove = (height+m_panBoundaryAdjustment.bottom-m_panBoundaryAdjustment.top)/2*Mathf.Max(0,m_target.localScale.y-m_minScale.y);
		float minVertMove = (height+m_panBoundaryAdjustment.top-m_panBoundaryAdjustment.bottom)/2*Mathf.Max(0,m_target.localScale.y-m_minScale.y);
		if (m_enabled)
		{
			// During a gesture the position may overshoot by m_panOverdrive and is applied
			// directly.
			m_desiredPosition.x = Mathf.Clamp(m_desiredPosition.x, -(maxHorizMove+m_panOverdrive)+m_startPosition.x, minHorizMove+m_panOverdrive+m_startPosition.x);
			m_desiredPosition.y = Mathf.Clamp(m_desiredPosition.y, -(minVertMove+m_panOverdrive)+m_startPosition.y, maxVertMove+m_panOverdrive+m_startPosition.y);
			m_desiredPosition.z = m_target.position.z;
			m_target.position = m_desiredPosition;
		}
		else
		{
			m_desiredPosition.x = Mathf.Clamp(m_desiredPosition.x, -maxHorizMove+m_startPosition.x, minHorizMove+m_startPosition.x);
			m_desiredPosition.y = Mathf.Clamp(m_desiredPosition.y, -minVertMove+m_startPosition.y, maxVertMove+m_startPosition.y);
			m_desiredPosition.z = m_target.position.z;
			// After release the target closes 60% of the gap to the clamped goal each frame and is
			// clamped again to the strict bounds.
			Vector3 interPosition = m_desiredPosition*0.6f+m_target.position*0.4f;
			interPosition.x = Mathf.Clamp(interPosition.x, -maxHorizMove+m_startPosition.x, minHorizMove+m_startPosition.x);
			interPosition.y = Mathf.Clamp(interPosition.y, -minVertMove+m_startPosition.y, maxVertMove+m_startPosition.y);
			m_target.position = interPosition;
		}
	}
}
