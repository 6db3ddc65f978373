/*
 * Adds a "More Games" entry to a shared menu: Awake registers Button with the menu named in m_menu
 * at its draw order, and that menu calls Button while laying out its buttons. A press opens the
 * platform More Games screen only when the device reports some network reachability; otherwise it
 * only logs.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour {
	
	[Localizable] public const string kMoreGamesKey = "More Games";
	[Localizable] public const string kInternetRequiredForBrowserErrorHeader = "Unable to open page";
	[Localizable] public const string kInternetRequiredForBrowserErrorBody = "You have to enable an internet connection in order to open this webpage.";
	[Localizable] public const string kOkKey = "Ok";
	
	[SerializeField] protected SystemGUIMenuSignup m_menu;
	
	protected void Button() {	
		if (GUILayout.Button(LocalText.Get(kMoreGamesKey))) {
            // NotReachable is the only state that blocks the call; carrier data or a local network
            // both let it through.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                Debug.Log("No internet connection found, did not open webpage");
            }else{
                //	This will open our platform-specific More Games screen
                BFGLib.ShowMoreGames();
            }
		}
	}
	
	protected void Awake() {
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
