using UnityEngine;
using System.Collections;

/// <summary>
/// This does nothing when called in its StartAction() function.
/// When reached while skipping, it stops the queue from skipping, forcing the player to manually skip again.
/// Useful for forcing the player to take manual action.
/// </summary>
[AddComponentMenu("")]
public class BreakSkipAction : Action
{
    public override string ActionName
	{ get{ return "Break Skip"; } }


	protected override IEnumerator _StartAction()
	{
		yield break;
	}

	public override Coroutine Skip()
	{
        // Walks up the Parent chain and clears skipping on the root queue and every queue it
        // started. The rest of the queue then plays normally.
        gameObject.GetComponent<ActionQueue>().StopSkipping();
		
		return null;
	}
}
