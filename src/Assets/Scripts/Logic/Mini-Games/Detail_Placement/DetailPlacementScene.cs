/*
 * Coordinates one detail-placement minigame through a static instance reached by static methods.
 * Start registers the hint user, restores locked details from the saved bool array and shows the
 * tray that fits the screen. OnInputDown tests taps against the tray's unlocked details.
 * CheckCompleted saves progress and then either refreshes the tray pool or runs the completion
 * coroutine. OnDisable undoes the registration.
 */
using UnityEngine;
using System.Collections;
using System;

/*
 * DetailPlacementScene is a core component of the eponymous minigame.
 * It handles the placement of Details, gating which of its Trays is active,
 * checking for the completion of all Details on all Pictures, and smoothly
 * ejecting the player from the Scene upon completion.
 */

[AddComponentMenu("Activity/Detail Placement Scene/DPS")]
public class DetailPlacementScene : MonoBehaviour, IHintUser
{
	/// <summary>
	/// Set in Start and cleared in OnDisable; the static members check it, so calls outside the
	/// scene do nothing or return defaults.
	/// </summary>
	protected static DetailPlacementScene m_instance = null;

	public StateBool m_stateVar = null;
	public string m_ejectionNode = null;
	public ActionQueue m_fanfareActionQueue = null, m_completionActionQueue = null;
    public Detail[] m_details;
    public AudioClip[] m_placementSFX = null;
    public GameObject m_hintEffect = null;
	
	public HiddenObjectClickAbsorber m_clickBlocker = null;
	public StateBoolArray m_detailsPlacedVar = null;

    public DetailTray m_largeScreenTray = null, m_smallScreenTray = null;
    public PinchZoom m_pinchZoom = null;

	public float m_clickFudge = 8f, m_largeScreenTapFudge = 12f, m_smallScreenTapFudge = 16f;
	
	protected int m_currentSFX = 0;
	
	protected DetailTray m_currentTray = null;

	public static bool InDetailPlacementScene
	{
		get { return m_instance; }
	}
	
	public static Vector3 ZoomScale
	{
		get { return m_instance ? m_instance.m_pinchZoom.m_target.localScale : Vector3.one; }
	}
	
	public static void PlaceAllDetails()
	{
        if (m_instance)
        {
            m_instance._PlaceAllDetails();
            return;
        }
	}
	
	public static void PlayPlacementSound()
	{
		if (m_instance)
			AudioManager.PlaySFX( m_instance.m_placementSFX[ m_instance.m_currentSFX++ % m_instance.m_placementSFX.Length ] );
	}

	public static void CheckCompleted()
	{
        if (m_instance)
        {
			if (m_instance.m_detailsPlacedVar != null)
			{
				// Copies each detail's locked flag into the saved array by index, so the array
				// order must match m_details.
				for (int i = 0; i < m_instance.m_details.Length; i++)
					m_instance.m_detailsPlacedVar.Value[i] = m_instance.m_details[i].Locked;
                ProfileManager.CurrentProfile.Save();
			}
		
    	    // When every detail is locked, the completion sequence starts; otherwise the current
    	    // tray's pool is refreshed.
    	    if ( Array.TrueForAll( m_instance.m_details, d => d.Locked ) )
        	    m_instance.StartCoroutine( m_instance.OnCompleted() );
        	else
        	    m_instance.m_currentTray.RefreshPool();
        }
	}
	
	public static Vector2 AdjustForZoom(Vector2 original)
	{
	    // Maps a point from the zoom target's local space into world space, which takes the
	    // current pinch zoom into account.
	    return m_instance ? (Vector2)m_instance.m_pinchZoom.m_target.TransformPoint(original) : original;
	}
	
	public void _PlaceAllDetails()
	{
	    for (int i = 0; i < m_details.Length; i++)
	        if (!m_details[i].Locked)
	        {
				// Each unlocked detail is activated and then placed; locked ones are left as they
				// are.
				m_details[i].gameObject.active = true;
	            m_details[i].SetAsPlaced();
	        }
	}

    public HintMode GetHintMode()
    {
        return HintMode.HINT;    
    }
    
    public HintUsageMode OnHintRequest()
    {
        // A hint targets the first unlocked detail in the active tray; if none is left, the hint
        // is returned free rather than consumed.
        Detail hintDetail = Array.Find( m_currentTray.ActiveDetails, d => !d.Locked );
            
        if (hintDetail != null)
        {
            // The view zooms out, and the effect is parented under the zoom target at the detail's
            // goal point with a local z of -1000.
            m_pinchZoom.ZoomOut();
            GameObject hintFx = UnityEngine.Object.Instantiate( m_hintEffect, Vector3.zero, Quaternion.identity ) as GameObject;
            hintFx.transform.parent = m_pinchZoom.m_target;
            hintFx.transform.localPosition = new Vector3( hintDetail.m_goalPoint.x, hintDetail.m_goalPoint.y, -1000f );
            return HintUsageMode.CONSUME;
        }
        else
            return HintUsageMode.FREE;
    }

	void Start()
	{
        m_instance = this;
        HintStatus.RegisteredHintUser = this;
        InventoryDisplay.TurnOff();

		// An empty saved array means no progress yet, so a fresh one sized to the details is
		// stored; otherwise details flagged true start locked.
		if (m_detailsPlacedVar == null)
			Debug.LogError( "Cannot load/save DPS progress in " + Node.CurrentNode.NodeName + ": Missing details-placed state variable" );
		else if (m_detailsPlacedVar.Value.Length == 0)
			m_detailsPlacedVar.Value = new bool[m_details.Length];
		else
			for (int i = 0; i < m_details.Length; i++)
				if (m_detailsPlacedVar.Value[i])
					m_details[i].Locked = true;

        // Only one tray is shown, and taps, hints and refreshes all go to that tray.
        if (DisplayMetrics.LargeScreen)
        {
            m_largeScreenTray.Show( m_details );
            m_smallScreenTray.Hide();
            m_currentTray = m_largeScreenTray;
        }
        else
        {
            m_largeScreenTray.Hide();
            m_smallScreenTray.Show( m_details );
            m_currentTray = m_smallScreenTray;
        }
	}

    protected void OnDisable()
	{
        m_instance = null;
        HintStatus.RegisteredHintUser = null;
        InventoryDisplay.TurnOn();
	}

	protected IEnumerator OnCompleted()
	{
        m_pinchZoom.ZoomOut();

        // The lockout is held while the fanfare queue runs and is released once it finishes.
        SkippableLockout.Add();
        m_currentTray.GetComponent<Sprite>().FadeToSpriteUV( null, 0.3f );
		
		yield return m_fanfareActionQueue.StartActionQueue();

        InventoryDisplay.TurnOn();
		SkippableLockout.Subtract();

		if (m_stateVar != null)
			m_stateVar.Value = true;

        // A completion queue, if set, takes precedence over loading the ejection node.
        if (m_completionActionQueue != null)
        {
            m_completionActionQueue.MakeCritical();
            m_completionActionQueue.StartActionQueue();
        }
		else if (m_ejectionNode != String.Empty)
			SceneLoader.LoadSceneThroughBlack( m_ejectionNode );
	}
	
	protected void OnInputDown(Vector2 position)
	{
	    bool anyPlaced = false;
	    
	    // Each unlocked detail checks the tap with a tolerance set by screen size; a detail that
	    // becomes locked counts as placed.
	    foreach (Detail d in m_currentTray.ActiveDetails)
	        if (!d.Locked)
	        {
	            if (DisplayMetrics.LargeScreen)
	                d.CheckProximity( position, m_largeScreenTapFudge );
	            else
	                d.CheckProximity( position, m_smallScreenTapFudge );
	                
	            if (d.Locked)
	                anyPlaced = true;
	        }
	        
	    // A tap that places nothing goes to the click blocker; otherwise the tray pool is
	    // refreshed.
	    if (!anyPlaced)
	            m_clickBlocker.OnInputDown( position );
	    else
	        m_currentTray.RefreshPool();
	}
}
