/*
 * Runs the sheep-jumping rounds. It picks how many sheep to send and spawns them one per second at
 * InstancePosition, moving each to the barrier. The barrier's trigger plays a jump to
 * endJumpPosition, then a walk to nextPosition, then destroys the sheep. StageIndex 0 and 1 send
 * only prefab 0 or prefab 1. Any other stage sends one kind and then switches to the other kind at
 * switchIndex, recording each launch index by kind. Clicks on the woods and on ReloadBtn are
 * enabled once spawning ends. ReloadBtn calls Resset before DoStart to restart a round.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using UnityEngine;

public class CloudSheepJump : MonoBehaviour
{
    public GameObject[] Sheeps;
    public ReloadBtn rell;
    public Transform InstancePosition;
    private Randomizer getMaxSheepRandom;
    private Randomizer alterSheepRandom;
    private Randomizer alterIndexRandom;
    public int SheepIndex;
    [HideInInspector]
    public int MaxSheepIndex;
    public GameObject jumpBarrier;
    public Transform endJumpPosition;
    public Transform nextPosition;
    public int StageIndex;
    [HideInInspector]
    public int MaxNumberToRepeatStage;
    public SheepWoodJumps sheep;
    private int alterSheepindex;
    private int lastSheepindex;
    private int otherSheepindex;
    private int switchIndex;
    /// <summary>
    /// Holds the kinds already chosen for the current alternating round, so GetNumbers can pick a
    /// different second kind.
    /// </summary>
    private List<int> usedSheepindex = new List<int>();
    [HideInInspector]
    public List<int> whiteJumpedSheeps = new List<int>();
    [HideInInspector]
    public List<int> blackJumpedSheeps = new List<int>();
    /// <summary>
    /// While true, the next DoStart draws a fresh sheep count. DoStart clears it on use, so later
    /// calls replay the same MaxSheepIndex unless it is set back to true.
    /// </summary>
    public bool isUsed = true;

    private void Start()
    {
        getMaxSheepRandom = new Randomizer(1, 9, true);
        alterSheepRandom = new Randomizer(0, 1, true);
        alterIndexRandom = new Randomizer(4, 9, true);
        ColliderEventSystem colliderEvent = jumpBarrier.GetOrAddComponent<ColliderEventSystem>();
        colliderEvent.TriggerEntered += CloudSheepJump_TriggerEntered;
        // Must come after the randomizers above are created, because DoStart draws from them.
        DoStart();
    }

    private void CloudSheepJump_TriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("Sheep"))
        {
            Transform sheepTransform = other.gameObject.transform;
            // The sheep is snapped to a 50-degree tilt, then turned to -25 degrees over one second
            // while a 1.5-second arc of height 3.5 carries it.
            sheepTransform.rotation = Quaternion.Euler(0f, 0f, 50f);
            sheepTransform.DORotate(new Vector3(0f, 0f, -25f), 1f).SetEase(Ease.Linear);
            sheepTransform.DOJump(endJumpPosition.position, 3.5f, 0, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                sheepTransform.DOMove(nextPosition.position, 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Destroy(other.gameObject);
                });
                // Rotation is reset when the jump ends, while the one-second walk to nextPosition
                // runs; the sheep is destroyed only when that walk finishes.
                sheepTransform.rotation = Quaternion.identity;
            });
        }
    }

    public void DoStart()
    {
        // Each round starts by shrinking the woods to 0.8 and enabling their colliders.
        for (int i = 0; i < sheep.sheepWoods.Length; i++)
        {
            sheep.sheepWoods[i].transform.DOScale(0.8f, 0.5f).SetEase(Ease.OutBounce);
            sheep.sheepWoods[i].GetComponent<BoxCollider2D>().enabled = true;
        }
        if (StageIndex == 0)
        {
            SheepIndex = 0;
            if (isUsed)
            {
                isUsed = false;
                MaxSheepIndex = getMaxSheepRandom.getRandom(false);
            }
            Debug.Log("Vor sari " + MaxSheepIndex + " oi albe");
            StartCoroutine(SpawnSheep());
            return;
        }
        if (StageIndex == 1)
        {
            SheepIndex = 1;
            if (isUsed)
            {
                isUsed = false;
                MaxSheepIndex = getMaxSheepRandom.getRandom(false);
            }
            Debug.Log("Vor sari " + MaxSheepIndex + " oi negre");
            StartCoroutine(SpawnSheep());
            return;
        }
        // Any StageIndex other than 0 or 1 runs an alternating round. Its kinds and switch point
        // are drawn only when isUsed is true, so a replay keeps the same sequence.
        if (isUsed)
        {
            isUsed = false;
            // The list is cleared first so that only this round's first kind is excluded.
            usedSheepindex.Clear();
            MaxSheepIndex = alterIndexRandom.getRandom(false);
            alterSheepindex = alterSheepRandom.getRandom(false);
            usedSheepindex.Add(alterSheepindex);
            GetNumbers();
        }
        Debug.Log("Vor sari " + MaxSheepIndex + " oi alterate");
        StartCoroutine(SpawnAlterSheep());
    }

    public void Resset()
    {
        // Stops a spawn coroutine that is still running, so an older round does not keep launching
        // sheep next to the new one.
        StopAllCoroutines();
    }

    public IEnumerator SpawnSheep()
    {
        yield return new WaitForSeconds(0.5f);
        // After a half-second delay, one sheep is launched per second; for example, MaxSheepIndex
        // 4 launches at 0.5, 1.5, 2.5 and 3.5 seconds.
        for (int i = 0; i < MaxSheepIndex; i++)
        {
            LaunchSheep(SheepIndex);
            yield return new WaitForSeconds(1f);
        }
        // The woods grow back to full size 0.2 seconds apart, and clicks are enabled only after
        // that.
        for (int i = 0; i < sheep.sheepWoods.Length; i++)
        {
            sheep.sheepWoods[i].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(0.2f);
        }
        sheep.WoodClick = true;
        rell.canClick = true;
    }

    private void GetNumbers()
    {
        // Integer Random.Range excludes its upper bound, so rounds of up to 5 sheep switch kind
        // after 1 or 2 sheep.
        if (MaxSheepIndex <= 5)
        {
            switchIndex = Random.Range(1, 3);
        }
        else
        {
            int min = 0;
            if (MaxSheepIndex == 7 || MaxSheepIndex == 6)
            {
                min = Random.Range(2, 4);
            }
            else if (MaxSheepIndex >= 8)
            {
                min = Random.Range(3, 6);
            }
            // Example: MaxSheepIndex 7 with min 2 gives Range(2, 3) = 2, so sheep 0–1 are the
            // first kind and sheep 2–6 the second kind.
            switchIndex = Random.Range(min, MaxSheepIndex / 2);
        }
        // Redraws until the kind differs from alterSheepindex, which is the only entry in
        // usedSheepindex.
        do
        {
            otherSheepindex = alterSheepRandom.getRandom(false);
        }
        while (usedSheepindex.Contains(otherSheepindex));
        lastSheepindex = otherSheepindex;
    }

    public IEnumerator SpawnAlterSheep()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < MaxSheepIndex; i++)
        {
            int kind;
            if (i >= switchIndex)
            {
                // The last sheep uses lastSheepindex, which GetNumbers sets to the second kind.
                kind = i == MaxSheepIndex - 1 ? lastSheepindex : otherSheepindex;
            }
            else
            {
                kind = alterSheepindex;
            }
            LaunchSheep(kind);
            // Kind 0 is tallied as white and every other kind as black.
            if (kind == 0)
            {
                whiteJumpedSheeps.Add(i);
            }
            else
            {
                blackJumpedSheeps.Add(i);
            }
            yield return new WaitForSeconds(1f);
        }
        for (int i = 0; i < sheep.sheepWoods.Length; i++)
        {
            sheep.sheepWoods[i].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(0.2f);
        }
        sheep.WoodClick = true;
        rell.canClick = true;
        Debug.Log("Au sarit " + whiteJumpedSheeps.Count + " oi albe");
        Debug.Log("Au sarit " + blackJumpedSheeps.Count + " oi negre");
    }

    private void LaunchSheep(int kind)
    {
        // kind indexes Sheeps directly, so it must be within the array.
        GameObject spawned = Instantiate(Sheeps[kind], InstancePosition.position, Quaternion.identity);
        // The 0.1-second move drives the new sheep into the barrier trigger, which starts its
        // jump.
        spawned.transform.DOMove(jumpBarrier.transform.position, 0.1f).SetEase(Ease.Linear);
    }
}
