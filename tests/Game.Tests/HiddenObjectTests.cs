/*
 * Runs a hidden-object scene of five 80-unit boxes 200 apart on the x axis. The first three are
 * required and the last two optional. The test expects four to be chosen: the cup, both bells, and
 * one of the optional pair. Finding an object plays a sound and its found animation, then hides
 * it, records it in the found array and updates the labels. A rebuild after Play.Leave must
 * restore the same picks and labels. Three misses make the full-screen absorber block a find for a
 * while. Finishing runs both queues once, grants the lamp through the parade and clears the found
 * array.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HiddenObjectTests
{
    /// <summary>
    /// Created per test by Bar.State before Build and kept across Play.Leave.
    /// </summary>
    StateBoolArray m_found;
    StateBool m_gotLamp;
    HiddenObjectScene m_scene;
    HiddenObject[] m_objects = new HiddenObject[5];
    HiddenObjectLabel[] m_labels = new HiddenObjectLabel[3];
    Sprite[] m_strikeouts = new Sprite[3];
    Mark m_fanfare, m_after;
    /// <summary>
    /// The absorber is a full-screen box at z 10, behind the objects at z 0. A tap on an object
    /// hits the object, and any other tap hits the absorber.
    /// </summary>
    HiddenObjectClickAbsorber m_absorber;

    /// <summary> The inventory and the scene: a cup and two bells to find, a fan or a hat as the seed picks; three labels, the last the cup's. </summary>
    void Build()
    {
        // The lamp is tied to m_gotLamp. The parade below lists it, and the test expects m_gotLamp
        // true after the scene is finished.
        InventoryItem lamp = Bar.Item("Lamp", m_gotLamp);
        new Bar(lamp);
        m_scene = new GameObject("HO").AddComponent<HiddenObjectScene>();
        HiddenObjectLabelList list = m_scene.m_normalLabelList = new GameObject("Labels").AddComponent<HiddenObjectLabelList>();
        for (int i = 0; i < 3; i++)
        {
            m_labels[i] = new GameObject("Label").AddComponent<HiddenObjectLabel>();
            m_labels[i].m_text = m_labels[i].gameObject.AddComponent<PixelCorrectSpriteText>();
            m_strikeouts[i] = Bar.Visible(new GameObject("Strikeout"));
        }
        m_labels[2].m_name = "Cup";
        UnityHost.SetField(list, "m_labels", m_labels);
        UnityHost.SetField(list, "m_strikeouts", m_strikeouts);
        string[] names = { "Cup", "Bell", "Bell", "Fan", "Hat" };
        for (int i = 0; i < 5; i++)
        {
            // With index i the box sits at x -400 + 200·i, so the bell at index 1 is at x -200.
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
        m_scene.m_fanfareActionQueue = m_scene.gameObject.AddComponent<ActionQueue>();
        m_scene.m_fanfareActionQueue.m_actions = new[] { m_fanfare = m_scene.gameObject.AddComponent<Mark>() };
        m_scene.m_actionQueue = new GameObject("After").AddComponent<ActionQueue>();
        m_scene.m_actionQueue.m_actions = new[] { m_after = m_scene.m_actionQueue.gameObject.AddComponent<Mark>() };
        PinchZoom zoom = m_scene.gameObject.AddComponent<PinchZoom>();
        zoom.m_target = new GameObject("Picture").transform;
        zoom.m_panBoundaryAdjustment = new RectOffset();
        ItemParade parade = new GameObject("Parade").AddComponent<ItemParade>();
        parade.m_items = new[] { lamp };
        parade.m_itemVars = new[] { m_gotLamp };
        parade.m_sprites = new[] { Bar.Visible(parade.gameObject) };
        m_absorber = Play.Box<HiddenObjectClickAbsorber>("Absorber", 0, 0, 10, 2000);
        m_absorber.emitter = m_absorber.gameObject.AddComponent<ParticleEmitter>();
        m_absorber.clickypantsCursor = Bar.Visible(new GameObject("Cursor"));
        UnityHost.Step();
    }

    /// <summary>
    /// Objects still active with a non-negative ChosenIndex, i.e. chosen and not yet found. The `o
    /// &amp;&amp;` check drops destroyed objects.
    /// </summary>
    HiddenObject[] Chosen => m_objects.Where(o => o && o.gameObject.active && o.ChosenIndex >= 0).ToArray();
    /// <summary>
    /// Indices that are chosen or already hidden, so objects found before a rebuild still count.
    /// The string then compares equal before and after Play.Leave.
    /// </summary>
    string Picks => string.Join(",", Enumerable.Range(0, 5).Where(i => m_objects[i] && (m_objects[i].ChosenIndex >= 0 || !m_objects[i].gameObject.active)));
    string Labels => string.Join("|", m_labels.Select(l => l.m_text.Text));
    /// <summary>
    /// Taps the object's x on the y 0 row, then waits 3 seconds for the found animation and hiding
    /// to finish.
    /// </summary>
    void Find(HiddenObject o) { Play.Tap(o.transform.position.x, 0); UnityHost.Run(3); }

    [Fact]
    public void PicksBySeedFindsRestoresBlocksMissesAndFinishes()
    {
        Play.World();
        Bar.State(m_found = Bar.Make<StateBoolArray>("hoFound"), m_gotLamp = Bar.Make<StateBool>("gotLamp"));
        Build();
        string picks = Picks;
        // Three required objects plus one optional pick.
        Assert.Equal(4, Chosen.Length);
        Assert.Equal("Cup", m_labels[2].m_text.Text);
        Assert.Contains("Bell (2)", Labels);
        Assert.True(InventoryDisplay.Hidden);
        HintStatus.RegisteredHintUser.OnHintRequest();
        // The hint prefab is expected over one of the chosen objects.
        Assert.Contains(Chosen, o => o.transform.position.x == Play.Named("Hint(Clone)").position.x);

        HiddenObject bell = m_objects[1];
        // The sound and animation start on the tap itself. The bell is hidden only after the
        // 3-second wait.
        Play.Tap(-200, 0);
        Assert.True(Play.Playing(m_scene.m_hoFindingSounds[0]));
        Assert.True(bell.animation["found"].enabled);
        UnityHost.Run(3);
        Assert.False(bell.gameObject.active);
        Assert.Equal(1, m_found.Value.Count(f => f));
        // The merged "Bell (2)" label changes after one bell is found. No strikeout shows yet
        // because a bell remains.
        Assert.DoesNotContain("Bell (2)", Labels);
        Assert.DoesNotContain(m_strikeouts, s => s.renderer.enabled);

        string labels = Labels;
        Play.Leave();
        Build();
        Assert.Equal(picks, Picks);
        Assert.Equal(3, Chosen.Length);
        Assert.Equal(labels, Labels);
        // The objects are 80 tall on y 0, so taps at y 300 miss them all and hit the absorber.
        for (int i = 0; i < 3; i++) Play.Tap(0, 300);
        // After three misses this find is blocked, so three objects remain chosen. The absorber's
        // cursor shows and then hides again after two more seconds.
        Find(Chosen[0]);
        Assert.Equal(3, Chosen.Length);
        Assert.True(m_absorber.clickypantsCursor.renderer.enabled);
        UnityHost.Run(2);
        Assert.False(m_absorber.clickypantsCursor.renderer.enabled);
        foreach (HiddenObject o in Chosen) Find(o);
        Assert.All(m_strikeouts, s => Assert.True(s.renderer.enabled));
        Assert.Equal(1, m_fanfare.Runs);
        Assert.Equal(1, m_after.Runs);
        Assert.False(InventoryDisplay.Hidden);
        Assert.True(m_gotLamp.Value);
        // Completing the scene leaves the found array empty.
        Assert.Empty(m_found.Value);
    }
}
