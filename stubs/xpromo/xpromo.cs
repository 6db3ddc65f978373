// Stand-in for the xpromo cross-promotion SDK: logs the call.
#pragma warning disable CS8981 // the SDK's class name is lower case
using UnityEngine;

public static class xpromo
{
	public static void TellAFriend() { Debug.Log("xpromo: TellAFriend"); }
}
