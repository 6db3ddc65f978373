/*
 * Drives the visibility of a GameObject subtree from the index of the current MetaState state,
 * gated by an optional OptionControlled. On Awake it collects itself and its descendants, stopping
 * at any nested Appearance, and records each Sprite's starting UV. Each meta-state or option
 * change runs UpdateVisibility, which reads the m_vis entry for the current state, combines its
 * Visible flag with the option's Enabled flag, and applies the result to sprite animations,
 * sprites, renderers and particle emitters. SyncToMetaState keeps m_vis at one entry per MetaState
 * state, in state order.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Game Building/Appearance")]
public class Appearance : MonoBehaviour, IMetaStateControlled, IOptionControlled
{
    // State machine info
    public AppearanceInfo[] m_vis = new AppearanceInfo[0];

    /// <summary>
    /// Shared by every Appearance; SetStateVarsAction sets it around its state changes and puts it
    /// back to 0 after its wait, so fades started in between use that duration.
    /// </summary>
    public static float CrossfadeTime { get; set; } // annoying, but need nicer way to crossfade

    protected MetaState m_controller;
    protected OptionControlled m_optionController;
    /// <summary>
    /// Marks that the parent search has run, so a missing OptionControlled is not searched for
    /// again on every access.
    /// </summary>
    protected bool m_optionControllerCached;

    protected List<GameObject> m_controlled = new List<GameObject>();
    /// <summary>
    /// Baseline UV for each controlled sprite, restored whenever the current state gives no
    /// replacement sprite.
    /// </summary>
    protected Dictionary<Sprite, SpriteUV> m_defaultSpriteUVs = new Dictionary<Sprite, SpriteUV>();

    /// <summary>
    /// Checks t itself first, then each parent in turn; returns null if no Appearance is found up
    /// to the root.
    /// </summary>
    public static Appearance FindController(Transform t)
    {
        while (t != null)
        {
            Appearance a = t.GetComponent<Appearance>();
            if (a) return a;
            t = t.parent;
        }
        return null;
    }

    public MetaState Controller
    {
        get
        {
            // In edit mode the lookup repeats on every access so hierarchy edits are picked up; at
            // runtime it reruns only when the cached reference is missing or destroyed.
            if ((Application.isEditor && !Application.isPlaying) || !m_controller)
            {
                m_controller = MetaState.FindController(transform);
            }
            return m_controller;
        }
        set
        {
            m_controller = value;
        }
    }

    public OptionControlled OptionController
    {
        get
        {
            // The setter also marks the value as cached, so an explicitly assigned null is kept
            // rather than searched for again.
            if (!m_optionController && !m_optionControllerCached)
            {
                m_optionController = OptionControlled.FindController(transform);
                m_optionControllerCached = true;
            }
            return m_optionController;
        }
        set
        {
            m_optionController = value;
            m_optionControllerCached = true;
        }
    }

    public void OnOptionChange()
    {
        UpdateVisibility();
    }

    public void OnMetaStateChange()
    {
        UpdateVisibility();
    }

    public void SyncToMetaState()
    {
        if (Controller != null)
        {
            // Rebuilds m_vis with States.Length entries, reusing an entry whose StateID matches a
            // state's id, creating a default entry for a new state, and dropping entries for
            // removed states.
            Controller.StandardSync<AppearanceInfo>(this, ref m_vis);
        }
    }

    public AppearanceInfo CurrentAppearance()
    {
        // State is an index, not an id. Example: three states but only two m_vis entries, state 2
        // gives null.
        if (Controller == null || Controller.State >= m_vis.Length)
        {
            return null;
        }
        return m_vis[Controller.State];
    }

    protected void Awake()
    {
        FindControlledObjects();
    }

    protected void Reset()
    {
        // After clearing, the sync creates one default entry per state.
        m_vis = new AppearanceInfo[0];
        SyncToMetaState();
    }

    protected void FindControlledObjects()
    {
        m_controlled.Clear();
        FindControlledObjects(transform);
    }

    protected void FindControlledObjects(Transform t)
    {
        Appearance a = t.GetComponent<Appearance>();
        // A nested Appearance owns its own subtree, so the search stops there; the a != this test
        // lets the root, which holds this component, be included.
        if (a && a != this)
        {
            return;
        }
        m_controlled.Add(t.gameObject);
        Sprite s = t.GetComponent<Sprite>();
        if (s)
        {
            // The UV is captured when Awake runs; later state changes do not alter this baseline.
            m_defaultSpriteUVs[s] = s.GetSpriteUV();
        }

        foreach (Transform child in t)
        {
            FindControlledObjects(child);
        }
    }

    protected void UpdateVisibility()
    {
        if (Controller == null)
        {
            Debug.LogWarning(name + " cannot handle callback without MetaState component");
            return;
        }

	    // This guard makes sure CurrentAppearance below returns a non-null entry.
	    if (Controller.State >= m_vis.Length)
	    {
            Debug.LogWarning(name + " lacks info for state " + Controller.State + ", is it synced?");
	        return;
	    }

        AppearanceInfo ai = CurrentAppearance();
        // Example: the state's entry is visible but the option is disabled, so visEnabled is false
        // and everything is hidden.
        bool visEnabled = ai.Visible && (OptionController == null || OptionController.Enabled);

        foreach (GameObject g in m_controlled)
        {
            // Sprite animation (it's important that it be processed before sprite,
            // since it requires visibility)
            SpriteAnimation sa = g.GetComponent<SpriteAnimation>();
            // An animation is restarted only if it is set to play on awake; otherwise a visible
            // animation is left as it is.
            if (sa != null)
            {
                if (!visEnabled)
                {
                    sa.Stop();
                }
                else if (g == gameObject && ai.newSprite != null)
                {
                    // no animating if a new sprite is present
                    sa.Stop();
                }
                else if (sa.m_playOnAwake)
                {
                    sa.Play();
                }
            }

            // Sprite
            Sprite s = g.GetComponent<Sprite>();
            if (s != null)
            {
                if (!visEnabled)
                {
                    // Hidden sprites fade to a null UV; their renderers are not disabled, because
                    // the renderer branch below only runs for objects without a Sprite.
                    s.FadeToSpriteUV(null, CrossfadeTime);
                }
                else if (g == gameObject && ai.newSprite != null)
                {
                    // The state's replacement sprite applies only to this component's own
                    // GameObject; descendants get their baseline UVs.
                    s.FadeToSpriteUV(ai.newSprite, CrossfadeTime);
                }
                else
                {
                    s.FadeToSpriteUV(m_defaultSpriteUVs[s], CrossfadeTime);
                }
            }
            else
            {
                // MeshRenderer
                MeshRenderer mr = g.GetComponent<MeshRenderer>();
                if (mr)
                {
                    mr.enabled = visEnabled;
                }
                // SkinnedMeshRenderer
                SkinnedMeshRenderer smr = g.GetComponent<SkinnedMeshRenderer>();
                if (smr)
                {
                    smr.enabled = visEnabled;
                }
            }
            // NonlockoutParticles
            NonlockoutParticles np = g.GetComponent<NonlockoutParticles>();
            // A NonlockoutParticles component takes precedence, and a CustomMeshParticleEmitter
            // takes precedence over a ParticleEmitter, so only one emitter is switched per object.
            if (np)
            {
                np.MetaEnabled = visEnabled;
            }
            else
            {
                // CustomMeshParticleEmitter
                CustomMeshParticleEmitter cmpe = g.GetComponent<CustomMeshParticleEmitter>();
                // ParticleEmitter
                ParticleEmitter pe = g.GetComponent<ParticleEmitter>();
                if (cmpe)
                {
                    cmpe.m_emit = visEnabled;
                }
                else if (pe)
                {
                    pe.emit = visEnabled;
                }
            }
        }
    }
}

// the data used by Appearance
[System.Serializable]
public class AppearanceInfo : IMetaStateLinked
{
    /// <summary>
    /// Holds the id of the MetaStateInfo this entry belongs to, which StandardSync uses to match
    /// entries to states.
    /// </summary>
    public int msiID;
    public SpriteUV newSprite;
    /// <summary>
    /// Defaults to true, so entries created for new states start visible.
    /// </summary>
    public bool enabled = true;
    public OptionChecker[] options = new OptionChecker[0];

    public int StateID
    {
        get { return msiID; }
        set { msiID = value; }
    }
    
    // determines whether object should be "shown" instead of hidden
    public bool Visible
    {
        get
        {
            return enabled;
        }
    }
}
