using UnityEngine;
using Xunit;

/// <summary> The first job: an ActionQueue plays its actions in order on the engine's frames, and can be skipped. </summary>
public class ActionQueueTests
{
    /// <summary> A queue of a two-second wait and a "hide GUI" action, on one object, as a scene would hold it </summary>
    static ActionQueue MakeQueue()
    {
        UnityHost.Reset();
        GameGUIManager.Reset();
        GameObject obj = new GameObject("Queue");
        WaitForSecondsAction wait = obj.AddComponent<WaitForSecondsAction>();
        wait.m_seconds = 2;
        ShowGUIAction hide = obj.AddComponent<ShowGUIAction>();
        hide.m_showGUI = false;
        ActionQueue queue = obj.AddComponent<ActionQueue>();
        queue.m_actions = new ActionQueueElement[] { wait, hide };
        UnityHost.Step();
        return queue;
    }

    [Fact]
    public void HidesTheGUIOnlyOnceTheWaitIsOver()
    {
        ActionQueue queue = MakeQueue();
        queue.StartActionQueue();
        UnityHost.Run(1.5f);
        Assert.True(GameGUIManager.Visible);
        UnityHost.Run(1);
        Assert.False(GameGUIManager.Visible);
        Assert.False(GameGUIManager.Interactive);
    }

    [Fact]
    public void SkipEndsTheWaitAtOnce()
    {
        ActionQueue queue = MakeQueue();
        queue.StartActionQueue();
        UnityHost.Run(0.5f);
        queue.Skip();
        UnityHost.Step();
        UnityHost.Step();
        Assert.False(GameGUIManager.Visible);
        Assert.True(Time.time < 1);
    }
}
