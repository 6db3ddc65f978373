using System.Linq;
using UnityEngine;
using Xunit;

public class HiddenObjectTests
{
    StateBoolArray m_found;
    StateBool m_gotLamp;
    HiddenObjectScene m_scene;
    HiddenObject[] m_objects;
    HiddenObjectLabel[] m_labels = new HiddenObjectLabel[3];
    Sprite[] m_strikeouts = new Sprite[3];
    Mark m_fanfare, m_after;
    HiddenObjectClickAbsorber m_absorber;

    /// <summary> A world with the inventory, state and profile, then the scene. </summary>
    void World()
    {
        Play.World();
        m_found = Bar.Make<StateBoolArray>("hoFound");
        m_gotLamp = Bar.Make<StateBool>("gotLamp");
        Bar.State(m_found, m_gotLamp);
        Build();
    }

    /// <summary> A cup and two bells to find, a fan or a hat picked by the seed; three labels, the last for the cup. </summary>
    void Build()
    {
        InventoryItem lamp = Bar.Item("Lamp");
        lamp.m_enablers = new[] { m_gotLamp };
        new Bar(lamp);
        m_scene = new GameObject("HO Scene").AddComponent<HiddenObjectScene>();
        HiddenObjectLabelList list = new GameObject("Labels").AddComponent<HiddenObjectLabelList>();
        for (int i = 0; i < 3; i++)
        {
            m_labels[i] = new GameObject("Label" + i).AddComponent<HiddenObjectLabel>();
            m_labels[i].m_text = m_labels[i].gameObject.AddComponent<PixelCorrectSpriteText>();
            m_strikeouts[i] = Bar.Visible(new GameObject("Strikeout" + i));
        }
        m_labels[2].m_name = "Cup";
        UnityHost.SetField(list, "m_labels", m_labels);
        UnityHost.SetField(list, "m_strikeouts", m_strikeouts);
        m_scene.m_normalLabelList = list;
        string[] names = { "Cup", "Bell", "Bell", "Fan", "Hat" };
        m_objects = new HiddenObject[5];
        for (int i = 0; i < 5; i++)
        {
            m_objects[i] = Play.Box<HiddenObject>(names[i], -400 + 200 * i, 0, 0, 80);
            m_objects[i].m_name = names[i];
            m_objects[i].animation.clip = new AnimationClip("found", 0.5f);
        }
        m_scene.m_requiredObjects = m_objects.Take(3).ToArray();
        m_scene.m_optionalObjects = m_objects.Skip(3).ToArray();
        m_scene.m_hintPrefab = UnityHost.Prefab("Hint");
        m_scene.m_hidingAnimation = m_scene.gameObject.AddComponent<Animation>();
        m_scene.m_hoFindingSounds = new[] { new AudioClip("found", 1) };
        m_scene.m_objectsFoundVar = m_found;
        m_fanfare = new GameObject("Fanfare").AddComponent<Mark>();
        m_after = m_fanfare.gameObject.AddComponent<Mark>();
        m_scene.m_fanfareActionQueue = m_fanfare.gameObject.AddComponent<ActionQueue>();
        m_scene.m_fanfareActionQueue.m_actions = new ActionQueueElement[] { m_fanfare };
        m_scene.m_actionQueue = new GameObject("After").AddComponent<ActionQueue>();
        m_scene.m_actionQueue.m_actions = new ActionQueueElement[] { m_after };
        PinchZoom zoom = m_scene.gameObject.AddComponent<PinchZoom>();
        zoom.m_target = new GameObject("Picture").transform;
        zoom.m_panBoundaryAdjustment = new RectOffset();
        ItemParade parade = new GameObject("Parade").AddComponent<ItemParade>();
        parade.m_items = new[] { lamp };
        parade.m_itemVars = new[] { m_gotLamp };
        parade.m_sprites = new[] { Bar.Visible(parade.gameObject) };
        m_absorber = Play.Box<HiddenObjectClickAbsorber>("Absorber", 0, 0, 10, 2000);
        m_absorber.m_heatLossRate = 0.1f;
        m_absorber.emitter = m_absorber.gameObject.AddComponent<ParticleEmitter>();
        m_absorber.clickypantsCursor = Bar.Visible(new GameObject("Cursor"));
        UnityHost.Step();
    }

    HiddenObject[] Chosen { get { return m_objects.Where(o => o && o.gameObject.active && o.ChosenIndex >= 0).ToArray(); } }

    string Picks { get { return string.Join(",", Enumerable.Range(0, 5).Where(i => m_objects[i] && (m_objects[i].ChosenIndex >= 0 || !m_objects[i].gameObject.active))); } }

    string Labels { get { return string.Join("|", m_labels.Select(l => l.m_text.Text)); } }

    void Find(HiddenObject o)
    {
        Play.Tap(o.transform.position.x, o.transform.position.y);
        System.Console.WriteLine("DBGF " + o.name + o.transform.position + HybridInput.LastHovered + o.gameObject.layer);
        UnityHost.Run(3);
    }

    [Fact]
    public void PicksBySeedFindsRestoresAndFinishes()
    {
        World();
        HiddenObject[] chosen = Chosen;
        string picks = Picks;
        Assert.Equal(4, chosen.Length);
        Assert.Equal("Cup", m_labels[2].m_text.Text);
        Assert.Contains("Bell (2)", Labels);
        Assert.True(InventoryDisplay.Hidden);

        HintStatus.RegisteredHintUser.OnHintRequest();
        Transform hint = Play.Named("Hint(Clone)");
        Assert.Contains(chosen, o => o.transform.position.x == hint.position.x);

        HiddenObject first = m_objects[1];
        Play.Tap(first.transform.position.x, first.transform.position.y);
        Assert.True(Play.Playing(m_scene.m_hoFindingSounds[0]));
        Assert.True(first.animation["found"].enabled);
        UnityHost.Run(3);
        Assert.False(first.gameObject.active);
        Assert.Equal(1, m_found.Value.Count(f => f));
        Assert.DoesNotContain("Bell (2)", Labels);
        Assert.Contains("Bell", Labels);
        Assert.DoesNotContain(m_strikeouts, s => s.renderer.enabled);

        string labels = Labels;
        foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
        {
            if (t.parent == null && t.name != "State" && t.name != "Camera" && t.name != "Input") Object.Destroy(t.gameObject);
        }
        UnityHost.Step();
        ProfileManager.CurrentProfile = ProfileManager.CurrentProfile;
        Build();
        Assert.Equal(picks, Picks);
        Assert.Equal(3, Chosen.Length);
        Assert.Equal(labels, Labels);

        foreach (HiddenObject o in Chosen) Find(o);
        System.Console.WriteLine("DBG " + Labels + string.Join(",", m_strikeouts.Select(s => s.renderer.enabled + "" + s.m_rightBorder)) + string.Join(",", m_objects.Select(o => o.gameObject.active + "" + o.ChosenIndex)) + m_fanfare.Runs);
        Assert.All(m_strikeouts, s => Assert.True(s.renderer.enabled));
        Assert.Equal(1, m_fanfare.Runs);
        Assert.Equal(1, m_after.Runs);
        Assert.False(InventoryDisplay.Hidden);
        Assert.True(m_gotLamp.Value);
        Assert.Empty(m_found.Value);
    }

    [Fact]
    public void TooManyMissesBlockClicksForAWhile()
    {
        World();
        for (int i = 0; i < 3; i++) Play.Tap(0, 300);
        HiddenObject cup = m_objects[0];
        Play.Tap(cup.transform.position.x, 0);
        UnityHost.Step();
        Assert.True(cup.gameObject.active);
        Assert.True(m_absorber.clickypantsCursor.renderer.enabled);
        UnityHost.Run(4);
        Assert.False(m_absorber.clickypantsCursor.renderer.enabled);
        Find(cup);
        Assert.False(cup.gameObject.active);
    }
}

