/*
 * Lets a selected inventory item be used on this object, acting as one of the sibling
 * ClickLauncher's input components. In states whose LinkedBool is true, and while an item is
 * selected, it wants input. On release it starts m_actionQueue if the selected item is m_item, or
 * m_wrongItemActionQueue otherwise. It listens for selection changes so that the ClickLauncher
 * recomputes its layer, since WantsInput depends on the selection.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Game Building/Item Click Launcher")]
[RequireComponent(typeof(ClickLauncher))]
public class ItemClickLauncher : ItemUser, IManagedInput, IMetaStateControlled
{
    public InventoryItem m_item;
    public ActionQueue m_actionQueue;
    public ActionQueue m_wrongItemActionQueue;
    public bool m_keepItemSelected;

    /// <summary>
    /// One flag per MetaState state; a new entry's val is false, so item use stays off in new
    /// states until enabled.
    /// </summary>
    public LinkedBool[] m_info = new LinkedBool[0];

    protected MetaState m_controller;

    /// <summary>
    /// Defaults above the ClickLauncher's default of 0, so this component is offered the release
    /// first.
    /// </summary>
    public int m_priority = 10;

    public MetaState Controller
    {
        get
        {
            if ((Application.isEditor && !Application.isPlaying) || !m_controller)
            {
                m_controller = MetaState.FindController(transform);
            }
            return m_controller;
        }
        set
        {
            m_controller = value;
        }
    }

    public int Priority
    {
        get
        {
            return m_priority;
        }
    }

    public bool WantsInput
    {
        get
        {
            return m_info[Controller.State].val &&
                   InventoryDisplay.CurrentlySelectedItem != null;
        }
    }

    protected void Reset()
    {
        m_info = new LinkedBool[0];
        SyncToMetaState();
    }

    public void OnMetaStateChange()
    {
    }

    public void SyncToMetaState()
    {
        if (Controller != null)
        {
            Controller.StandardSync<LinkedBool>(this, ref m_info);
        }
    }

    public bool OnManagedInputUp()
    {
        InventoryItem currentItem = InventoryDisplay.CurrentlySelectedItem;        

        if (currentItem == null || m_actionQueue == null ||
            !m_info[Controller.State].val)
        {
            // Returning false passes the release on to the next component in the ClickLauncher.
            return false;
        }

        if (m_item != currentItem)
        {
            // A wrong item claims the click only if a wrong-item queue exists; otherwise it is
            // passed on.
            if (m_wrongItemActionQueue != null)
            {
                m_wrongItemActionQueue.StartActionQueue();
                return true;
            }
            return false;

        }

        // The inventory flags are set before the queue starts.
        InventoryDisplay.UsedSelectedItem = true;
        if (m_keepItemSelected)
        {
            InventoryDisplay.KeepCurrentItemSelected = true;
        }
        m_actionQueue.StartActionQueue();
        return true;
    }

    public override List<InventoryItem> DesiredItems()
    {
        List<InventoryItem> ret = new List<InventoryItem>();
        // Lists m_item only when it could be used right now; because WantsInput needs a selected
        // item, the list is empty when nothing is selected.
        if (m_item != null && m_actionQueue != null &&
            Layer.IsInputLayer(gameObject) && WantsInput)
        {
            ret.Add(m_item);
        }
        return ret;
    }

    protected void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so no callbacks reach a destroyed
        // component.
        InventoryDisplay.SelectedItemChanged += OnSelectedItemChanged;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        InventoryDisplay.SelectedItemChanged -= OnSelectedItemChanged;
    }

    protected void OnSelectedItemChanged(InventoryItem newItem)
    {
	    // Calling OnMetaStateChange on the ClickLauncher runs its UpdateLayer with the new
	    // selection.
	    GetComponent<ClickLauncher>().OnMetaStateChange();
    }
}
