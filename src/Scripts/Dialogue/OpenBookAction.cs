/*
 * Dialogue action that opens the book on its most recent journal entry, doing the same on start or
 * skip and finishing at once.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu( "" )]
public class OpenBookAction : Action
{
	public override string ActionName {
		get {
			return "Open Book";
		}
	}
	
	protected override IEnumerator _StartAction()
	{
		Book.Open = true;
		Book.ShowMostRecentJournalEntry();
		
		yield break;
	}
	
	public override Coroutine Skip()
	{
		Book.Open = true;
		Book.ShowMostRecentJournalEntry();
		
		return null;
	}
}
