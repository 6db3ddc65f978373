using UnityEngine;

[AddComponentMenu("GUI/Scrollbar Arrow")]
/// <summary>
/// Scrollbar button for attachment
/// to Scrollbar. Provide a rate and let it rip.
/// </summary>
public class ScrollbarArrow : MonoBehaviour
{
	public Scrollbar m_scrollbar;
	public float m_rate = 0.6f;

	protected void OnInputDown()
	{
		// The rate is in fraction per second and is applied every drag frame. At 0.6, full travel
		// takes about 1.7 s. A negative rate moves toward min.
		m_scrollbar.Value += m_rate * Time.deltaTime;
	}

	protected void OnInputDrag()
	{
		OnInputDown();
	}
}
