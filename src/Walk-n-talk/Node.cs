using UnityEngine;

[AddComponentMenu("Node/Node")]
public class Node : MonoBehaviour
{
	// Constants

	// Priorities (song & ambient are same level)
	public const int kNodeBGMPriority = 0;
	/// <summary>
	/// Same level as BGM.
	/// </summary>
	public const int kNodeAmbientPriority = 0;
	// Default node initialization
	private const string kEngineTitleInitPrefabPath = "EngineTitleInitPrefabs";
	private const string kTitleInitPrefabPath = "TitleInitPrefabs";
	private const string kGameInitPrefabPath = "GameInitPrefabs";

	// Inspector Parameters
	public AudioClip m_BGM;								// Copy BGM
	public AudioClip m_ambient;							// Copy ambient
	public bool m_titleInitOnly;                        // Don't do regular title init? (for debug build)
	public PromptableLauncher m_firstResponder;			// Prompt first responder
	public Collider m_backHotspot;						// Location of the back button in this node

	// Static Initialization & Instance
	private static bool s_titleInitDone = false;		// Already initialized from an earlier node?
	private static bool s_gameInitDone = false;			// Already initialized game after title screen?
	private static Node s_currentNode;					// Reference to node object, in the center of the go palace.
    /// <summary>
    /// Fallback name for Awake when loadedLevelName comes back empty.
    /// </summary>
    private static string s_nextNodeName = string.Empty;

	// The current node.
	public static Node CurrentNode
	{
		get { return s_currentNode; }
	}
	// Load the node given by the input string
	public static void LoadNode(string nodeName)
	{
        // Stored before loading so the next node's Awake can read it.
        s_nextNodeName = nodeName;
		Application.LoadLevel(nodeName);
	}
	
	// Node already in scene
	public string NodeName { get; protected set; }
	
	/// <summary>
	/// Init prefabs are created first, so their objects exist before the save and back-button
	/// steps.
	/// </summary>
	private void Awake()
	{
		InitializeSceneIfNecessary();
		
		// Set reference to the current node in the go palace
		s_currentNode = this;

		// Convenience variables
		NodeName = Application.loadedLevelName;
        if (NodeName == string.Empty) { NodeName = s_nextNodeName; }

		// Save at targets
        if (m_saveOnArrival)
        {
            // The location is stored even without a profile; only the save is skipped.
            StateManager.CurrentLocationVar().Value = NodeName;
            if (ProfileManager.CurrentProfile != null)
            {
                ProfileManager.CurrentProfile.Save();
                Debug.Log("Saved at location " + NodeName + ".");
            }
        }
        BackButton.BackHotspot = m_backHotspot;
	}
	/// <summary>
	/// Title init runs once per process; game init runs on the first node not marked title-only.
	/// Jumping straight into such a node swaps in the test profile before game init loads it.
	/// </summary>
	private void InitializeSceneIfNecessary()
	{
		if (!s_titleInitDone)
		{
			// Stage machinery for the entire game.
			AddAllToScene(kEngineTitleInitPrefabPath);
			AddAllToScene(kTitleInitPrefabPath);
            s_titleInitDone = true;
            
			// Jump-in scene?
			if (!m_titleInitOnly)
			{
                Debug.Log("Jumped into game level, using testing profile.");
				ProfileManager.UseTestProfile();
			}
		}

		if (!s_gameInitDone && !m_titleInitOnly)
		{
			// Stage machinery objects only after the title screen.
			AddAllToScene(kGameInitPrefabPath);
			
			// Load the game based on the current profile.
			ProfileManager.CurrentProfile.Load();
			
			// Progress updated
			s_gameInitDone = true;
		}
	}
	/// <summary>
	/// Instantiates every Transform prefab found under that Resources path.
	/// </summary>
	private void AddAllToScene(string resourcesPath)
	{
		Object[] allTransforms = Resources.LoadAll(resourcesPath, typeof(Transform));
		for (int i = 0; i < allTransforms.Length; i++)
		{
			// Add them all into the scene.
			Instantiate(allTransforms[i]);
		}
	}
	
	// Start
	private void Start()
	{
		// M/S & SFX
		if (m_BGM != null)		{ AudioManager.PlayBGM(m_BGM, kNodeBGMPriority); }
		AudioManager.PlayAmb(m_ambient, kNodeAmbientPriority);

		// Turn on the GUI if the node asked for it.
		if (m_sceneHasGUI)
		{
			GameGUIManager.Visible = true;
			GameGUIManager.Interactive = true;
		}
		else
		{
			GameGUIManager.Visible = false;
			GameGUIManager.Interactive = false;
		}

		// Prompt actors started the scene.
		if (m_firstResponder != null)
		{
			// Prompts only when the first responder has a queue ready.
			ActionQueue firstQueue = m_firstResponder.ReadyActionQueue;
			if (firstQueue != null)
			{
				m_firstResponder.Prompt(m_firstResponder.ReadyActionQueue.RequiresCritical);
			}
		}

		// Marked only if a StateBool with this name exists.
		StateBool visitedVar = StateManager.FindVariable("visited " + NodeName) as StateBool;
		if (visitedVar != null)
		{
			visitedVar.Value = true;
		}
	}
	/// <summary>
	/// Cancels this node's tracks, matching what Start played.
	/// </summary>
	private void OnDisable()
	{
		AudioManager.CancelBGM(m_BGM);
		AudioManager.CancelAmb(m_ambient);
	}
	
	// Parameters
	public bool m_sceneHasGUI = true;	// Usually yes; a few special nodes might use a master GUI overhaul when visited, so they don't have GUI as well.
    public bool m_saveOnArrival = true;    // Overriden by special global scene switches (intro, the going back from the symbol / profile choice, etc.)
}
