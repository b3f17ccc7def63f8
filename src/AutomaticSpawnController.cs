/*
 * Spawns computer-controlled stickmen inside this RectTransform by cloning its first child as a
 * template. Each clone is placed at a random spot that tries to avoid the other active stickmen,
 * and its weapon comes from a table keyed by level or by score. Start triggers the first spawn.
 * After that, each clone's death listener raises the die events, increments score and schedules
 * the next spawn two seconds later, so spawning runs as a chain. Optional flags make clones patrol
 * between move points or, in guide mode, keep the template position and lose their shooting
 * controller. The template, score and move-point transform are shared by every spawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;

public class AutomaticSpawnController : MonoBehaviour
{
    /// <summary>
    /// Template taken from child 0 in Awake; every spawn clones it, so changes to it (see
    /// superHealth) affect all later clones.
    /// </summary>
    private Transform automaticStickarcher;
    [System.NonSerialized]
    public int score = 0;

    /// <summary>
    /// Raised with the dead clone's character before the next spawn is scheduled.
    /// </summary>
    public StickmanDieEvent dieEvent = new StickmanDieEvent();

    [Serializable]
    public class StickmanDieEvent : UnityEvent<StickmanArcherCharacter>
    {

    }

    /// <summary>
    /// One transform reused by every moving clone; each spawn overwrites its x position.
    /// </summary>
    private Transform moveableStickmanPoint;

    public bool isStickmanMove;

    private Transform currentStickman;

    public bool forGuide;

    public UnityEvent onAStickmanDie = new UnityEvent();

    /// <summary>
    /// Position the latest clone had straight after Instantiate, before any random placement, so
    /// setOriginPosition can move it back there.
    /// </summary>
    private Vector3 originPosition = Vector3.zero;

    private void Awake()
    {
        automaticStickarcher = transform.GetChild(0);
    }

    private void Start()
    {
        moveableStickmanPoint = transform.Find("StickmanMovePoint");
        // Invoke with zero delay still runs on a later frame rather than inside Start.
        Invoke("spawnStickarcher", 0);
    }

    private void spawnStickarcher()
    {
        RectTransform spawner = GetComponent<RectTransform>();
        RectTransform templateRect = automaticStickarcher.GetComponent<RectTransform>();

        // Candidate is in world space and already inset by half the template size, so the template
        // fits inside the spawner.
        Vector3 randomPosition = getRandomPosition(spawner, templateRect);

        RectTransform[] allArcher = allStickman(transform);

        // At most 10 retries; if every candidate overlaps, the last one is used anyway.
        int limit = 0;
        while (isOverlap(randomPosition, templateRect, allArcher) && limit < 10)
        {
            limit++;
            randomPosition = getRandomPosition(spawner, templateRect);
        }

        //Create New Archer
        Transform newStickmanTransform = Instantiate(automaticStickarcher, transform, false);
        StickmanUpdater newStickmanUpdater = newStickmanTransform.GetComponentInChildren<StickmanUpdater>(true);


        int[] automaticStickmanChoose = getAutomaticStickmanSpawnID(score);
        // The table is indexed by score modulo its length, even in level mode. With {6, -1}, an
        // even score picks weapon 6 and an odd score gets -1.
        int randomIndex = automaticStickmanChoose[score % automaticStickmanChoose.Length];
        if (randomIndex < 0)
        {
            // A negative entry means a uniformly random weapon index.
            randomIndex = UnityEngine.Random.Range(0, WeaponPref.weapons.Length);
        }

        newStickmanUpdater.stickmanName = WeaponPref.weapons[randomIndex].resourceName;
        newStickmanTransform.gameObject.SetActive(true);
        originPosition = newStickmanTransform.position;
        if (!forGuide)
        {
            // Subtracting the world-space offset of the rect centre places the clone's rect centre
            // on the chosen point rather than its pivot.
            newStickmanTransform.position = randomPosition - transform.TransformVector(templateRect.rect.center);
        }
        else
        {
            // Guide mode keeps the clone at the template position and removes its AI controller,
            // so it never shoots.
            Destroy(newStickmanTransform.GetComponentInChildren<AutomaticStickmanController>(true));
        }

        // Order on death: the level enemy counter, then dieEvent, then cleanup and the next spawn.
        newStickmanUpdater.onDie.AddListener(() =>
        {
            if (LvLSelectManager.IsLvLMode())
            {
                LvLManager.EnermyNumber++;
            }
            dieEvent.Invoke(newStickmanUpdater.stickman);
            oldStickarcherDie(newStickmanTransform);
        });

        if (isStickmanMove)
        {
            // Patrol is added to the child holding StickmanUpdater, moving at speed 120 back and
            // forth between the move points.
            MovableObject moveableStickmanController = newStickmanUpdater.gameObject.AddComponent<MovableObject>();
            moveableStickmanController.speed = 120;
            moveableStickmanController.loopType = iTween.LoopType.pingPong;
            Transform points = moveableStickmanPoint;
            // Aligns the shared move points with the new clone's x so the patrol stays in its
            // column.
            points.position = new Vector3(newStickmanUpdater.transform.position.x, points.position.y, points.position.z);
            moveableStickmanController.points = points;
        }

        currentStickman = newStickmanTransform;


    }

    /// <summary>
    /// Maps the selected level (in level mode) or score (otherwise) to weapon indices in bands of
    /// five. For example, score 12 falls in the band up to 15 and gives {4}. Values above 50 give
    /// {-1}, which means a random weapon.
    /// </summary>
    public int[] getAutomaticStickmanSpawnID(int score)
    {
        if (LvLSelectManager.IsLvLMode())
        {
            if (LvLSelectManager.SelectLvL <= 5)
            {
                return new int[] { 0 } ;
            }else if (LvLSelectManager.SelectLvL <= 10)
            {
                return new int[] { 3};
            }
            else if (LvLSelectManager.SelectLvL <= 15)
            {
                return new int[] { 4};
            }
            else if (LvLSelectManager.SelectLvL <= 20)
            {
                return new int[] { 2};
            }
            else if (LvLSelectManager.SelectLvL <= 25)
            {
                return new int[] { 1 };
            }
            else if (LvLSelectManager.SelectLvL <= 30)
            {
                return new int[] { 6, -1};
            }
            else if (LvLSelectManager.SelectLvL <= 35)
            {
                return new int[] { 7, -1 };
            }
            else if (LvLSelectManager.SelectLvL <= 40)
            {
                return new int[] { 5, -1};
            }
            else if (LvLSelectManager.SelectLvL <= 45)
            {
                return new int[] { 6, -1};
            }
            else if (LvLSelectManager.SelectLvL <= 50)
            {
                return new int[] { 5, -1};
            }
            else
            {
                return new int[] { -1 };
            }
        }
        else
        {
            if (score <= 5)
            {
                return new int[] { 0 };
            }
            else if (score <= 10)
            {
                return new int[] { 3 };
            }
            else if (score <= 15)
            {
                return new int[] { 4 };
            }
            else if (score <= 20)
            {
                return new int[] { 2};
            }
            else if (score <= 25)
            {
                return new int[] { 1 };
            }
            else if (score <= 30)
            {
                return new int[] { 6, -1 };
            }
            else if (score <= 35)
            {
                return new int[] { 7, -1 };
            }
            else if (score <= 40)
            {
                return new int[] { 5, -1 };
            }
            else if (score <= 45)
            {
                return new int[] { 6, -1 };
            }
            else if (score <= 50)
            {
                return new int[] { 5, -1 };
            }
            else
            {
                return new int[] { -1 };
            }
        }
    }

    /// <summary>
    /// Has no effect until something has been spawned; only the latest clone is moved.
    /// </summary>
    public void setOriginPosition()
    {
        if (currentStickman == null)
        {
            return;
        }
        currentStickman.position = originPosition;
    }

    /// <summary>
    /// Scans this object's own children and keeps only active ones carrying StickmanUpdater.
    /// </summary>
    private RectTransform[] allStickman(Transform spawner)
    {
        var result = new List<RectTransform>();
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            RectTransform child = gameObject.transform.GetChild(i).GetComponent<RectTransform>();
            if (child.GetComponent<StickmanUpdater>() && child.gameObject.activeSelf)
            {
                result.Add(child);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// Returns one entry per direct child; a child without a RectTransform yields null in its slot.
    /// </summary>
    public static RectTransform[] getChildrens(Transform gameObject)
    {
        RectTransform[] result = new RectTransform[gameObject.transform.childCount];
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            result[i] = gameObject.transform.GetChild(i).GetComponent<RectTransform>();
        }
        return result;
    }

    /// <summary>
    /// True as soon as any listed rect intersects the candidate.
    /// </summary>
    private bool isOverlap(Vector3 position, RectTransform archerRectTransform, RectTransform[] otherRectTransform)
    {
        foreach (RectTransform other in otherRectTransform)
        {
            if (isOverlap(position, archerRectTransform, other))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Axis-aligned box test in world space, where touching edges count as overlap.
    /// </summary>
    private bool isOverlap(Vector3 position, RectTransform archerRectTransform, RectTransform anotherRectTransform)
    {
        // The candidate's corners are its rect corners turned into world-space offsets and added
        // to the candidate position.
        Vector2 archerMin = position + archerRectTransform.TransformVector(archerRectTransform.rect.min);
        Vector2 archerMax = position + archerRectTransform.TransformVector(archerRectTransform.rect.max);

        // The existing stickman's corners are converted as points, since it already has a real
        // position.
        Vector2 anotherMin = anotherRectTransform.TransformPoint(anotherRectTransform.rect.min);
        Vector2 anotherMax = anotherRectTransform.TransformPoint(anotherRectTransform.rect.max);

        return archerMax.x >= anotherMin.x && archerMin.x <= anotherMax.x && archerMax.y >= anotherMin.y && archerMin.y <= anotherMax.y;
    }

    /// <summary>
    /// Picks a uniformly random world point whose distance from every spawner edge is at least half
    /// the archer size. For a spawner 800 wide and an archer 100 wide, x ranges over the inner 700.
    /// </summary>
    private Vector2 getRandomPosition(RectTransform rectTransform, RectTransform archerRectTransform)
    {
        //Random
        Vector3 archerSize = rectTransform.TransformVector(archerRectTransform.rect.size / 2f);
        Vector2 min = rectTransform.TransformPoint(rectTransform.rect.min) + archerSize;
        Vector2 max = rectTransform.TransformPoint(rectTransform.rect.max) - archerSize;
        return new Vector2(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y));
    }

    //handle stickman die
    private void oldStickarcherDie(Transform archer)
    {
        // Patrol and its running iTween animations are removed so the dead body stops moving.
        if (archer.GetComponentInChildren<MovableObject>(true) != null)
        {
            Destroy(archer.GetComponentInChildren<MovableObject>(true));
            foreach (var iTween in archer.GetComponentsInChildren<iTween>(true))
            {
                Destroy(iTween);
            }
        }

        onAStickmanDie.Invoke();
        score++;
        // Next clone appears two seconds after each death.
        Invoke("spawnStickarcher", 2);


    }

    /// <summary>
    /// Raises the template's health scale once, only while it is exactly 1, and reports whether it
    /// did. All later clones inherit the raised value.
    /// </summary>
    public bool superHealth(float mul = 1.5f)
    {
        var updater = automaticStickarcher.GetComponentInChildren<StickmanUpdater>(true);
        if (updater.healthScale == 1)
        {
            updater.healthScale = mul;
            return true;
        }
        return false;
    }
}
