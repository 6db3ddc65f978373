/*
 * Dialogue action that runs another ActionQueue, passing this object's queue as prompter, and
 * waits for it to finish. It also handles criticality: if the launched queue requires critical,
 * that queue is made critical before it starts. Under some conditions, when this action drops
 * criticality, the current profile is saved. CheckCriticality searches the launched queue to
 * report whether criticality ends up removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu( "" )] 
public class LaunchActionAction : Action
{
	public override string ActionName {
		get { return "Launch Action"; }
	}

	public override bool RequiresCritical { 
		get { return false; }
	}

	public override bool RemovesCritical { 
		get {
			// True only when a queue is set and that queue requires critical, meaning criticality
			// is handed on to it.
			return CanLaunchCritical(); 
		}
	}

	public ActionQueue m_actionQueueToLaunch = null;

	public ActionQueue ActionQueueToLaunch { 
		get { return m_actionQueueToLaunch; } 
	}
	
	protected override IEnumerator _StartAction()
	{
		// Assumes this GameObject carries an ActionQueue; its criticality is read before the
		// launch.
		ActionQueue prompter = GetComponent<ActionQueue>();
		bool hasCritical = prompter.IsCritical;

		if (m_actionQueueToLaunch != null)
		{
			bool launchRequiresCritical = m_actionQueueToLaunch.RequiresCritical;
			if( ActionQueueToLaunch != null )
			{
				if( launchRequiresCritical )
				{
					Debug.Log( "Making critical." + name );
					ActionQueueToLaunch.MakeCritical();
				}
				yield return ActionQueueToLaunch.StartActionQueue( prompter );
			}

			if (hasCritical && !launchRequiresCritical && RemovesCritical && ProfileManager.CurrentProfile != null)
			{
				Debug.Log("Crit-removing launch action saving [Launched AQ noncritical]! "+name);
				ProfileManager.CurrentProfile.Save();
			}

		}
		else if (RemovesCritical && ProfileManager.CurrentProfile != null)
		{
			Debug.Log("Crit-removing launch action saving [No launched AQ]! "+name);
			ProfileManager.CurrentProfile.Save();
		}
	}
	
	public override ActionCriticality CheckCriticality( ActionCriticality incoming, HashSet<ActionQueue> visited )
	{
		ErrorDetected = false;
		ErrorText = string.Empty;
		if ( RecursiveRequiresCritical( incoming, visited ) )
		{
			// A requirement that meets criticality already removed by an earlier action is flagged
			// as an error, but REMOVES is still returned.
			if( incoming == ActionCriticality.REMOVES )
			{
				ErrorDetected = true;
				ErrorText = "Cannot perform action \"" + ActionName + "\", criticality is removed by a prior action\n";
			}
			return ActionCriticality.REMOVES;
		}
		else
		{
			return ActionCriticality.NONE;
		}
	}

	protected bool RecursiveRequiresCritical( 	ActionCriticality incoming, 
												HashSet<ActionQueue> visited )
	{
		if( ActionQueueToLaunch == null )
		{
			return false;
		}
		else
		{
			// Copying the set keeps queues visited down this branch from being treated as visited
			// by other branches.
			HashSet<ActionQueue> visited2 = new HashSet<ActionQueue>( visited );
			if( ActionQueueToLaunch.RecursiveRequiresCritical( incoming, visited2 ) )
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	protected bool CanLaunchCritical() 
	{
		if(ActionQueueToLaunch == null)
		{
			return false;
		}
		else
		{
			if( ActionQueueToLaunch.RequiresCritical )
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
