using UnityEngine;
using System.Collections;

/// <summary>
/// Saves the game to the current profile if the profile manager is enabled
/// </summary>
[AddComponentMenu("")]
public class SaveAction : Action
{
    public override string ActionName { get { return "Save"; } }

    /// <summary>
    /// Both true, so the check returns REMOVES and the queue drops criticality after this save.
    /// With no current profile nothing is saved.
    /// </summary>
    public override bool RequiresCritical { get { return true; } }
    public override bool RemovesCritical { get { return true; } }

	protected override IEnumerator _StartAction()
	{
        if (ProfileManager.CurrentProfile != null)
            ProfileManager.CurrentProfile.Save();
		yield break;
	}
}
