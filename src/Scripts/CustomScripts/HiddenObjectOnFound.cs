/*
 * Gives a HiddenObject custom found behaviour. Each instance puts itself in a static map keyed by
 * m_hiddenObject in Start and removes itself in OnDisable. HiddenObjectScene queries the static
 * methods while picking up an object. Subclasses override the pickup sound and the found
 * coroutine.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

/// If you want to override the behavior when a hidden object is found, add this component (which
/// must inherit from HiddenObjectOnFound) and specify the HOFound child in the inspector.
[AddComponentMenu("Activity/Hidden Object Scene/On-found")]
public class HiddenObjectOnFound : MonoBehaviour
{
    public HiddenObject m_hiddenObject;

    protected static Dictionary<HiddenObject, HiddenObjectOnFound> m_extant = new Dictionary<HiddenObject, HiddenObjectOnFound>();

    public static bool Exists(HiddenObject ho)
    {
        return m_extant.ContainsKey(ho);
    }

    public static bool CheckPickupSoundOverride(HiddenObject ho)
    {
        // True means the scene plays PickupSound's clip instead of its default set, or nothing at
        // all if that clip is null.
        return Exists(ho) && m_extant[ho].OverridePickupSound;
    }

    public static AudioClip GetPickupSoundOverride(HiddenObject ho)
    {
        if (!Exists(ho))
        {
            return null;
        }

        return m_extant[ho].PickupSound(ho);
    }

    public static Coroutine OnFound(HiddenObject ho)
    {
        if (Exists(ho))
        {
            HiddenObjectOnFound instance = m_extant[ho];
            // Runs on the registered component, and the scene yields on the returned Coroutine;
            // null comes back when nothing is registered.
            return instance.StartCoroutine(instance.OnFoundCoroutine(ho));
        }

        return null;
    }

    protected virtual bool OverridePickupSound
    {
        get { return false; }
    }

    protected virtual void Start()
    {
        m_extant[m_hiddenObject] = this;
    }

    protected virtual void OnDisable()
    {
        m_extant.Remove(m_hiddenObject);
    }

    protected virtual AudioClip PickupSound(HiddenObject ho)
    {
        return null;
    }

    protected virtual IEnumerator OnFoundCoroutine(HiddenObject ho)
    {
        yield break;
    }
}
