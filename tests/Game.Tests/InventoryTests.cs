using System.Collections;
using UnityEngine;
using Xunit;

/// <summary> Counts its runs: what an action queue did. </summary>
class Mark : Action
{
    public int Runs;
    protected override IEnumerator _StartAction() { Runs++; yield break; }
}

/// <summary> The inventory bar as a game scene holds it: two slots, scroll buttons, tab, cursor follower, state and profile. </summary>
class Bar
{
    public InventoryDisplay Display;
    public InventoryScrollButton Left, Right;
    public InventoryTab Tab;
    public SpriteUV[] Digits = new SpriteUV[10];

    public static T Make<T>(string name) where T : ScriptableObject
    {
        T t = ScriptableObject.CreateInstance<T>();
        t.name = name;
        return t;
    }

    public static InventoryItem Item(string name)
    {
        InventoryItem item = Make<InventoryItem>(name);
        item.m_name = name;
        item.m_icon = Make<SpriteUV>(name + " icon");
        item.m_icon.size = new Vector2(1, 1);
        return item;
    }

    public static Sprite Visible(GameObject g)
    {
        g.AddComponent<MeshRenderer>();
        return g.AddComponent<Sprite>();
    }

    public static StateManager State(params StateVariable[] vars)
    {
        StateManager state = new GameObject("State").AddComponent<StateManager>();
        UnityHost.SetField(state, "m_variables", vars);
        ProfileManager.UseTestProfile();
        return state;
    }

    public Bar(params InventoryItem[] items)
    {
        for (int i = 0; i < Digits.Length; i++) Digits[i] = Make<SpriteUV>(i.ToString());
        GameObject prefab = UnityHost.Prefab("Item", typeof(InventoryDisplayItem));
        InventoryDisplayItem idi = prefab.GetComponent<InventoryDisplayItem>();
        Sprite[] parts = new Sprite[4];
        for (int i = 0; i < 4; i++)
        {
            parts[i] = UnityHost.Prefab("part" + i, typeof(Sprite)).GetComponent<Sprite>();
            parts[i].transform.parent = prefab.transform;
        }
        idi.m_icon = parts[0]; idi.m_numeratorSprite = parts[1]; idi.m_denominatorSprite = parts[2]; idi.m_separatorSprite = parts[3];
        idi.m_numeratorAlonePos = idi.m_numeratorWithDenomPos = prefab.transform;
        idi.m_quantitySpriteUVs = Digits;

        Tab = new GameObject("Tab").AddComponent<InventoryTab>();
        Tab.m_tooltipTextMesh = new GameObject("Tip").AddComponent<PixelCorrectSpriteText>();
        Tab.m_tooltipTextMesh.gameObject.AddComponent<MeshRenderer>();
        Tab.m_tooltipBacking = Visible(new GameObject("Backing"));
        Tab.m_touchScreenTooltipActiveTime = 1;
        Tab.m_tooltipFadeOutTime = 0.5f;

        Display = new GameObject("Inventory").AddComponent<InventoryDisplay>();
        Display.m_itemList = Make<InventoryItemList>("Items");
        Display.m_itemList.m_inventoryItems = items;
        Display.m_itemDisplayPrefab = idi;
        Display.m_itemSlots = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            InventoryButton slot = Play.Box<InventoryButton>("Slot" + i, -100 + 100 * i, -300, 0, 80);
            slot.m_slotNumber = i;
            Display.m_itemSlots[i] = slot.gameObject;
        }
        Display.m_inventoryItemCursorFollower = Visible(new GameObject("Cursor")).gameObject.AddComponent<CursorFollower>();
        Left = Scroller(-200, -1);
        Right = Scroller(100, 1);
        Display.m_inventoryScrollLeft = Left;
        Display.m_inventoryScrollRight = Right;
        Display.m_cancelItemSound = new AudioClip("cancel", 1);
        InventoryDisplay.TurnOn();
        UnityHost.Step();
    }

    static InventoryScrollButton Scroller(float x, int adjustment)
    {
        InventoryScrollButton b = Play.Box<InventoryScrollButton>("Scroll" + adjustment, x, -300, 0, 80);
        b.m_sprite = Visible(b.gameObject);
        b.m_adjustment = adjustment;
        return b;
    }

    /// <summary> The shown entry of an item. </summary>
    public static InventoryDisplayItem Shown(InventoryItem item)
    {
        return (InventoryDisplayItem)System.Array.Find(Object.FindObjectsOfType(typeof(InventoryDisplayItem)), o => ((InventoryDisplayItem)o).Item == item);
    }
}

public class InventoryTests
{
    [Fact]
    public void ShowsCountsSelectsWithTooltipAndScrolls()
    {
        Play.World();
        StateBool gotKey = Bar.Make<StateBool>("gotKey"), gotCoin = Bar.Make<StateBool>("gotCoin");
        StateInt gems = Bar.Make<StateInt>("gems"), gemsSought = Bar.Make<StateInt>("gemsSought");
        Bar.State(gotKey, gotCoin, gems, gemsSought);
        InventoryItem key = Bar.Item("Key"), gem = Bar.Item("Gem"), coin = Bar.Item("Coin");
        key.m_enablers = new[] { gotKey };
        coin.m_enablers = new[] { gotCoin };
        gem.m_intEnablers = new[] { gems };
        gem.m_intSeekers = new[] { gemsSought };
        Bar bar = new Bar(key, gem, coin);
        Assert.Null(Bar.Shown(key));

        gotKey.Value = true;
        gems.Value = 1;
        gemsSought.Value = 3;
        gotCoin.Value = true;
        UnityHost.Step();
        Assert.Equal(key.m_icon, Bar.Shown(key).m_icon.GetSpriteUV());
        Assert.Null(Bar.Shown(key).m_numeratorSprite.GetSpriteUV());
        Assert.Equal(bar.Digits[1], Bar.Shown(gem).m_numeratorSprite.GetSpriteUV());
        Assert.Equal(bar.Digits[3], Bar.Shown(gem).m_denominatorSprite.GetSpriteUV());
        Assert.Null(Bar.Shown(coin).m_icon.GetSpriteUV());
        Assert.True(bar.Left.Hidden);
        Assert.False(bar.Right.Hidden);

        UnityHost.SetMouse(Play.Screen(-100, -300), true);
        UnityHost.Step();
        Assert.Equal(key, InventoryDisplay.CurrentlySelectedItem);
        Assert.True(bar.Display.m_inventoryItemCursorFollower.gameObject.active);
        Assert.Equal(key.m_icon, bar.Display.m_inventoryItemCursorFollower.GetComponent<Sprite>().GetSpriteUV());
        Assert.Equal("Key", bar.Tab.m_tooltipTextMesh.Text);
        UnityHost.SetMouse(Play.Screen(-100, -300), false);
        UnityHost.Step();
        Assert.Null(InventoryDisplay.CurrentlySelectedItem);
        Assert.False(bar.Display.m_inventoryItemCursorFollower.gameObject.active);
        Assert.False(Play.Playing(bar.Display.m_cancelItemSound));
        UnityHost.Run(2);
        Assert.Equal("", bar.Tab.m_tooltipTextMesh.Text);

        Play.Tap(100, -300);
        Assert.False(bar.Left.Hidden);
        Assert.True(bar.Right.Hidden);
        Assert.Null(Bar.Shown(key).m_icon.GetSpriteUV());
        Assert.Equal(coin.m_icon, Bar.Shown(coin).m_icon.GetSpriteUV());
    }

    [Fact]
    public void UsedOnItsLauncherRunsTheQueueElsewhereFliesBackAndPickupsFlyIn()
    {
        Play.World();
        StateBool gotKey = Bar.Make<StateBool>("gotKey"), gotLamp = Bar.Make<StateBool>("gotLamp");
        Bar.State(gotKey, gotLamp);
        InventoryItem key = Bar.Item("Key"), lamp = Bar.Item("Lamp");
        key.m_enablers = new[] { gotKey };
        lamp.m_enablers = new[] { gotLamp };
        ItemClickLauncher door = Play.Box<ItemClickLauncher>("Door", 200, 0, 0, 100);
        door.gameObject.AddComponent<MetaState>().Reset();
        door.m_item = key;
        door.m_info[0].val = true;
        door.m_actionQueue = door.gameObject.AddComponent<ActionQueue>();
        Mark used = door.gameObject.AddComponent<Mark>();
        door.m_actionQueue.m_actions = new ActionQueueElement[] { used };
        ItemParade parade = new GameObject("Parade").AddComponent<ItemParade>();
        parade.m_items = new[] { lamp };
        parade.m_itemVars = new[] { gotLamp };
        parade.m_sprites = new[] { Bar.Visible(new GameObject("Lamp")) };
        parade.m_sprites[0].SetSpriteUV(lamp.m_icon);
        parade.m_sprites[0].transform.position = new Vector3(300, 300, 0);
        gotKey.Value = true;
        Bar bar = new Bar(key, lamp);

        Play.Drag(new Vector2(-100, -300), new Vector2(200, 0));
        Assert.Equal(1, used.Runs);
        Assert.Null(InventoryDisplay.CurrentlySelectedItem);
        Assert.False(Play.Playing(bar.Display.m_cancelItemSound));

        Play.Drag(new Vector2(-100, -300), new Vector2(0, 200));
        Assert.Equal(1, used.Runs);
        Assert.Null(InventoryDisplay.CurrentlySelectedItem);
        Assert.True(Play.Playing(bar.Display.m_cancelItemSound));
        Assert.NotNull(Play.Named("Inventory Pickup Actor Key"));

        Assert.True(ItemParade.ItemParadeExists);
        ItemParade.StartItemParade();
        UnityHost.Step();
        Assert.True(gotLamp.Value);
        Assert.Null(parade.m_sprites[0].GetSpriteUV());
        Transform actor = Play.Named("Inventory Pickup Actor Lamp");
        Assert.Null(Bar.Shown(lamp).m_icon.GetSpriteUV());
        UnityHost.Run(0.5f);
        Assert.InRange(actor.position.y, -299, 299);
        UnityHost.Run(3);
        Assert.Null(Play.Named("Inventory Pickup Actor Lamp"));
        Assert.Equal(lamp.m_icon, Bar.Shown(lamp).m_icon.GetSpriteUV());
    }
}
