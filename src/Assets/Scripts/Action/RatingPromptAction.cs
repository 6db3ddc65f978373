using UnityEngine;
using System.Collections;

/// <summary>
/// Wrapper class for Etcetera's rating request popup and BFG's.
/// </summary>
[AddComponentMenu("")]
public class RatingPromptAction : Action
{
    public override string ActionName { get { return "Rating Opportunity"; } }
    public override bool RequiresCritical { get { return false; } }
    public override bool RemovesCritical { get { return false; } }

    protected override IEnumerator _StartAction()
	{
        Review();
		yield break;
	}
	
    public override Coroutine Skip() 
    {
        // Skipping still shows the rating prompt.
        Review();
        return null; 
    }

    /// <summary>
    /// Calls the review game popup asset of the respective external plugin enabled in its settings
    /// You only have to include the external asset for one platform (or not at all)
    /// </summary>
    protected void Review()
    {
        // BFGLib takes precedence. Etcetera is asked only when BFGLib is disabled, and nothing
        // happens if neither is enabled.
        if (BFGLibSettings.EnableBFGLib)
        {
            BFGLib.RatingOpportunity();
        }
        else if (EtceteraSettings.ReviewEnabled)
        {
            Etceterax.AskForReview();
        }
    }
}
