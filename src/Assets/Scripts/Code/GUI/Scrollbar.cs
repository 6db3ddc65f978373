using UnityEngine;

[AddComponentMenu("GUI/Scrollbar")]
/// <summary>
/// Simple scrollbar.
/// Let a slider move from a min to a max attribute (should be in line),
/// and provide a fractional value between 0 and 1.
/// </summary>
public class Scrollbar : MonoBehaviour
{
	public Transform m_minSliderPosition;
	public Transform m_maxSliderPosition;

	public Transform m_slider;

	protected bool	m_dragging = false;
	protected float	m_value;

    public float Value
    {
        get
        {
            return m_value;
        }
        set
        {
            // The value is clamped to 0..1, and the slider is placed along the straight line from
            // min to max.
            m_value = Mathf.Clamp01(value);
            m_slider.position = Vector3.Lerp(m_minSliderPosition.position, m_maxSliderPosition.position, m_value);
        }
    }

	protected void OnInputDown(Vector2 position)
	{
		m_dragging = true;
        
		// Only x and y are used. z is dropped by the Vector2 conversion.
		Vector2 axis = (m_maxSliderPosition.position - m_minSliderPosition.position);
        
		Vector2 delta = position - (Vector2)m_minSliderPosition.position;
		
        // Projects the touch onto the axis. With an axis 10 units along x, a touch 4 units right
        // of min gives 0.4, and points past the ends clamp.
        Value = Vector2.Dot(axis.normalized, delta) / axis.magnitude;
	}

	protected void Update()
	{
		// Check for missed events
		if (m_dragging && !HybridInput.Dragging)
		{
			m_dragging = false;
		}

		if (m_dragging)
		{
			Vector2 pos = HybridInput.LastInputPosition;
			
			Vector2 axis = (m_maxSliderPosition.position - m_minSliderPosition.position);
			Vector2 delta = pos - (Vector2)m_minSliderPosition.position;
			
            // Same projection as in OnInputDown. A zero delta normalizes to zero and yields 0.
            Value = Vector2.Dot(axis.normalized, delta.normalized) * delta.magnitude / axis.magnitude;
		}
	}
}
