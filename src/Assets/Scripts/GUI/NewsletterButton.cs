/*
 * A GUI module active in whichever modes the inspector lists in m_activeModes; DrawGUI has an
 * empty body, so it draws nothing in those modes.
 */
using UnityEngine;

public class NewsletterButton : SystemGUIModule {
	
	[Localizable] public const string kInternetRequiredForEmailErrorHeader = "Unable to send email";
	[Localizable] public const string kInternetRequiredForEmailErrorBody = "You have to enable an internet connection in order to send email.";
	[Localizable] public const string kOkKey = "Ok";
	
	[SerializeField] protected string[] m_activeModes;
	[SerializeField] protected ScriptableRect m_area;
	
	protected bool m_waitingForNewsletter = false;
	
	/// <summary>
	/// Returns the serialized array itself, so callers see the inspector's list directly.
	/// </summary>
	public override string[] ActiveModes {
		get { 
			return m_activeModes; 
		}
	}

	public override void DrawGUI() {
	}
}
