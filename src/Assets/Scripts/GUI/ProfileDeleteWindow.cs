/*
 * Confirmation dialog for "profiles/confirmDelete". ProfileMenu stores the chosen profile in the
 * static ProfileToDelete and then pushes this mode. Confirming deletes that profile and pops the
 * state; declining only pops it.
 */
using UnityEngine;

public class ProfileDeleteWindow : SystemGUIModule {
	[Localizable] public const string kDeleteQueryKey = "Are you sure you want to delete this profile?";
	[Localizable] public const string kDeleteConfirmKey = "Yes, delete";
	[Localizable] public const string kDeleteCancelKey = "No, don't delete";
	
	public static UserProfile ProfileToDelete { get; set; }
	
	[SerializeField] protected float m_width;
	
	public override string[] ActiveModes {
		get {
			return new string[] {"profiles/confirmDelete"};	
		}
	}

	public override void DrawGUI () {
		// With no profile set, the dialog pops its own state at once.
		if (ProfileToDelete == null) {
			SystemGUI.PopState();
		}else{
			SystemGUI.StartFlexibleCenteredBox(m_width);
			
			GUILayout.Label(LocalText.Get(kDeleteQueryKey));
			
			// The color is restored right after the label, so only the profile name is drawn in
			// red.
			Color savedColor = GUI.color;
			GUI.color = Color.red;
			GUILayout.Label(ProfileToDelete.Name);
			GUI.color = savedColor;
			
			if (GUILayout.Button(LocalText.Get(kDeleteConfirmKey))) {
				ProfileToDelete.Delete();
				
				SystemGUI.PopState();
			}
			
			if (GUILayout.Button(LocalText.Get(kDeleteCancelKey))) {
				SystemGUI.PopState();
			}
			
			SystemGUI.EndFlexibleCenteredBox();
		}
	}
}
