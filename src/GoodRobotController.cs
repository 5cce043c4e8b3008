using System;
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// A good robot at work: it goes by the middle point to its mountain, mines, carries the load the
/// same way back to the factory, lowers that factory's bar and lets the game check for a win, then
/// goes again until the bar is empty. A new order replaces the current trip. Meeting the attacking
/// bad robot, it destroys the attacker and itself.
/// </summary>
public class GoodRobotController : MonoBehaviour
{
    public MartianMountainController mountainToMine;
    public Transform middlePoint;
    public Transform factoryToDeliver;
    public Transform factoryToDeliverBar;

    /// <summary>
    /// The cargo child shown while loaded; 0 is empty.
    /// </summary>
    public int minedSequenceIndex;

    public ObjectSequence cargo;

    /// <summary>
    /// Seconds for each leg of the trip.
    /// </summary>
    public float moveTime = 1f;

    /// <summary>
    /// How much of the factory bar's x scale one load takes away.
    /// </summary>
    public float deliverAmount = 0.25f;

    /// <summary>
    /// How near the attacking bad robot must come for the two to destroy each other.
    /// </summary>
    public float fightRange = 0.75f;

    GatherResourceOnMars mainScript;

    void Awake()
    {
        mainScript = FindObjectOfType<GatherResourceOnMars>();
    }

    void Update()
    {
        GameObject enemy = mainScript.currentBadRobot;
        if (mainScript.isEnd || enemy == null || Vector3.Distance(enemy.transform.position, transform.position) > fightRange)
        {
            return;
        }
        mainScript.DestroyEnemy();
        mainScript.RemoveGoodRobotFromList(gameObject);
        transform.DOKill();
        Destroy(gameObject);
    }

    public void StartWorking()
    {
        // Also stops the factory's parking move or the trip under way.
        transform.DOKill();
        cargo.setCurrentChildIndex(0);
        MoveTo(middlePoint, 0, () =>
            MoveTo(mountainToMine.transform, 0, () =>
            {
                cargo.setCurrentChildIndex(minedSequenceIndex);
                MoveTo(middlePoint, mountainToMine.mineTime, () =>
                    MoveTo(factoryToDeliver, 0, Deliver));
            }));
    }

    void MoveTo(Transform target, float delay, TweenCallback done)
    {
        transform.DOMove(target.position, moveTime).SetEase(Ease.Linear).SetDelay(delay).OnComplete(done);
    }

    void Deliver()
    {
        cargo.setCurrentChildIndex(0);
        Vector3 scale = factoryToDeliverBar.localScale;
        factoryToDeliverBar.localScale = new Vector3(Math.Max(0, scale.x - deliverAmount), scale.y, scale.z);

        mainScript.CheckForWin();
        if (!mainScript.isEnd && factoryToDeliverBar.localScale.x > 0)
        {
            StartWorking();
        }
    }
}
