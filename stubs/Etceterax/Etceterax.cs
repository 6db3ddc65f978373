// Stand-in for the Etcetera plugin's review prompt: logs the call.
using UnityEngine;

public static class Etceterax
{
	public static void AskForReview() { Debug.Log("Etcetera: AskForReview"); }
}
