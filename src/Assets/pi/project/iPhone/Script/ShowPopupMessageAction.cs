/*
 * Displays a popup message. When the action waits, it passes OnMessageCleared as a callback and
 * yields each frame until the message is cleared or a skip occurs.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class ShowPopupMessageAction : Action
{
    public PopupMessage m_popupMessage;
    public PopupMessageStyle m_style;

    protected bool m_waiting;

    public ShowPopupMessageAction()
    {
        // Set in the constructor, so a new popup action starts with waiting turned off.
        m_wait = false;
    }
    
    public override string ActionName
    {
        get { return "Show Popup Message"; }
    }

    protected override IEnumerator _StartAction()
    {
        if (Waits)
        {
            m_waiting = true;
            PopupMessageDisplay.ShowMessage(m_popupMessage, m_style, OnMessageCleared);
            while (m_waiting && !m_skipping)
            {
                yield return 0;
            }
        }
        else
        {
            PopupMessageDisplay.ShowMessage(m_popupMessage, m_style);
        }

        m_skipping = false;
    }

    public override Coroutine Skip()
    {
        if (Waits)
        {
            // A waiting popup calls StopSkipping on the ActionQueue before the action is rerun
            // with m_skipping set.
            gameObject.GetComponent<ActionQueue>().StopSkipping();
        }

        return StartAction();
    }

    public void OnMessageCleared()
    {
        m_waiting = false;
    }
}
