/*
 * Allows particle emission only while MetaEnabled is true and no skippable lockout is active. It
 * rechecks when MetaEnabled is set and on each lockout callback. It registers as a lockout watcher
 * in Start and deregisters in OnDestroy.
 */
using UnityEngine;

[AddComponentMenu("Particles/Mark Non-lockout")]
public class NonlockoutParticles : MonoBehaviour, ILockoutWatcher
{
	protected bool m_metaEnabled = true;
	public bool MetaEnabled
	{
		get { return m_metaEnabled; }
		set
		{
			m_metaEnabled = value;
			UpdateVisibility();
		}
	}
	
	public void OnLockoutEnable()
    {
		UpdateVisibility();
	}  

    public void OnLockoutDisable()
    {
		UpdateVisibility();
	}  
    
    protected void UpdateVisibility()
    {
    	bool emit = MetaEnabled && !SkippableLockout.Active;
    	
    	CustomMeshParticleEmitter cmpe = GetComponent<CustomMeshParticleEmitter>();
    	if (cmpe)
    		cmpe.m_emit = emit;
    	
    	ParticleEmitter pe = GetComponent<ParticleEmitter>();
    	if (pe && !cmpe)	// a mesh emitter drives its base emitter
    		pe.emit = emit;
    }

    protected void Start()
    {
		SkippableLockout.RegisterWatcher( this );    	
    }
    protected void OnDestroy()
    {
		SkippableLockout.DeregisterWatcher( this );    	
    }
}
