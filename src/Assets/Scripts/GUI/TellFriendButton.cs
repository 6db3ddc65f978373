/*
 * Adds a "Tell a Friend" entry to a shared menu at its draw order. A press calls
 * BFGLib.SendFriendTell to open an email chooser unless the device reports no network
 * reachability, in which case it only logs.
 */
using UnityEngine;

public class TellFriendButton : MonoBehaviour
{
	[Localizable] public const string kSendFriendTellKey = "Tell a Friend";
	[Localizable] public const string kInternetRequiredForEmailErrorHeader = "Unable to send email";
	[Localizable] public const string kInternetRequiredForEmailErrorBody = "You have to enable an internet connection in order to send email.";
	[Localizable] public const string kOkKey = "Ok";
	
	[SerializeField] protected SystemGUIMenuSignup m_menu;
	
	protected void Button() {	
		if (GUILayout.Button(LocalText.Get(kSendFriendTellKey))) {
            // NotReachable is the only case that blocks the call.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                Debug.Log("No internet connection found, did not send email");
            }else{
                //	This will open an email chooser to send the email
                BFGLib.SendFriendTell();
            }
		}
	}
	
	protected void Awake() {
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
