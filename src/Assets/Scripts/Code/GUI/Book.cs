using UnityEngine;

/// <summary>
/// The journal: this object (with its collider) is the open book, showing one entry page; a tap on it closes it.
/// </summary>
[AddComponentMenu("")]
public class Book : MonoBehaviour
{
	protected static Book s_instance;

	[SerializeField] protected GameObject[] m_entries;	///< Journal entry pages, oldest first
	[SerializeField] protected StateBool[] m_unlocks;	///< The variable that unlocks each entry

	protected int m_page = -1;

	/// <summary> Whether the journal is shown </summary>
	public static bool Open
	{
		get { return s_instance && s_instance.gameObject.active; }
		set
		{
			s_instance.gameObject.SetActiveRecursively(value);
			s_instance.ShowPage();
		}
	}

	/// <summary> Turns to the newest entry the player has unlocked </summary>
	public static void ShowMostRecentJournalEntry()
	{
		s_instance.m_page = System.Array.FindLastIndex(s_instance.m_unlocks, v => v.Value);
		s_instance.ShowPage();
	}

	protected void ShowPage()
	{
		for (int i = 0; i < m_entries.Length; i++)
		{
			m_entries[i].SetActiveRecursively(gameObject.active && i == m_page);
		}
	}

	protected void Awake()
	{
		s_instance = this;
		Open = false;
	}

	protected void OnInputUp()
	{
		Open = false;
	}
}
