using UnityEngine;
using System;

/// <summary>
/// The tray showing, in its slots, a pool of the details still to be placed.
/// </summary>
[AddComponentMenu("Activity/Detail Placement Scene/Detail Tray")]
[RequireComponent(typeof(Sprite))]
public class DetailTray : MonoBehaviour
{
    public Transform[] m_slots;

    protected Detail[] m_details = new Detail[0];
    protected Detail[] m_pool = new Detail[0];

    public Detail[] ActiveDetails
    {
        get { return Array.FindAll(m_pool, d => d != null); }
    }

    /// <summary>Shows the tray with placed details at their goals and a pool of unplaced ones.</summary>
    public void Show(Detail[] details)
    {
        gameObject.SetActiveRecursively(true);
        m_details = details;
        m_pool = new Detail[m_slots.Length];
        foreach (Detail d in details)
        {
            d.gameObject.active = d.Locked;
        }
        RefreshPool();
    }

    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>Replaces each placed detail of the pool with the next unplaced one.</summary>
    public void RefreshPool()
    {
        int next = 0;
        for (int i = 0; i < m_pool.Length; i++)
        {
            if (m_pool[i] != null && !m_pool[i].Locked)
            {
                continue;
            }
            m_pool[i] = null;
            while (next < m_details.Length && (m_details[next].Locked || Array.IndexOf(m_pool, m_details[next]) >= 0))
            {
                next++;
            }
            if (next < m_details.Length)
            {
                m_pool[i] = m_details[next];
                m_pool[i].gameObject.active = true;
                m_pool[i].transform.position = m_slots[i].position;
            }
        }
    }

    /// <summary>Keeps the unplaced details of the pool at their slots while the picture they belong to zooms.</summary>
    protected void LateUpdate()
    {
        for (int i = 0; i < m_pool.Length; i++)
        {
            if (m_pool[i] != null && !m_pool[i].Locked)
            {
                m_pool[i].transform.position = m_slots[i].position;
            }
        }
    }
}
