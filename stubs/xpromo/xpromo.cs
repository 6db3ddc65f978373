// Stand-in for the xpromo cross-promotion SDK: logs the call.
using UnityEngine;

public static class xpromo
{
	public static void TellAFriend() { Debug.Log("xpromo: TellAFriend"); }
}
