/*
 * Keeps a singleton inventory bar: one icon for each item that is held or being sought, laid over
 * a fixed row of slot objects and shifted by a scroll offset. A change to any state variable an
 * item depends on calls RebuildInternalList, which creates and destroys icons, while
 * RebuildDisplay only places, hides and relabels them and also runs every frame. Selecting an item
 * puts its icon on the cursor follower and sends the next release here, where it counts as a use
 * or cancels and flies the icon back. Pickup flights are coroutines whose in-flight amounts are
 * subtracted from shown counts until they land.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("GUI/Inventory/Inventory Display")]
public class InventoryDisplay : MonoBehaviour, IProfileDependent, IStateListener, IInputInterloper, IInputListener
{
    #region Public API

    public static bool KeepCurrentItemSelected
    {
        get;
        set;
    }
    
    /// <summary>
    /// Set by TurnOff and TurnOn. While true, RebuildDisplay hides every icon and moves every slot
    /// to its ignore layer, and the scroll buttons blank themselves.
    /// </summary>
    public static bool Hidden
    {
        get;
        protected set;
    }

    /// <summary>
    /// Goes through the singleton without a null check, so reading or writing it before any Awake
    /// has set s_instance throws a null reference exception.
    /// </summary>
    public static InventoryItem CurrentlySelectedItem
    {
        get
        {
            return s_instance.m_currentlySelectedItem;
        }
        set
        {
            // Compared before the assignment so the event fires only on a real change; setting the
            // same non-null item again still reruns the cursor and input setup.
            bool doSend = value != s_instance.m_currentlySelectedItem;

            if (value != null)
            {
                // Makes this object the interloper, so the next release reaches InputUp here and
                // decides whether the carried item was used or cancelled.
                HybridInput.RegisterInterloper(s_instance);
                HybridInput.TouchscreenOffset = s_instance.m_touchscreenOffset;

                s_instance.m_inventoryItemCursorFollower.SetSpriteUV(value.m_icon);
                s_instance.m_inventoryItemCursorFollower.gameObject.active = true;
                s_instance.m_inventoryItemCursorFollower.UpdatePosition();
            }
            else
            {
                // Input routing is torn down only when something was actually selected, so
                // clearing an empty selection does not call RegisterInterloper or reset the
                // offset.
                if (s_instance.m_currentlySelectedItem != null)
                {
                    HybridInput.RegisterInterloper(null);
                    HybridInput.TouchscreenOffset = Vector2.zero;
                }
                s_instance.m_inventoryItemCursorFollower.gameObject.active = false;
            }

            // The field is written before the event fires, so SelectedItemChanged handlers reading
            // the getter already see the new item.
            s_instance.m_currentlySelectedItem = value;

            if (doSend && SelectedItemChanged != null)
            {
                SelectedItemChanged(value);
            }
        }
    }
    
	/// <summary>
	/// Reset on each release while an item is carried, and set true when the release lands on the
	/// slot that shows that same item; while true, the listener's InputUp skips the cancel flight.
	/// </summary>
	public static bool UsedSelectedItem
	{
		get;
		set;
	}

    public delegate void SelectedItemChangedHandler(InventoryItem newItem);
    public static event SelectedItemChangedHandler SelectedItemChanged;

    /// <summary>
    /// Both slot entry points add the current scroll offset, so slot 0 with an offset of 2 refers
    /// to the third icon in the display list.
    /// </summary>
    public static void MouseDownOnSlot(int slotNumber)
    {
        s_instance.MouseDownOnSlot_Instance(slotNumber);
    }

    public static void MouseOverSlot(int slotNumber)
    {
        s_instance.MouseOverSlot_Instance(slotNumber);
    }
    
	/// <summary>
	/// Does nothing when no instance exists, unlike most other static members here, which use
	/// s_instance directly.
	/// </summary>
	public static void PleaseRebuildDisplay()
	{
        if(s_instance) s_instance.RebuildDisplay();
	}
    
    /// <summary>
    /// Plays the pickup sound if one is set and returns the running coroutine, so a caller can
    /// yield on it until the flight and the retract delay are both over.
    /// </summary>
    public static Coroutine AnimateItemAcquisition(InventoryItem item, Transform trans, SpriteUV uv, SpriteMaterial mat, StateVariable stateVar)
    {
        if (s_instance.m_getItemSound)
        {
            AudioManager.PlaySFX(s_instance.m_getItemSound);
        }

        return s_instance.StartCoroutine(s_instance.AnimateItemAcquisitionCoroutine(item, 
                                                                                    trans, 
                                                                                    uv, 
                                                                                    mat, 
                                                                                    stateVar));
    }
    
    /// <summary>
    /// Flight speed in world units per second: the flight time is the distance to the slot divided
    /// by this value, so 250 units at 500 takes half a second.
    /// </summary>
    public float m_attractRate = 500f;

    public static void TurnOff()
    {
        if (s_instance != null)
        {
            Hidden = true;
            PleaseRebuildDisplay();
        }
    }
    
    public static void TurnOn()
    {
        if (s_instance != null)
        {
            Hidden = false;
            PleaseRebuildDisplay();
        }
    }

    /// <summary>
    /// Users are kept in a plain list, so a user registered twice is stored twice and needs two
    /// deregistrations before it is gone.
    /// </summary>
    public static void RegisterItemUser(ItemUser iu)
    {
        s_instance.m_registeredItemUsers.Add(iu);
    }
    public static void DeregisterItemUser(ItemUser iu)
    {
        s_instance.m_registeredItemUsers.Remove(iu);
    }
    
    /// <summary>
    /// Nothing clamps the offset here. The scroll buttons stop taking raycasts once RebuildDisplay
    /// marks them hidden at either end.
    /// </summary>
    public static void AdjustScrollTarget(int adjustment)
    {
        if (s_instance)
        {
            s_instance.m_scrollOffset += adjustment;
            s_instance.RebuildDisplay();
        }
    }
    #endregion
    public InventoryItemList m_itemList;
    public InventoryDisplayItem m_itemDisplayPrefab;
    public GameObject[] m_itemSlots;
    /// <summary>
    /// Set by the first Awake; later instances log a warning and leave it as it is.
    /// </summary>
    private static InventoryDisplay s_instance;
    /// <summary>
    /// Once set on application quit, both rebuild methods return at once, and being static it stays
    /// set for the rest of the process.
    /// </summary>
    private static bool m_ignoreRebuildRequests = false;
    
    /// <summary>
    /// Icons in item-list order for every item that is held or sought; an icon's index minus the
    /// scroll offset gives its slot.
    /// </summary>
    private List<InventoryDisplayItem> m_displayList = new List<InventoryDisplayItem>();
    /// <summary>
    /// Last laid-out slot position for each item, used as the flight destination; entries stay
    /// until a level load clears them.
    /// </summary>
    private Dictionary<InventoryItem, Vector3> m_animatingItemTarget = new Dictionary<InventoryItem, Vector3>();
    /// <summary>
    /// Amount of each item still in flight, subtracted from its shown count; an entry is removed
    /// when it falls back to zero.
    /// </summary>
    private Dictionary<InventoryItem, int> m_animatingItemCount = new Dictionary<InventoryItem, int>();

    private List<ItemUser> m_registeredItemUsers = new List<ItemUser>();
    
    /// <summary>
    /// Index of the icon that sits in slot 0.
    /// </summary>
    private int m_scrollOffset = 0;

    private InventoryItem m_currentlySelectedItem = null;

    /// <summary>
    /// Returns an empty array when no list is assigned, so callers need no null check on the array
    /// itself, though its entries may still be null.
    /// </summary>
    public InventoryItem[] AllItems
    {
        get
        {
            if (m_itemList != null)
            {
                return m_itemList.m_inventoryItems;
            }
            else
            {
                return new InventoryItem[0];
            }
        }
    }
    
    /// <summary>
    /// Stale icons are removed before new ones are appended, so existing icons keep their order and
    /// items that newly qualify go to the end of the bar.
    /// </summary>
    private void RebuildInternalList()
    {
        if (m_ignoreRebuildRequests) return;

        // Destroy items that are no longer present
        List<InventoryDisplayItem> toRemove = new List<InventoryDisplayItem>();
        for (int i = 0; i < m_displayList.Count; i++)
        {
            // Found one -- remove it
            if (m_displayList[i].Item.Quantity == 0 && m_displayList[i].Item.Seeking == 0)
            {
                toRemove.Add(m_displayList[i]);
            }
        }
        
        m_displayList.RemoveAll(idi => toRemove.Contains(idi));
        
        foreach (InventoryDisplayItem idi in toRemove)
        {
            Destroy(idi.gameObject);
        }

        // Find any new items and create display icons for them
        InventoryItem[] currentItems = Array.FindAll(AllItems, 
                                                    item => (item != null && ((item.Quantity > 0) || (item.Seeking > 0))));
        // Null entries were already dropped by the filter above, so the item is never null here.
        foreach (InventoryItem item in currentItems)
        {
            // Not yet displayed -- create
            if (!m_displayList.Exists(idi => item == idi.Item))
            {
                InventoryDisplayItem newIDI = Instantiate(m_itemDisplayPrefab, Vector3.zero, 
                                        Quaternion.identity) as InventoryDisplayItem;
                
                newIDI.Item = item;
                
                // The seeking count is passed as the denominator, so an item with 1 held and 3
                // sought shows as 1 over 3.
                newIDI.SetQuantityDisplayed(item.Quantity, item.Seeking);

                newIDI.transform.parent = transform;
                
                m_displayList.Add(newIDI);
            }
        }
        
        // Items were removed, clear the tooltip
        if (toRemove.Count > 0)
        {
            InventoryTab.SetTooltip(null);
        }

        // If the inventory item we're using right now disappeared because of a state change, make sure 
        // we react accordingly
        if (CurrentlySelectedItem != null)
        {
            // Only Quantity is checked, so a selected item that is still sought but no longer held
            // is also cancelled.
            if (CurrentlySelectedItem.Quantity <= 0)
            {
                // Selected item isn't around anymore -- cancel
                CurrentlySelectedItem = null;
            }
        }
        
        RebuildDisplay();
    }

    // This function does NOT rebuild the display list: for that, use RebuildInternalList
    // Rebuilding here just moves icons around
    private void RebuildDisplay()
    {
        if (m_ignoreRebuildRequests) return;

        for (int i = 0; i < m_displayList.Count; i++)
        {
            // Icons scrolled off either end are still placed, clamped to the first or last slot,
            // and then hidden below. With 4 slots and offset 2, icon 0 gets offset -2 and is
            // parked hidden at slot 0, and icon 7 gets offset 5 and is parked hidden at slot 3.
            int offset = i - m_scrollOffset;
            int index = Mathf.Clamp(offset, 0, m_itemSlots.Length - 1);
            
            InventoryDisplayItem idi = m_displayList[i];
            int quantity = idi.Item.Quantity;
            
            idi.transform.position = m_itemSlots[index].transform.position;

            // If it's currently animating, put it in the right position to be animated back to
            m_animatingItemTarget[idi.Item] = m_displayList[i].transform.position;
            
            // We either need to show the item, hide the item, or show the item with an adjustment
            // because it's animating onto the display itself
            if (offset < 0 || offset >= m_itemSlots.Length || Hidden || !GameGUIManager.Visible)
            {
                // Scrolled out of view, turned off, or the game GUI not visible: each case hides
                // the icon without destroying it.
                idi.Hide();
            }
            else if (m_animatingItemCount.ContainsKey(idi.Item))
            {
                // Shows the held amount minus what is still flying in. For example, 3 held with 2
                // in flight shows 1, and if all of it is in flight the icon stays hidden until
                // arrival.
                int adjustment = m_animatingItemCount[idi.Item];
				if (quantity - adjustment == 0)
				{
                    idi.Hide();
				}
				else
				{
	                idi.Show();
	                idi.SetQuantityDisplayed(quantity - adjustment, idi.Item.Seeking);
				}
            }
            else if (m_currentlySelectedItem == idi.Item)
            {
                // The desired item animating off by decrementing our displayed quantity temporarily
				if (quantity == 1)
				{
                    // The carried unit is taken off the count while it is on the cursor, so a
                    // single held item hides its icon and 3 held shows as 2.
                    idi.Hide();
				}
				else
				{
	                idi.Show();
					idi.SetQuantityDisplayed(quantity - 1, idi.Item.Seeking);
				}
            }
            else
            {
                idi.Show();
                idi.SetQuantityDisplayed(quantity, idi.Item.Seeking);
            }
        }

        m_inventoryScrollLeft.Hidden = m_scrollOffset <= 0;
        // The right arrow hides once the last icon fits in the last slot, so 7 icons in 4 slots
        // hide it at offset 3 or more; with fewer icons than slots both arrows are hidden at
        // offset 0.
        m_inventoryScrollRight.Hidden = m_scrollOffset >= m_displayList.Count - m_itemSlots.Length;
                
        // Slots with no icon, and every slot while the bar is hidden, move to the layer
        // Layer.GetIgnore gives for them; the rest go back to their default layer.
        for (int i = 0; i < m_itemSlots.Length; i++)
        {
            if (i >= m_displayList.Count || Hidden)
            {               
                Layer.SetLayerRecursive(m_itemSlots[i], Layer.GetIgnore(m_itemSlots[i]));
            }
            else
            {               
                Layer.SetLayerRecursive(m_itemSlots[i], Layer.GetDefault(m_itemSlots[i]));
            }
        }
    }
    
    /// <summary>
    /// Clicking the carried item's slot deselects it. Clicking another slot selects that item only
    /// if at least one is held, so a sought-only item just shows its tooltip.
    /// </summary>
    private void MouseDownOnSlot_Instance(int slotNumber)
    {
        // Slots past the end of the icon list, such as empty slots on a short bar, are ignored.
        if (slotNumber + m_scrollOffset >= m_displayList.Count) return;

        InventoryTab.SetTooltip(m_displayList[slotNumber + m_scrollOffset]);

        InventoryItem desiredItem = m_displayList[slotNumber + m_scrollOffset].Item;
        
        // Disregard the event if we're already using this item
        if (CurrentlySelectedItem == desiredItem)
        {
            // Deselect the item
            CurrentlySelectedItem = null;
        }
        else if (desiredItem.Quantity > 0)
        {
            // If the selected item changed, switch to using this one
            CurrentlySelectedItem = desiredItem;
        }
        
        RebuildDisplay();
    }

    private void MouseOverSlot_Instance(int slotNumber)
    {
        if (slotNumber + m_scrollOffset >= m_displayList.Count) return;
        
        InventoryTab.SetTooltip(m_displayList[slotNumber + m_scrollOffset]);        
    }
    

    /// <summary>
    /// Seconds the pickup coroutine waits after the icon lands before it ends, which lengthens any
    /// yield on the returned Coroutine.
    /// </summary>
    public float m_retractDelayAfterItemAnimation;
	public AudioClip m_getItemSound;
    /// <summary>
    /// Played when a carried item is released without being used.
    /// </summary>
    public AudioClip m_cancelItemSound;


    private IEnumerator AnimateItemAcquisitionCoroutine(InventoryItem item, 
                                                        Transform trans, 
                                                        SpriteUV spriteUV,
                                                        SpriteMaterial material,
                                                        StateVariable stateVar)
    {
        if (trans == null || item == null)
        {
            Debug.LogWarning("Can't animate item acquisition without item and transform.");
            yield break;
        }

        // One unit by default; with a state variable, the amount comes from the item's
        // VarQuantityEffect for that variable.
        int quantityEffect = 1;

        if (stateVar != null)
        {
            quantityEffect = item.VarQuantityEffect(stateVar);
        }
      
        // Add to the amount being animated onto the display
        if (m_animatingItemCount.ContainsKey(item))
        {
            m_animatingItemCount[item] += quantityEffect;
        }
        else
        {
            m_animatingItemCount[item] = quantityEffect;
        }
        
        // Create an actor to do the animation
        GameObject newObj = new GameObject("Inventory Pickup Actor " + item.name, 
                                           typeof(Sprite));
        
        // The flying sprite copies the source transform's position, scale and rotation, so it
        // starts where the pickup was seen.
        Sprite newSprite = newObj.GetComponent<Sprite>();

        newSprite.SpriteMaterial = material;
        newSprite.SetSpriteUV(spriteUV);
        newSprite.transform.position = trans.position;
        newSprite.transform.localScale = trans.localScale;
        newSprite.transform.eulerAngles = trans.eulerAngles;

	    Vector3 startScale = newObj.transform.localScale;

        if (item.m_icon == null)
        {
            Debug.Log("The item you picked up has no icon.");
        }

        // The end scale matches the sprite's UV size to the icon's, using the smaller ratio so
        // both axes fit. An icon of 32 by 32 from a 64 by 128 source gives min(0.5, 0.25) = 0.25,
        // and with no icon the scale ends at 1.
        float scale = item.m_icon == null ? 1f : Mathf.Min(item.m_icon.size.x / spriteUV.size.x,
                                item.m_icon.size.y / spriteUV.size.y);
        
        Vector3 endScale = new Vector3(scale, scale, 1f);

        // Scroll to a position that will show the item coming in, if necessary
        int targetIndex = m_displayList.FindIndex(x => x.Item == item);
        
        // Scrolls only when the target icon lies outside the visible slots, placing it one before
        // the middle. With 4 slots and 10 icons, target 8 gives 8 - 1 = 7, clamped to the maximum
        // of 6.
        if (targetIndex < m_scrollOffset ||
            targetIndex >= m_scrollOffset + m_itemSlots.Length)
        {
            m_scrollOffset = 
                Mathf.Clamp(targetIndex - (((m_itemSlots.Length / 2)) - 1),
                            0,
                            Mathf.Max(0, m_displayList.Count - m_itemSlots.Length));
        }
        
        // This rebuild records the slot's current position in m_animatingItemTarget, which the
        // flight reads next, and starts hiding the in-flight amount.
        RebuildDisplay();

        // Animate object towards the triggerer
        Vector3 start = newObj.transform.position;
		// The start takes the slot's depth, so distance and interpolation are measured in the
		// slot's plane.
		start.z = m_animatingItemTarget[item].z;
        Vector3 diff = start - m_animatingItemTarget[item];
        float distance = diff.magnitude;
        
        // A zero distance gives a zero duration, so the loop is skipped and the sprite is
        // destroyed at once.
        float duration = distance / m_attractRate;

        // The target is read again each frame, so scrolling during a flight steers the sprite to
        // the slot's new position.
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            // If item was un-acquired, cancel animation
            if (!m_animatingItemTarget.ContainsKey(item) ||
                !newObj)
            {
                // A level load clears the target dictionary, and the sprite can be destroyed from
                // outside; either one ends the flight early.
                break;
            }

            float factor = t / duration;
            
            // Animate the attract step

            Vector3 end = m_animatingItemTarget[item];            
            newObj.transform.position = Vector3.Lerp(start, end, Mathf.SmoothStep(0, 1, factor));
            newObj.transform.localScale = Vector3.Lerp(startScale, endScale, Mathf.SmoothStep(0, 1, factor));
            
            // Yielding a plain value waits one frame in a Unity coroutine.
            yield return 1;
        }
        
        // Animation finished
        if (m_animatingItemCount.ContainsKey(item))
        {
            m_animatingItemCount[item] -= quantityEffect;
            if (m_animatingItemCount[item] == 0)
            {
                m_animatingItemCount.Remove(item);
            }
        }
        if (newObj)
        {
            Destroy(newObj);
        }
        
        // Rebuilding puts the arrived amount back into the shown count.
        RebuildDisplay();
        
        yield return new WaitForSeconds(m_retractDelayAfterItemAnimation);

        yield break;
    }
    
    #region IStateListener Members
        
        /// <summary>
        /// Each subscribed state variable change rebuilds the icon list, which in turn rebuilds the
        /// layout.
        /// </summary>
        public void OnStateChange()
        {
            // A new inventory item has become available, make sure we have it on the grid
            
            RebuildInternalList();
        }
        
    #endregion

    #region IInputInterloper Members

    /// <summary>
    /// Press and drag always pass through; only the release is intercepted.
    /// </summary>
    public bool InputDown(Vector2 inputPosition, GameObject hitObject)
    {
        return false;
    }

    public bool InputDrag(Vector2 inputPosition, GameObject hitObject)
    {
        return false;
    }

    /// <summary>
    /// Returns false to let the release through when nothing is carried or when the hit object has
    /// ItemUser components; otherwise it finishes or cancels the carry here and returns true.
    /// </summary>
    public bool InputUp(Vector2 inputPosition, GameObject hitObject)
    {
        // Don't interfere with normal input
        if (m_currentlySelectedItem == null)
        {
            return false;
        }

        UsedSelectedItem = false;

        if (hitObject != null)
        {
            ItemUser[] userComponents = hitObject.GetComponents<ItemUser>();

            if (userComponents.Length > 0)
            {
				// Returns before the listener's InputUp runs, so the selection is not cleared on
				// this path.
				return false;
            }
            else 
            {
                // Check for clicking on inventory items while we're dragging one
                // This needs to set UsedSelectedItem appropriately
                InventoryButton clickedSlot = hitObject.GetComponent<InventoryButton>();

                // A release over the carried item's own slot counts as used, which skips the
                // cancel flight; the selection is still cleared below.
                if (clickedSlot != null && clickedSlot.SlotNumber + m_scrollOffset < m_displayList.Count && 
                    m_displayList[clickedSlot.SlotNumber + m_scrollOffset].Item == m_currentlySelectedItem)
                {
                    UsedSelectedItem = true;
                }
            }
        }

        // Cancel the inventory item
        IInputListener il = this;
        // The call goes through the interface because the explicit IInputListener.InputUp can't be
        // called by name on the class itself.
        il.InputUp(inputPosition, hitObject);

        return true;
    }

    void IInputListener.InputDown(Vector2 inputPosition, GameObject hitObject)
    {
    }

    void IInputListener.InputDrag(Vector2 inputPosition, GameObject hitObject)
    {
    }

    /// <summary>
    /// Also registered as a HybridInput listener in Start; the null check turns a repeat call after
    /// the selection is cleared into a no-op.
    /// </summary>
    void IInputListener.InputUp(Vector2 inputPosition, GameObject hitObject)
    {
        if (m_currentlySelectedItem != null)
        {
            if (!UsedSelectedItem)
            {
                AudioManager.PlaySFX(m_cancelItemSound);
                // Flies the cursor icon back to its slot with no state variable, so one unit
                // counts as in flight. The shown count stays one lower until it lands, as it was
                // while the item was carried.
                StartCoroutine(AnimateItemAcquisitionCoroutine(CurrentlySelectedItem,
                                    m_inventoryItemCursorFollower.transform, 
                                    m_inventoryItemCursorFollower.GetComponent<Sprite>().GetSpriteUV(),
                                    m_inventoryItemCursorFollower.GetComponent<Sprite>().SpriteMaterial,
                                    null
                ));
            }
            
            CurrentlySelectedItem = null;
            
            RebuildDisplay();
        }
    }

    #endregion

    #region IProfileDependent Members
        
        /// <summary>
        /// A profile reset only moves and relabels existing icons; it adds or removes none.
        /// </summary>
        public void ProfileReset()
        {
            PleaseRebuildDisplay();
        }
        
    #endregion

    /// <summary>
    /// Shows the selected item's icon while an item is carried and is hidden otherwise; its
    /// transform and sprite are where the cancel flight starts.
    /// </summary>
    public CursorFollower m_inventoryItemCursorFollower;
	

    /// <summary>
    /// True while some registered item user wants a displayed item; Update keeps it current and a
    /// level load resets it.
    /// </summary>
    private bool m_forcedInventoryUp = false;
	public Vector2 m_touchscreenOffset;
    
	public InventoryScrollButton m_inventoryScrollLeft;
	public InventoryScrollButton m_inventoryScrollRight;
    
    /// <summary>
    /// Profile and item-user registration run for every instance, including duplicates that did not
    /// become the singleton.
    /// </summary>
    void Awake()
    {
        if (s_instance != null)
        {
            Debug.LogWarning("Multiple instances of InventoryDisplay singleton.");
        }
        else
        {
            s_instance = this;
        }
        
        ProfileManager.RegisterDependent(this);

        ItemUser.Registering += RegisterItemUser;
        ItemUser.Deregistering += DeregisterItemUser;
    }

    /// <summary>
    /// Forgets flights from the previous level; any flight still running stops at its next frame
    /// because its target entry is gone.
    /// </summary>
    void OnLevelWasLoaded()
    {
        m_animatingItemTarget.Clear();
        m_animatingItemCount.Clear();
        m_forcedInventoryUp = false;
    }
    
    /// <summary>
    /// Subscribes to every enabler, disabler and seeker variable of every item, so a change to any
    /// of them rebuilds the list. Null items and missing arrays are logged and skipped.
    /// </summary>
    void Start()
    {
        // Call back on input from the itemlist
        HybridInput.AddListener(this);
        
        // Subscribe to all the state variables that directly influenced the active items for changes
        // so we can rebuild accordingly
        for (int i = 0; i < this.AllItems.Length; i++)
        {
            InventoryItem thisItem = AllItems[i];
            
            if (thisItem == null)
            {
                Debug.LogError("There's a null item in the inventory display item list. List needs to be rebuilt.");
                continue;
            }

            if (thisItem.m_enablers == null)
            {
                Debug.LogError("No enablers for " + thisItem.name);
            }
            else
            {
                for (int j = 0; j < thisItem.m_enablers.Length; j++)
                {
                    StateManager.Subscribe(thisItem.m_enablers[j], this);
                }
            }

            if (thisItem.m_disablers == null)
            {
                Debug.LogError("No disablers for " + thisItem.name);
            }
            else
            {
                for (int j = 0; j < thisItem.m_disablers.Length; j++)
                {
                    StateManager.Subscribe(thisItem.m_disablers[j], this);
                }
            }

            if (thisItem.m_seekers == null)
            {
                Debug.LogError("No seekers for " + thisItem.name);
            }
            else
            {
                for (int j = 0; j < thisItem.m_seekers.Length; j++)
                {
                    StateManager.Subscribe(thisItem.m_seekers[j], this);
                }
            }
            
            if (thisItem.m_intEnablers == null)
            {
                Debug.LogError("No enablers for " + thisItem.name);
            }
            else
            {
                for (int j = 0; j < thisItem.m_intEnablers.Length; j++)
                {
                    StateManager.Subscribe(thisItem.m_intEnablers[j], this);
                }
            }

            if (thisItem.m_intDisablers == null)
            {
                Debug.LogError("No disablers for " + thisItem.name);
            }
            else
            {
                for (int j = 0; j < thisItem.m_intDisablers.Length; j++)
                {
                    StateManager.Subscribe(thisItem.m_intDisablers[j], this);
                }
            }

            if (thisItem.m_intSeekers == null)
            {
                Debug.LogError("No seekers for " + thisItem.name);
            }
            else
            {
                for (int j = 0; j < thisItem.m_intSeekers.Length; j++)
                {
                    StateManager.Subscribe(thisItem.m_intSeekers[j], this);
                }
            }
        }

        // Show initial inventory items
        RebuildInternalList();
    }
    
    /// <summary>
    /// Scans icons until one is wanted by a registered user, then lays out the bar every frame, so
    /// changes in GUI visibility show up without a state change.
    /// </summary>
    void Update()
    {
        bool needsItem = false;
        for (int i = 0; i < m_displayList.Count; i++)
        {
            InventoryDisplayItem item = m_displayList[i];
            if (m_registeredItemUsers.Exists(iu => iu.DesiredItems().Contains(item.Item)))
            {
                needsItem = true;
                break;
            }
        }

        if (needsItem && !m_forcedInventoryUp)
        {
            m_forcedInventoryUp = true;
        }
        else if (!needsItem && m_forcedInventoryUp)
        {
            m_forcedInventoryUp = false;
        }

        RebuildDisplay();
    }

    /// <summary>
    /// From here on, both rebuild methods return at once for the rest of the process.
    /// </summary>
    void OnApplicationQuit()
    {
        m_ignoreRebuildRequests = true;
    }

    
}
