/*
 * Runs a hidden-object scene as a singleton reached through static methods. Start chooses the
 * findable set: every required object, plus seeded, shuffled optional ones until every label has a
 * name. It then fills the labels and replays progress saved in m_objectsFoundVar. A tap leads to
 * the GetObject coroutine, which plays the pickup, strikes the label, saves, runs any
 * HiddenObjectOnFound override or the standard flydown, and checks for completion. Once the found
 * count reaches the chosen count, TryFinishScene plays the ending and resets the saved flags.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

[AddComponentMenu("Activity/Hidden Object Scene/Hidden Object Scene")]
public class HiddenObjectScene : MonoBehaviour, IHintUser
{
    protected const float FlyAwayTime = 2f;
    protected const float StrikeoutTime = 0.5f;

    protected const float kOverlapRejectionThreshold = 16f;

    /// <summary>
    /// Set in Awake and cleared in OnDisable; every static entry point checks it first.
    /// </summary>
    protected static HiddenObjectScene m_instance;

    public static bool InHiddenObjectScene()
    {
        // Uses Unity's object-to-bool conversion, so a destroyed instance also reads as false.
        return m_instance;
    }

    /// Hint

    public static void GiveHOHint()
    {
        if (!m_instance)
        {
            Debug.LogError("GiveHOHint() called, but there is no HiddenObjectScene present and registered");

            return;
        }

        PinchZoom pinchZoom = m_instance.GetComponent<PinchZoom>();

        // Find the highest-ranking hidden object which has not yet been found
        for (int i = 0; i < m_instance.m_chosenObjects.Length; i++)
        {
            // SetFound sets ChosenIndex to -1, so this picks the first unfound object in the
            // shuffled order of m_chosenObjects.
            if (m_instance.m_chosenObjects[i].ChosenIndex >= 0)
            {
                HiddenObject hiddenObject = m_instance.m_chosenObjects[i];

                Sprite   hoSprite   = hiddenObject.GetComponent<Sprite>();
                MeshCollider hoCollider = hiddenObject.GetComponent<MeshCollider>();

                if (hoSprite != null &&
                    hoCollider != null &&
                    hoSprite.m_collisionPolygons != null &&
                    hoSprite.m_collisionPolygons.Length > 0)
                {
                    // The first point of the first collision polygon is in sprite-local space.
                    // TransformPoint puts the hint on the object's outline, whereas the else
                    // branch uses the transform position.
                    Vector2 collisionPoint = hoSprite.m_collisionPolygons[0].points[0];
                    Vector3 transformedCollisionPoint = hiddenObject.transform.TransformPoint(new Vector3(collisionPoint.x, collisionPoint.y, 0f));

                    GameObject hintProp = Instantiate(m_instance.m_hintPrefab,
                                                      new Vector3(transformedCollisionPoint.x, transformedCollisionPoint.y, -1000f),
                                                      Quaternion.identity) as GameObject;

                    pinchZoom.ZoomOut();
                    // Assigning a parent keeps the world position, so the hint stays on the object
                    // and then follows pinchZoom.m_target.
                    hintProp.transform.parent = pinchZoom.m_target;
                }
                else
                {
                    Vector3 position = hiddenObject.transform.position;
                    position.z = -1000f;

                    GameObject hintProp = Instantiate(m_instance.m_hintPrefab, position, Quaternion.identity) as GameObject;

                    pinchZoom.ZoomOut();
                    hintProp.transform.parent = pinchZoom.m_target;
                }

                // Gives only one hint per call; once every chosen object is found, the loop ends
                // without spawning anything.
                return;
            }
        }
    }

    /// Interface

    public static void GetObject(HiddenObject ho)
    {
        if (!m_instance)
        {
            Debug.LogError("GetObject() called, but there is no HiddenObjectScene present and registered");

            return;
        }

        // The coroutine runs on the scene, so deactivating the object at the end of its flydown
        // does not stop it.
        m_instance.StartCoroutine(m_instance._GetObject(ho));
    }

    public static void GetAllObjects()
    {
        if (!m_instance)
        {
            Debug.LogError("GetAllObjects() called, but there is no HiddenObjectScene present and registered");

            return;
        }

        m_instance._GetAllObjects();
    }

    /// Helper for custom HO child scripts

    public static Coroutine StandardItemFlydown(Transform tform)
    {
        if (!m_instance)
        {
            Debug.LogError("StandardItemFlydown called, but there is no HiddenObjectScene present and registered");

            return null;
        }

        // Lets HiddenObjectOnFound subclasses reuse the default flydown.
        return m_instance.StartCoroutine(m_instance.StandardItemFlydownCoroutine(tform));
    }

    /// IHintUser

    public HintMode GetHintMode()
    {
        return HintMode.HINT;
    }

    public HintUsageMode OnHintRequest()
    {
        GiveHOHint();
        return HintUsageMode.CONSUME;
    }

    /// Private

    protected void Awake()
    {
        m_instance = this;
    }

    protected void Start()
    {
        HintStatus.RegisteredHintUser = this;

        InventoryDisplay.TurnOff();

        // The two label lists are for big screens (old iPads) vs small screens (iPhones and new iPads).
        if (m_smallScreenLabelList != null && m_smallScreenLabelList != m_normalLabelList)
        {
            if (DisplayMetrics.LargeScreen)
            {
                m_currentLabelList = m_normalLabelList;
                m_smallScreenLabelList.gameObject.SetActiveRecursively(false);
                m_smallScreenBacking.gameObject.SetActiveRecursively(false);
            }
            else
            {
                m_currentLabelList = m_smallScreenLabelList;
                m_normalLabelList.gameObject.SetActiveRecursively(false);
                m_normalBacking.gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            m_currentLabelList = m_normalLabelList;
        }

        // All strikeouts start hidden; AnimateStrikeout reveals each one again.
        for (int i = 0; i < m_currentLabelList.Strikeouts.Length; i++)
        {
            m_currentLabelList.Strikeouts[i].renderer.enabled = false;
        }

        for (int i = 0; i < m_requiredObjects.Length; i++)
        {
            // Reset first, so any object not picked below keeps ChosenIndex -1 and is never
            // offered as a hint.
            m_requiredObjects[i].ChosenIndex = -1;
        }

        for (int i = 0; i < m_optionalObjects.Length; i++)
        {
            m_optionalObjects[i].ChosenIndex = -1;
        }

        HashSet<string>  names  = new HashSet<string>();
        List<HiddenObject> chosen = new List<HiddenObject>();

        for (int i = 0; i < m_requiredObjects.Length; i++)
        {
            // ChosenIndex is the position before the later shuffle, so this class only tests its
            // sign. names holds distinct PrettyNames, and that count is what is compared with the
            // label count.
            m_requiredObjects[i].ChosenIndex = chosen.Count;

            chosen.Add(m_requiredObjects[i]);
            names.Add(m_requiredObjects[i].PrettyName);
        }

        // A fixed seed makes both shuffles repeat on every visit, which the saved flags rely on
        // because they are indexed by position in m_chosenObjects.
        int seed = StateManager.HOSeed();
        System.Random rng = new System.Random(seed);

        // So that each player can be different
        for (int i = m_optionalObjects.Length; i > 1; i--)
        {
            // Fisher–Yates: with three objects, i = 3 swaps index 2 with a random index 0–2, then
            // i = 2 swaps index 1 with index 0 or 1.
            int j = rng.Next() % i;
            HiddenObject swap = m_optionalObjects[i - 1];
            m_optionalObjects[i - 1] = m_optionalObjects[j];
            m_optionalObjects[j] = swap;
        }

        if (m_isRedux)
        {
            // Reversing makes the loop below take optional objects from the other end of the same
            // shuffled order, giving a different subset for the same seed.
            System.Array.Reverse(m_optionalObjects);
        }

        List<HiddenObject> ignored = new List<HiddenObject>();

        // At least choose enough from the optional array to fill the labels
        for (int i = 0; i < m_optionalObjects.Length && names.Count < m_currentLabelList.Labels.Length; i++)
        {
            m_optionalObjects[i].ChosenIndex = chosen.Count;

            chosen.Add(m_optionalObjects[i]);
            names.Add(m_optionalObjects[i].PrettyName);
        }

        for (int i = 0; i < ignored.Count && names.Count < m_currentLabelList.Labels.Length; i++)
        {
            Debug.Log("Using " + ignored[i].name + " anyways");
            ignored[i].ChosenIndex = chosen.Count;

            chosen.Add(ignored[i]);
            names.Add(ignored[i].PrettyName);
        }

        m_chosenObjects = chosen.ToArray();

        // So that each player can be different
        rng = new System.Random(seed);
        // Re-seeded so this second shuffle is also repeatable; its order is the one that hints,
        // saved flags and labels follow.
        for (int i = m_chosenObjects.Length; i > 1; i--)
        {
            int j = rng.Next() % i;
            HiddenObject swap = m_chosenObjects[i - 1];
            m_chosenObjects[i - 1] = m_chosenObjects[j];
            m_chosenObjects[j] = swap;
        }

        int xtraLabels = 0;

        for (int i = 0; i < m_chosenObjects.Length; i++)
        {
            // Each chosen object adds its name to the label with that Name, once per object,
            // matching the Remove in SetFound.
            int idx = System.Array.FindIndex(m_currentLabelList.Labels, label => label.Name == m_chosenObjects[i].PrettyName);
            
            if (idx < 0)
            {
                // If not in the hard-coded list, make it the first extra
                idx = xtraLabels++;
            }

            m_currentLabelList.Labels[idx].Add(m_chosenObjects[i].PrettyName);
        }

        // An empty saved array means no progress yet, so one flag per chosen object is created.
        if (m_objectsFoundVar.Value.Length == 0)
        {
            m_objectsFoundVar.Value = new bool[m_chosenObjects.Length];
        }

        bool[] objectsFoundVarValue  = m_objectsFoundVar.Value;

        for (int i = 0; i < m_optionalObjects.Length; i++)
        {
            // Unchosen optional objects whose name is already listed are destroyed, so they cannot
            // be found. Unchosen ones with unlisted names stay, and a tap on them only logs a
            // warning in _GetObject.
            if (System.Array.IndexOf(m_chosenObjects, m_optionalObjects[i]) < 0 &&
                names.Contains(m_optionalObjects[i].PrettyName))
            {
                Destroy(m_optionalObjects[i].gameObject);
            }
        }

        for (int i = 0; i < m_chosenObjects.Length; i++)
        {
            // Replays saved finds: the object is struck off and hidden, and both counters advance
            // so completion counts it.
            if (objectsFoundVarValue[i])
            {
                SetFound(m_chosenObjects[i]);
                m_chosenObjects[i].gameObject.active = false;
                m_objectsClicked++;
                m_objectsFound++;
            }
        }

        for (int i = 0; i < m_currentLabelList.Labels.Length; i++)
        {
            m_currentLabelList.Labels[i].UpdateName();
        }

        // Runs now, so a scene whose saved flags are all true finishes at once.
        StartCoroutine(TryFinishScene());

        if (m_entrySFX)
        {
            AudioManager.PlaySFX(m_entrySFX);
        }
    }
    protected void OnDisable()
    {
        m_instance = null;

        HintStatus.RegisteredHintUser = null;

        InventoryDisplay.TurnOn();
    }

    protected IEnumerator _GetObject(HiddenObject ho)
    {
        bool isValidObject = false;
        for (int i = 0; i < m_chosenObjects.Length; i++)
        {
            if (m_chosenObjects[i] == ho)
            {
                isValidObject = true;
                break;
            }
        }

        if (!isValidObject)
        {
            Debug.LogWarning(ho.name + " is not in the list of findable objects but was found somehow anyways");

            yield break;
        }

        // Counted at tap time, before the pickup animation, while m_objectsFound advances only
        // after it; this lets lastObject be known at once.
        m_objectsClicked++;
        bool lastObject = (m_objectsClicked == m_chosenObjects.Length);

        if (lastObject)
        {
            HintStatus.RegisteredHintUser = null;

            // Held during the last object's pickup animation and released right after it.
            SkippableLockout.Add();
        }

        if (HiddenObjectOnFound.CheckPickupSoundOverride(ho))
        {
            AudioClip overrideSFX = HiddenObjectOnFound.GetPickupSoundOverride(ho);
            if (overrideSFX != null)
            {
                AudioManager.PlaySFX(overrideSFX, true);
            }
        }
        else
        {
            AudioManager.PlaySFX(m_hoFindingSounds, true);
        }

        // The ignore layer also tells _GetAllObjects that this object is already being found.
        ho.gameObject.layer = Layer.GetIgnore(ho.gameObject);
        Vector3 position = ho.transform.localPosition;
        position.z = -1000f;
        ho.transform.localPosition = position;

        ho.animation.Play();
        // Waits exactly the length of the object's default animation clip.
        yield return new WaitForSeconds(ho.animation.clip.length);

        if (lastObject)
        {
            SkippableLockout.Subtract();
        }

        SetFound(ho);

        bool interloped = false;

        if (HiddenObjectOnFound.Exists(ho))
        {
            // A registered HiddenObjectOnFound takes over after SetFound and is waited on; the
            // standard flydown is then skipped.
            yield return HiddenObjectOnFound.OnFound(ho);
            interloped = true;
        }

        m_objectsFound++;
        // Started separately, so the flydown below is not held up by the ending sequence.
        StartCoroutine(TryFinishScene());

        // If this HO has a script attached, let it control flydown/animation/sounds/etc.
        if (!interloped)
        {
            yield return StandardItemFlydown(ho.transform);
        }
    }

    protected IEnumerator TryFinishScene()
    {
        // Acts only when every chosen object is found; it is also called from Start and after each
        // find, so most calls do nothing.
        if (m_objectsFound == m_chosenObjects.Length)
        {
            SkippableLockout.Add();

            m_hidingAnimation.Play();

            if (m_fanfareActionQueue != null)
            {
                yield return m_fanfareActionQueue.StartActionQueue();
            }

            InventoryDisplay.TurnOn();

            if (ItemParade.ItemParadeExists)
            {
                ItemParade.StartItemParade();
            }

            if (m_actionQueue)
            {
                if (!ItemParade.ItemParadeExists)
                {
                    m_actionQueue.MakeCritical();
                }
                m_actionQueue.StartActionQueue();
            }

            SkippableLockout.Subtract();

            m_objectsFoundVar.Reset();
        }
    }

    protected void SetFound(HiddenObject ho)
    {
        ho.ChosenIndex = -1;

        int labelIdx = System.Array.FindIndex(m_currentLabelList.Labels, l => l.Name == ho.PrettyName);

        HiddenObjectLabel label = m_currentLabelList.Labels[labelIdx];
        label.Remove();

        // Animate the strikethrough
        if (label.UpdateName())
        {
            StartCoroutine(AnimateStrikeout(m_currentLabelList.Strikeouts[labelIdx]));
        }

        int hoIdx = System.Array.IndexOf(m_chosenObjects, ho);
        // The flag index is the position in the shuffled m_chosenObjects, and the profile is saved
        // on every find, including replays from Start.
        m_objectsFoundVar.Value[hoIdx] = true;

        ProfileManager.CurrentProfile.Save();
    }

    protected void _GetAllObjects()
    {
        for (int i = 0; i < m_chosenObjects.Length; i++)
        {
            // An object on the ignore layer is already being found
            if (m_chosenObjects[i].gameObject.active && m_chosenObjects[i].gameObject.layer != Layer.GetIgnore(m_chosenObjects[i].gameObject))
            {
                StartCoroutine(_GetObject(m_chosenObjects[i]));
            }
        }
    }

    protected IEnumerator AnimateStrikeout(Sprite strikeout)
    {
        if (!DisplayMetrics.LargeScreen && m_smallScreenBacking)
        {
            // On small screens the scroller first eases to the strikeout's parent, and this waits
            // for it before drawing.
            yield return m_smallScreenBacking.ScrollToShow(strikeout.transform.parent.localPosition);
        }

        strikeout.renderer.enabled = true;

        float endTime = Time.time + StrikeoutTime;

        while (Time.time < endTime)
        {
            // t is the fraction of time left: 0.25 s into the 0.5 s animation it is 0.5, so
            // m_rightBorder falls from 1 to 0.
            float t = (endTime - Time.time) / StrikeoutTime;
            strikeout.m_rightBorder = t;
            strikeout.SyncWithAtlas();
            yield return 1;
        }

        // Set exactly to 0 because the loop's last frame stops short of it.
        strikeout.m_rightBorder = 0f;
        strikeout.SyncWithAtlas();
    }

    protected IEnumerator StandardItemFlydownCoroutine(Transform ho)
    {
        float startTime = Time.time;
        Vector3 startPosition = ho.localPosition;

        /// Gather from left or right depending on initial position

        while (Time.time < startTime + FlyAwayTime)
        {
            // The side depends on the start x: an object at x = -50 turns toward +200 degrees
            // about z, and one at x = 50 toward -200.
            bool leftSide = startPosition.x < 0f;

            // Over FlyAwayTime the object eases toward local (0, -2000, 0), and it is deactivated
            // after the loop.
            float t = Mathfx.Cerp01(0f, 1f, (Time.time - startTime) / FlyAwayTime);

            ho.localPosition = Vector3.Lerp(startPosition, new Vector3(0f, -2000f, 0f), t);
            ho.localEulerAngles = Vector3.Lerp(Vector3.zero, Vector3.forward * (leftSide ? 200f : -200f), t);

            yield return 1;
        }

        ho.gameObject.active = false;
    }

    public HiddenObjectLabelList m_normalLabelList;
    public HiddenObjectLabelList m_smallScreenLabelList;
    protected HiddenObjectLabelList m_currentLabelList;

    public HOListTouchScroller m_smallScreenBacking;
    public Sprite m_normalBacking;

    public HiddenObject[] m_requiredObjects;
    public HiddenObject[] m_optionalObjects;

    public GameObject m_hintPrefab;

    public Animation m_hidingAnimation;
    public AudioClip[] m_hoFindingSounds;

    public StateBoolArray m_objectsFoundVar;

    public ActionQueue m_fanfareActionQueue;
    public ActionQueue m_actionQueue;

    public AudioClip m_entrySFX;

    public bool m_isRedux;

    protected HiddenObject[] m_chosenObjects;
    protected int m_objectsFound;
    protected int m_objectsClicked;

}
