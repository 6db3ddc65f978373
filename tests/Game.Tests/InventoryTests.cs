/*
 * Builds a two-slot inventory bar with scroll buttons, a tooltip tab and a cursor follower, then
 * drives it through one long test. Bar.State must run before the items and the bar are built, so
 * that the state variables gating the items already exist. The Bar constructor wires an
 * item-display prefab, the slots and the scroll buttons onto an InventoryDisplay, turns the
 * display on and steps once. The test then changes state values, taps, drags and scrolls, reading
 * each item's shown sprites through Bar.Shown. The steps run in order, and each assertion depends
 * on the state the earlier steps left behind.
 */
using UnityEngine;
using Xunit;

/// <summary> The inventory bar: two slots at y -300 (x -100, 0), scroll buttons (x -200, 100), tab, cursor follower. </summary>
class Bar
{
    public InventoryDisplay Display;
    public InventoryTab Tab;
    public SpriteUV[] Digits = new SpriteUV[10];

    /// <summary>
    /// Creates the asset and names it, so later lookups and logs can tell the assets apart.
    /// </summary>
    public static T Make<T>(string name) where T : ScriptableObject
    {
        T t = ScriptableObject.CreateInstance<T>();
        t.name = name;
        return t;
    }

    /// <summary>
    /// The icon is a fresh 1x1 SpriteUV with the item's name, so tests can compare a shown sprite
    /// against item.m_icon by reference. An enabler, when given, becomes the item's only bool
    /// enabler.
    /// </summary>
    public static InventoryItem Item(string name, StateBool enabler = null)
    {
        InventoryItem item = Make<InventoryItem>(name);
        item.m_name = name;
        item.m_icon = Make<SpriteUV>(name);
        item.m_icon.size = new Vector2(1, 1);
        // Relies on UnityEngine.Object's implicit bool conversion, so a null enabler leaves
        // m_enablers as the item had it.
        if (enabler) item.m_enablers = new[] { enabler };
        return item;
    }

    /// <summary>
    /// The MeshRenderer is added before the Sprite so that the sprite finds a renderer on its
    /// object.
    /// </summary>
    public static Sprite Visible(GameObject g)
    {
        g.AddComponent<MeshRenderer>();
        return g.AddComponent<Sprite>();
    }

    /// <summary> The state with these variables, on the test profile. </summary>
    public static void State(params StateVariable[] vars)
    {
        UnityHost.SetField(new GameObject("State").AddComponent<StateManager>(), "m_variables", vars);
        ProfileManager.UseTestProfile();
    }

    public Bar(params InventoryItem[] items)
    {
        // Digits[i] is the sprite for digit i, and the display items read their counts from this
        // array, so a count of 1 out of 3 shows Digits[1] over Digits[3].
        for (int i = 0; i < 10; i++) Digits[i] = Make<SpriteUV>(i.ToString());
        // All four sprites sit on the prefab's own object, and both numerator positions share its
        // transform, so no layout children are needed.
        InventoryDisplayItem idi = UnityHost.Prefab("Item", typeof(InventoryDisplayItem)).GetComponent<InventoryDisplayItem>();
        idi.m_icon = idi.gameObject.AddComponent<Sprite>();
        idi.m_numeratorSprite = idi.gameObject.AddComponent<Sprite>();
        idi.m_denominatorSprite = idi.gameObject.AddComponent<Sprite>();
        idi.m_separatorSprite = idi.gameObject.AddComponent<Sprite>();
        idi.m_numeratorAlonePos = idi.m_numeratorWithDenomPos = idi.transform;
        idi.m_quantitySpriteUVs = Digits;
        Tab = new GameObject("Tab").AddComponent<InventoryTab>();
        Tab.m_tooltipTextMesh = Visible(new GameObject("Tip")).gameObject.AddComponent<PixelCorrectSpriteText>();
        Tab.m_tooltipBacking = Visible(new GameObject("Backing"));
        // Both tooltip times are 0.5 s, so running 2 s leaves the tooltip well past its fade.
        Tab.m_touchScreenTooltipActiveTime = Tab.m_tooltipFadeOutTime = 0.5f;
        Display = new GameObject("Inventory").AddComponent<InventoryDisplay>();
        Display.m_itemList = Make<InventoryItemList>("Items");
        Display.m_itemList.m_inventoryItems = items;
        Display.m_itemDisplayPrefab = idi;
        Display.m_itemSlots = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Slot i sits at x = -100 + 100 * i, so slot 0 is at (-100, -300) and slot 1 at (0,
            // -300); the tests tap and drag from these points.
            InventoryButton slot = Play.Box<InventoryButton>("Slot" + i, -100 + 100 * i, -300, 0, 80);
            slot.m_slotNumber = i;
            Display.m_itemSlots[i] = slot.gameObject;
        }
        Display.m_inventoryItemCursorFollower = Visible(new GameObject("Cursor")).gameObject.AddComponent<CursorFollower>();
        Display.m_inventoryScrollLeft = Play.Box<InventoryScrollButton>("Left", -200, -300, 0, 80);
        Display.m_inventoryScrollRight = Play.Box<InventoryScrollButton>("Right", 100, -300, 0, 80);
        foreach (InventoryScrollButton b in new[] { Display.m_inventoryScrollLeft, Display.m_inventoryScrollRight })
        {
            b.m_sprite = Visible(b.gameObject);
            // Left scrolls the view by -1 item and right by +1.
            b.m_adjustment = b.name == "Left" ? -1 : 1;
        }
        Display.m_cancelItemSound = new AudioClip("cancel", 1);
        // One step after TurnOn lets the display fill its slots before the caller asserts
        // anything.
        InventoryDisplay.TurnOn();
        UnityHost.Step();
    }

    /// <summary> The shown entry of an item. </summary>
    public static InventoryDisplayItem Shown(InventoryItem item) =>
        (InventoryDisplayItem)System.Array.Find(Object.FindObjectsOfType(typeof(InventoryDisplayItem)), o => ((InventoryDisplayItem)o).Item == item);
}

public class InventoryTests
{
    [Fact]
    public void ShowsCountsSelectsUsesCancelsPicksUpAndScrolls()
    {
        Play.World();
        StateBool gotKey = Bar.Make<StateBool>("gotKey"), gotCoin = Bar.Make<StateBool>("gotCoin"), gotLamp = Bar.Make<StateBool>("gotLamp");
        StateInt gems = Bar.Make<StateInt>("gems"), sought = Bar.Make<StateInt>("gemsSought");
        // State comes before the items and the bar, so the variables they read are registered on
        // the test profile.
        Bar.State(gotKey, gotCoin, gotLamp, gems, sought);
        InventoryItem key = Bar.Item("Key", gotKey), gem = Bar.Item("Gem"), coin = Bar.Item("Coin", gotCoin), lamp = Bar.Item("Lamp", gotLamp);
        // The gem has no bool enabler: gems gives its count and sought gives the total shown under
        // it.
        gem.m_intEnablers = new[] { gems };
        gem.m_intSeekers = new[] { sought };
        // The door accepts only the key, and its queue holds a single Mark whose Runs counts how
        // often that queue starts.
        ItemClickLauncher door = Play.Box<ItemClickLauncher>("Door", 200, 0, 0, 100);
        door.gameObject.AddComponent<MetaState>().Reset();
        door.m_item = key;
        door.m_info[0].val = true;
        door.m_actionQueue = door.gameObject.AddComponent<ActionQueue>();
        door.m_actionQueue.m_actions = new[] { door.gameObject.AddComponent<Mark>() };
        // The parade holds the lamp, sets gotLamp, and starts with its sprite showing the lamp
        // icon.
        ItemParade parade = Play.Box<ItemParade>("Parade", 300, 300, 0, 0);
        parade.m_items = new[] { lamp };
        parade.m_itemVars = new[] { gotLamp };
        parade.m_sprites = new[] { Bar.Visible(parade.gameObject) };
        parade.m_sprites[0].SetSpriteUV(lamp.m_icon);
        Bar bar = new Bar(key, gem, coin, lamp);
        InventoryDisplay inv = bar.Display;
        Assert.Null(Bar.Shown(key));
        gotKey.Value = true;
        gems.Value = 1;
        sought.Value = 3;
        gotCoin.Value = true;
        UnityHost.Step();
        // The key shows its icon with no count, and the gem shows 1 over 3. The coin is also
        // enabled and has an entry, but with only two slots the key and gem hold the icons.
        Assert.Equal(key.m_icon, Bar.Shown(key).m_icon.GetSpriteUV());
        Assert.Null(Bar.Shown(key).m_numeratorSprite.GetSpriteUV());
        Assert.Equal(bar.Digits[1], Bar.Shown(gem).m_numeratorSprite.GetSpriteUV());
        Assert.Equal(bar.Digits[3], Bar.Shown(gem).m_denominatorSprite.GetSpriteUV());
        Assert.Null(Bar.Shown(coin).m_icon.GetSpriteUV());

        // Holding the mouse on slot 0 selects the key: the cursor follower takes its icon and the
        // tooltip its name.
        UnityHost.SetMouse(Play.At(-100, -300), true);
        UnityHost.Step();
        Assert.Equal(key, InventoryDisplay.CurrentlySelectedItem);
        Assert.Equal(key.m_icon, inv.m_inventoryItemCursorFollower.GetComponent<Sprite>().GetSpriteUV());
        Assert.Equal("Key", bar.Tab.m_tooltipTextMesh.Text);
        // Tapping the selected slot again deselects the item and hides the follower; 2 s later the
        // tooltip text is empty.
        Play.Tap(-100, -300);
        Assert.Null(InventoryDisplay.CurrentlySelectedItem);
        Assert.False(inv.m_inventoryItemCursorFollower.gameObject.active);
        UnityHost.Run(2);
        Assert.Equal("", bar.Tab.m_tooltipTextMesh.Text);
        // Dropping the key on the door at (200, 0) runs the door's queue once, with no cancel
        // sound.
        Play.Drag(new Vector2(-100, -300), new Vector2(200, 0));
        Assert.Equal(1, door.GetComponent<Mark>().Runs);
        Assert.False(Play.Playing(inv.m_cancelItemSound));
        // Dropping on empty space at (0, 200) cancels the drag: the queue does not run, the
        // selection clears, the cancel sound plays and a pickup actor for the key appears.
        Play.Drag(new Vector2(-100, -300), new Vector2(0, 200));
        Assert.Equal(1, door.GetComponent<Mark>().Runs);
        Assert.Null(InventoryDisplay.CurrentlySelectedItem);
        Assert.True(Play.Playing(inv.m_cancelItemSound));
        Assert.NotNull(Play.Named("Inventory Pickup Actor Key"));

        // The parade sets gotLamp and clears its own sprite, and the lamp's entry stays blank
        // while its pickup actor travels. After 0.5 s the actor is between y -299 and 299, and
        // within 3 s more it is gone and the lamp's icon shows.
        ItemParade.StartItemParade();
        UnityHost.Step();
        Assert.True(gotLamp.Value);
        Assert.Null(parade.m_sprites[0].GetSpriteUV());
        Assert.Null(Bar.Shown(lamp).m_icon.GetSpriteUV());
        Transform actor = Play.Named("Inventory Pickup Actor Lamp");
        UnityHost.Run(0.5f);
        Assert.InRange(actor.position.y, -299, 299);
        UnityHost.Run(3);
        Assert.Null(Play.Named("Inventory Pickup Actor Lamp"));
        Assert.Equal(lamp.m_icon, Bar.Shown(lamp).m_icon.GetSpriteUV());
        // The lamp's arrival leaves the view at its end, so the right button is hidden. One tap on
        // the left button shifts the view by one, which drops the lamp and brings back the gem.
        Assert.True(inv.m_inventoryScrollRight.Hidden);
        Play.Tap(-200, -300);
        Assert.False(inv.m_inventoryScrollRight.Hidden);
        Assert.Null(Bar.Shown(lamp).m_icon.GetSpriteUV());
        Assert.Equal(gem.m_icon, Bar.Shown(gem).m_icon.GetSpriteUV());
        // The seeker is cleared before gems falls to 0 and then rises to 2; after one step the
        // gem's entry shows neither an icon nor a count.
        sought.Value = 0;
        gems.Value = 0;
        gems.Value = 2;     // back again, past the slots
        UnityHost.Step();
        Assert.Null(Bar.Shown(gem).m_icon.GetSpriteUV());
        Assert.Null(Bar.Shown(gem).m_numeratorSprite.GetSpriteUV());
    }
}
