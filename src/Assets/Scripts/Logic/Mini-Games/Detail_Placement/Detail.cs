using UnityEngine;

/// <summary>
/// One missing detail of a picture: shown in the tray until the player taps its goal point.
/// </summary>
[AddComponentMenu("Activity/Detail Placement Scene/Detail")]
public class Detail : MonoBehaviour
{
    /// <summary>Where the detail belongs, local to the picture.</summary>
    public Vector2 m_goalPoint;

    protected bool m_locked;

    /// <summary>A locked detail sits at its goal point.</summary>
    public bool Locked
    {
        get { return m_locked; }
        set
        {
            m_locked = value;
            if (m_locked)
            {
                transform.localPosition = new Vector3(m_goalPoint.x, m_goalPoint.y, transform.localPosition.z);
            }
        }
    }

    public void SetAsPlaced()
    {
        Locked = true;
        DetailPlacementScene.PlayPlacementSound();
        DetailPlacementScene.CheckCompleted();
    }

    /// <summary>Places the detail if the position is within fudge of its goal as the zoom shows it.</summary>
    public void CheckProximity(Vector2 position, float fudge)
    {
        Vector2 goal = DetailPlacementScene.AdjustForZoom(m_goalPoint);
        if (Vector2.Distance(position, goal) <= fudge * DetailPlacementScene.ZoomScale.x)
        {
            SetAsPlaced();
        }
    }
}
