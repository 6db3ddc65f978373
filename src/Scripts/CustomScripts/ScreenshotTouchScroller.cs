/*
 * Scrolls a container horizontally by touch drag, keeps it gliding after release, and can ease it
 * to a given item on request. A press registers the component as HybridInput's interloper, so
 * InputDrag and InputUp come here. Drags move m_scrolled by the x delta. Release leaves the last
 * delta as a velocity that Update applies and decays. All positions are clamped to [m_minimum,
 * m_maximum].
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

public class ScreenshotTouchScroller : MonoBehaviour, IInputInterloper
{
    /// Interface

    public Coroutine ScrollToShow(Vector3 localPosition)
    {
        // An item at local x = 200 is brought into view by moving the container to x = -200;
        // MoveTo clamps the target.
        return StartCoroutine(MoveTo(-localPosition.x));
    }

    /// IInputInterloper

    bool IInputInterloper.InputUp(Vector2 inputPosition, GameObject hitObject)
    {
        m_dragging = false;
        m_velocity = inputPosition.x - m_lastInputPosition.x;

        HybridInput.RegisterInterloper(null);
        gameObject.layer = Layer.kDefault;

        // True only if the pointer went farther than m_moveThreshold from the press point at some
        // time during this drag.
        return m_movedDuringDrag;
    }

    bool IInputInterloper.InputDown(Vector2 inputPosition, GameObject hitObject)
    {
        return true;
    }

    bool IInputInterloper.InputDrag(Vector2 inputPosition, GameObject hitObject)
    {
        MoveBy(inputPosition.x - m_lastInputPosition.x);

        // The threshold uses the full 2D distance, so vertical movement counts although only x
        // scrolls.
        if ((m_startInputPosition - inputPosition).magnitude > m_moveThreshold)
        {
            m_movedDuringDrag = true;
        }

        m_lastInputPosition = inputPosition;

        return true;
    }

    /// Private

    private void OnInputDown()
    {
        m_dragging = true;
        gameObject.layer = Layer.kIgnore;
        m_movedDuringDrag = false;

        HybridInput.RegisterInterloper(this);

        m_startInputPosition = HybridInput.LastInputPosition;
        m_lastInputPosition = HybridInput.LastInputPosition;
    }

    private void MoveBy(float distance)
    {
        Vector3 currentPos = m_scrolled.localPosition;
        currentPos.x += distance;
        currentPos.x = Mathf.Clamp(currentPos.x, m_minimum, m_maximum);
        m_scrolled.localPosition = currentPos;
    }

    private IEnumerator MoveTo(float xpos)
    {
        const float duration = 0.33f;

        xpos = Mathf.Clamp(xpos, m_minimum, m_maximum);

        Vector3 initial = m_scrolled.localPosition;
        Vector3 target = new Vector3(xpos, initial.y, initial.z);

        float timestamp = 0f;
        while (timestamp < duration)
        {
            m_scrolled.localPosition = Vector3.Lerp(initial, target, Mathfx.Sinerp(0f, 1f, timestamp / duration));

            yield return 1;

            timestamp += Time.deltaTime;
        }
        // Snaps to the exact target, since the eased loop ends before progress reaches 1.
        m_scrolled.localPosition = target;

        yield break;
    }

    private void Update()
    {
        if (!m_dragging)
        {
            MoveBy(m_velocity);
            // Decays by 10% per frame, whatever the frame time, so a velocity of 20 covers about
            // 200 units in total.
            m_velocity *= 0.9f;
        }
    }

    [SerializeField]
    private Transform m_scrolled;

    [SerializeField]
    private float m_moveThreshold;

    [SerializeField]
    private float m_minimum;

    [SerializeField]
    private float m_maximum;

    private Vector2 m_lastInputPosition;
    private Vector2 m_startInputPosition;
    private bool m_movedDuringDrag;
    private bool m_dragging;
    private float m_velocity;
}
