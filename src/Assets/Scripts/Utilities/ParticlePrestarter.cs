/*
 * At Start, runs the particles forward in fixed steps so they begin already populated, unless the
 * current Appearance is hidden.
 */
using UnityEngine;

[AddComponentMenu("Particles/Particle Prestarter")]
public class ParticlePrestarter : MonoBehaviour
{
	public float m_timeStep = 0.2f;
	public int m_numSteps = -1;
	
	void Start()
	{
		Appearance app = Appearance.FindController( transform );
		if (app && app.CurrentAppearance() != null && !app.CurrentAppearance().Visible)
		    return;
	
		CustomMeshParticleEmitter cpe = GetComponent<CustomMeshParticleEmitter>();
		
		// With no step count set, it covers the longest lifetime: a maxEnergy of 3 at 0.2 s gives
		// 15 steps, which are stored back.
		if (m_numSteps <= 0)
			m_numSteps = (int)(particleEmitter.maxEnergy / m_timeStep);
			
		for (int i = 0; i < m_numSteps; i++)
		{
			if (cpe != null)
				cpe.Simulate( m_timeStep );
			else
				particleEmitter.Simulate( m_timeStep );
		}
	}
}
