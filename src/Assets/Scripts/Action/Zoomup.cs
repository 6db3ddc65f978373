using System.Collections;
using UnityEngine;

/// <summary>
/// A close-up view laid over the node. While it is the Current one its objects take input on the zoomup layer (8).
/// Its objects hear OnZoomupBeganOpening, OnZoomupFinishedOpening and OnZoomupFinishedClosing.
/// </summary>
[AddComponentMenu("Game Building/Zoomup")]
public class Zoomup : MonoBehaviour
{
    public float m_zoomTime = 0.5f;     ///< Seconds to open or close

    /// <summary> The open (or opening) zoomup, if any </summary>
    public static Zoomup Current { get; private set; }

    protected int m_zoom;               ///< Counts Open/Close calls, so a later one ends an earlier one

    /// <summary> Opens the zoomup over m_zoomTime (at once when it is 0) </summary>
    public void Open()
    {
        if (Current != null && Current != this)
            Current.Close();
        Current = this;
        StartCoroutine(_Open(++m_zoom));
    }

    /// <summary> Closes the zoomup over m_zoomTime </summary>
    public Coroutine Close()
    {
        if (Current == this)
            Current = null;
        return StartCoroutine(_Close(++m_zoom));
    }

    protected IEnumerator _Open(int zoom)
    {
        Layer.SetLayerRecursive(gameObject, Layer.GetDefault(gameObject));
        Send("OnZoomupBeganOpening");
        if (m_zoomTime > 0)
            yield return new WaitForSeconds(m_zoomTime);
        if (zoom == m_zoom)
            Send("OnZoomupFinishedOpening");
    }

    protected IEnumerator _Close(int zoom)
    {
        Layer.SetLayerRecursive(gameObject, Layer.GetIgnore(gameObject));
        if (m_zoomTime > 0)
            yield return new WaitForSeconds(m_zoomTime);
        if (zoom == m_zoom)
            Send("OnZoomupFinishedClosing");
    }

    /// <summary> Sends the message to every object of the zoomup </summary>
    protected void Send(string message)
    {
        foreach (Transform t in GetComponentsInChildren<Transform>())
            t.SendMessage(message, SendMessageOptions.DontRequireReceiver);
    }
}
