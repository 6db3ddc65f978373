/*
 * Closes whichever zoomup is current, if any; when played it waits for the close to finish, and
 * when skipped it starts the close without waiting.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Closes the current zoomup.
/// </summary>
[AddComponentMenu("")]
public class CloseZoomupAction : Action
{

    public override string ActionName { get { return "Close Zoomup"; } }
	
	protected override IEnumerator _StartAction()
	{
		if(Zoomup.Current != null)
		{
			yield return Zoomup.Current.Close();
		}
	}

    public override Coroutine Skip()
    {
		if(Zoomup.Current != null)
		{
			// The close's result is dropped and null is returned, so a skipping queue moves on at
			// once.
			Zoomup.Current.Close();
		}
		return null;
    }
}
