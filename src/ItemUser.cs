/*
 * Base component that announces itself through the static Registering event when it starts and
 * through Deregistering when it is destroyed, so subscribers can track live instances. Subclasses
 * list the inventory items they want.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ItemUser : MonoBehaviour
{
	public static event ItemUserRegistrationHandler Registering;
	public static event ItemUserRegistrationHandler Deregistering;
	
	public delegate void ItemUserRegistrationHandler(ItemUser iu);
	
	protected virtual void Start()
	{
		OnRegistering();
	}
	
	protected virtual void OnDestroy()
	{
		OnDeregistering();
	}
	
	protected virtual void OnRegistering()
	{
		if (Registering != null) {
			Registering(this);
		}
	}
	
	protected virtual void OnDeregistering()
	{
		if (Deregistering != null) {
			Deregistering(this);
		}
	}
	
	public abstract List<InventoryItem> DesiredItems();
}
