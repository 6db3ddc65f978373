using UnityEngine;
using System.Collections;

/// <summary>
/// Calls the static method in CompletionFanfare
/// </summary>
[AddComponentMenu("")]
public class CompletionFanfareAction : Action
{
	public override string ActionName { get { return "Completion Fanfare"; } }
	
	protected override IEnumerator _StartAction()
	{
		// Yields Go's result, so a waiting queue is held until it completes.
		yield return CompletionFanfare.Go();
	}
}
