/*
 * Inventory item definition whose held count is derived from game state rather than stored. True
 * bool enablers and int enabler values add to it, disablers subtract, and the result is clamped at
 * zero. Seeking counts the same way from the seeker variables.
 */
using UnityEngine;

public class InventoryItem : ScriptableObject
{
	public string m_name;
	public string m_description;
	public SpriteUV m_icon;
	public SpriteUV m_largeIcon;
	public StateBool[] m_enablers;
	public StateBool[] m_disablers;
	public StateBool[] m_seekers;
	public StateInt[] m_intEnablers;
	public StateInt[] m_intDisablers;
	public StateInt[] m_intSeekers;

	/// <summary>
	/// Empty arrays let the getters run on a fresh instance without null checks.
	/// </summary>
	public InventoryItem()
	{
		m_name = string.Empty;
		m_description = string.Empty;
		m_enablers = new StateBool[0];
		m_disablers = new StateBool[0];
		m_seekers = new StateBool[0];
		m_intEnablers = new StateInt[0];
		m_intDisablers = new StateInt[0];
		m_intSeekers = new StateInt[0];
	}

	public int Quantity
	{
		get
		{
			// Example: two true enablers, an int enabler of 3 and one true disabler give 2 + 3 - 1
			// = 4.
			int q = 0;
			for (int i=0;i<m_enablers.Length;i++) {
				if (m_enablers[i].Value) {
					q++;
				}
			}
			for (int i=0;i<m_intEnablers.Length;i++) {
				q += m_intEnablers[i].Value;
			}
			for (int i=0;i<m_disablers.Length;i++) {
				if (m_disablers[i].Value) {
					q--;
				}
			}
			for (int i=0;i<m_intDisablers.Length;i++) {
				q -= m_intDisablers[i].Value;
			}
			
			// A negative total is reported and treated as zero.
			if (q<0) {
				Debug.LogWarning("According to en/dis-ablers for InventoryItem "+m_name+", player should have "+q+" of them.");
				return 0;
			}
			return q;
		}
	}
	
	public int Seeking
	{
		get
		{
			int q = 0;
			for (int i=0;i<m_seekers.Length;i++) {
				if (m_seekers[i].Value) {
					q++;
				}
			}
			for (int i=0;i<m_intSeekers.Length;i++) {
				q += m_intSeekers[i].Value;
			}
			for (int i=0;i<m_disablers.Length;i++) {
				if (m_disablers[i].Value) {
					q--;
				}
			}
			for (int i=0;i<m_intDisablers.Length;i++) {
				q -= m_intDisablers[i].Value;
			}
			
			if (q<0) {
				return 0;
			}
			return q;
		}
	}
	
	/// <summary>
	/// Counts how many enabler entries equal stateVar, ignoring their values, so an int enabler
	/// adds 1 rather than its value.
	/// </summary>
	public int VarQuantityEffect(StateVariable stateVar)
	{
		int q = 0;
		foreach (StateBool enabler in m_enablers) {
			if (enabler==stateVar) {
				q++;
			}
		}
		foreach (StateInt enabler in m_intEnablers) {
			if (enabler==stateVar) {
				q++;
			}
		}
		
		return q;
	}
}
