/*
 * Dialogue action that grants the challenge-graph hint through HintStatus, doing the same whether
 * started or skipped, and ends without waiting.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu( "" )]
public class GiveDagHintAction : Action
{
	public override string ActionName {
		get {
			return "Give DAG Hint";
		}
	}
	
	protected override IEnumerator _StartAction()
	{
		HintStatus.GiveChallengeGraphHint( true );
		
		yield break;
	}
	
	public override Coroutine Skip()
	{
		HintStatus.GiveChallengeGraphHint( true );
		
		return null;
	}
}
