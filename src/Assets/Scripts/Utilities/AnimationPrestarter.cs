/*
 * At Start, enables every animation state on this object, sets it to m_startTime and samples it,
 * so the pose shows at once.
 */
using UnityEngine;

[AddComponentMenu("Miscellaneous/Animation Utils/Animation Prestarter")]
public class AnimationPrestarter : MonoBehaviour
{
	public float m_startTime;
	
	void Start()
	{
		foreach (AnimationState state in animation)
		{
			state.enabled = true;
			state.time = m_startTime;
		}
		
		animation.Sample();
	}
}
