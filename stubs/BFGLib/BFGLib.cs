// Stand-in for the Big Fish Games SDK (BFGLib): logs each call. No ad service.
using UnityEngine;

public static class BFGLib
{
	public static void ShowAds() { Debug.Log("BFGLib: ShowAds"); }
	public static void HideAds() { Debug.Log("BFGLib: HideAds"); }
	public static void ShowMoreGames() { Debug.Log("BFGLib: ShowMoreGames"); }
	public static void ShowSupport() { Debug.Log("BFGLib: ShowSupport"); }
	public static void SendFriendTell() { Debug.Log("BFGLib: SendFriendTell"); }
	public static void RateGameImmediately() { Debug.Log("BFGLib: RateGameImmediately"); }
	public static void FlurryEvent(string name) { Debug.Log("BFGLib: FlurryEvent " + name); }

	/// <summary> The SDK answers a rating opportunity by calling back the registered teaser. </summary>
	public static void RatingOpportunity()
	{
		Debug.Log("BFGLib: RatingOpportunity");
		RatingTeaser.ShowTeaser(string.Empty);
	}
}
