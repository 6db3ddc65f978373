/*
 * A single registered manager that spawns interaction icon prefabs at the origin. It picks the
 * prefab by using the InteractionType's integer value as an array index, so the array order must
 * match the enum.
 */
using UnityEngine;

[RequireComponent(typeof(DontDestroyOnLoad))]
[AddComponentMenu("")]
public class InteractTipManager : MonoBehaviour
{
	protected static InteractTipManager m_instance = null;
	
	public GameObject[] m_interactIconPrefabs;
	
	public static GameObject SpawnIcon(InteractionType type)
	{
		return UnityEngine.Object.Instantiate( m_instance.m_interactIconPrefabs[(int)type], Vector3.zero, Quaternion.identity ) as GameObject;
	}
	
	protected void Awake()
	{
		if (m_instance == null)
			m_instance = this;
		else
			Debug.LogWarning("Tried to set up multiple InteractTipManagers", this);
	}
}
