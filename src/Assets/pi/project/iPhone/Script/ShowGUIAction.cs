/*
 * Shows or hides the game GUI, setting both visibility and interactivity from m_showGUI in a
 * single step.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class ShowGUIAction : Action
{
    public bool m_showGUI;

    public override string ActionName
    {
        get { return m_showGUI ? "Show GUI" : "Hide GUI"; }
    }

    public override bool RequiresCritical
    {
        get { return false; }
    }

    public override bool RemovesCritical
    {
        get { return false; }
    }

    protected override IEnumerator _StartAction()
    {
        GameGUIManager.Visible = m_showGUI;
        GameGUIManager.Interactive = m_showGUI;
        yield break;
    }

    public override Coroutine Skip()
    {
        // Skip applies the same settings directly and returns null, since there is nothing to wait
        // for.
        GameGUIManager.Visible = m_showGUI;
        GameGUIManager.Interactive = m_showGUI;
        return null;
    }
}
