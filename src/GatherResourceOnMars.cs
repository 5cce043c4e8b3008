/*
 * Runs a gathering round where the player clicks a good robot and then a mountain. The mountain's
 * index picks the matching mine, waypoint, factory and bar that are handed to that robot before it
 * starts working. A bad robot spawns on a timer and slides to the good-robot factory; each arrival
 * adds enemyDamage to the factory's life bar, and a full bar ends the game as lost. CheckForWin
 * completes the level once every factory bar's x scale reaches zero. isEnd is shared with
 * FactoryController to stop spawning.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual;

public class GatherResourceOnMars : MainGameScript
{
    public float badRobotSpawnTime = 10;
    public float badRobotSpeed = 5;
    public float enemyDamage = 0.2f;

    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner explodeEffectPrefab;


    /// <summary>
    /// These arrays are parallel and indexed by mountain position, so each needs at least as many
    /// entries as mountains.
    /// </summary>
    public GameObject[] mountains;
    public MartianMountainController[] mountainMineControllers;
    public Transform[] middlePoints;
    public Transform[] factoryTransforms;
    public Transform[] factoryBarTransforms;
    public ObjectSequence tower;

    public GameObject badRobotPrefab;
    public Transform badRobotSpawnPoint;


    public Transform goodRobotFactory;
    public Transform goodRobotFactoryLifeBar;

    public GameObject firstGoodRobot;

    public bool canClick;
    public List<GameObject> goodRobots;
    /// <summary>
    /// True while a robot can be picked; false while a picked robot waits for a mountain.
    /// </summary>
    bool canGoodRobotBeClicked;
    GameObject currentGoodRobotClicked;


    private float badRobotSpawnCounter;
    [HideInInspector] public bool isEnd;
    /// <summary>
    /// Only the most recently spawned bad robot is referenced here.
    /// </summary>
    [HideInInspector] public GameObject currentBadRobot;

    // Use this for initialization
    void Start()
    {
        foreach (GameObject m in mountains)
        {
            m.GetOrAddComponent<MouseEventSystem>().MouseEvent += MountainClicked;
        }

        tower.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += TowerClicked;


        goodRobots = new List<GameObject>();
        // The starting robot is registered the same way as robots spawned later.
        AddNewGoodRobotToList(firstGoodRobot);

        putQ();
    }

    public void AddNewGoodRobotToList(GameObject newGoodRobot)
    {
        goodRobots.Add(newGoodRobot);
        newGoodRobot.GetOrAddComponent<MouseEventSystem>().MouseEvent += GoodRobotClicked;

    }

    void GoodRobotClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.ClickUp && canClick && canGoodRobotBeClicked)
        {
            // Holding a robot blocks further picks until a mountain is clicked or the robot is
            // removed.
            canGoodRobotBeClicked = false;
            currentGoodRobotClicked = target;
        }
    }


    void TowerClicked(ObjectSequence target, MouseEventType type)
    {
    }

    void MountainClicked(GameObject target, MouseEventType type)
    {

        if (type == MouseEventType.ClickUp && canClick)
        {
            // A mountain click only has an effect while a robot is held.
            if (!canGoodRobotBeClicked && currentGoodRobotClicked != null)
            {
                int pos = System.Array.IndexOf(mountains, target);
                GoodRobotController goodRobotController = currentGoodRobotClicked.GetComponent<GoodRobotController>();

                goodRobotController.mountainToMine = mountainMineControllers[pos];
                goodRobotController.middlePoint = middlePoints[pos];
                goodRobotController.factoryToDeliver = factoryTransforms[pos];
                goodRobotController.factoryToDeliverBar = factoryBarTransforms[pos];
                // The sequence index is one-based, so the second mountain (pos 1) gives 2.
                goodRobotController.minedSequenceIndex = pos + 1;

                goodRobotController.StartWorking();

                currentGoodRobotClicked = null;
                canGoodRobotBeClicked = true;
            }


        }
    }

    public void RemoveGoodRobotFromList(GameObject goodRobotDieing)
    {
        if (goodRobots.Contains(goodRobotDieing))
        {
            // The handler is removed before the robot leaves the list, so a removed robot no
            // longer reacts to clicks.
            goodRobotDieing.GetComponent<MouseEventSystem>().MouseEvent -= GoodRobotClicked;
            goodRobots.Remove(goodRobotDieing);
            // A held robot that dies frees the selection, so another robot can be picked.
            if (goodRobotDieing == currentGoodRobotClicked)
            {
                currentGoodRobotClicked = null;
                canGoodRobotBeClicked = true;
            }
        }
    }

    void putQ()
    {
        canClick = true;
        canGoodRobotBeClicked = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isEnd)
        {
            return;
        }
        badRobotSpawnCounter += Time.deltaTime;

        // The spawn happens once the counter strictly exceeds the interval.
        if (badRobotSpawnCounter > badRobotSpawnTime)
        {
            badRobotSpawnCounter = 0;
            currentBadRobot = Instantiate(badRobotPrefab, badRobotSpawnPoint.position, Quaternion.identity);

            // badRobotSpeed is the tween duration in seconds; damage is applied only if the tween
            // completes.
            currentBadRobot.transform.DOMoveX(goodRobotFactory.position.x, badRobotSpeed).SetEase(Ease.Linear).OnComplete(GoodRobotFactoryTakeDamage);
        }
    }

    void GoodRobotFactoryTakeDamage()
    {
        if (currentBadRobot == null)
        {
            return;
        }

        // The bar grows toward 1 with each hit: 0.6 plus 0.2 gives 0.8, and one more hit gives
        // about 1.0. The 0.999 threshold absorbs float rounding in such sums.
        float newScale = goodRobotFactoryLifeBar.localScale.x + enemyDamage;
        if (newScale >= 0.999f)
        {
            isEnd = true;
            canClick = false;
            goodRobotFactoryLifeBar.localScale = new Vector3(1, 1, 1);


            foreach (GameObject g in goodRobots)
            {
                // Good robots are frozen in place, and the bad robot is left in the scene on this
                // path.
                g.transform.DOKill();
            }

            // The loss is reported only after the explosion effect finishes.
            Instantiate(explodeEffectPrefab, goodRobotFactory.position, Quaternion.identity).ParticleSystemDone += EndGame;
        }
        else
        {
            goodRobotFactoryLifeBar.localScale = new Vector3(newScale, 1, 1);
            Destroy(currentBadRobot);
            currentBadRobot = null;
        }
    }

    void EndGame(ParticleSystemEvent target)
    {
        Debug.Log("END GAME BAD");
        die(DIE_FLAGS.END_GAME);
    }
    public void DestroyEnemy()
    {
        if (currentBadRobot == null)
        {
            return;
        }
        currentBadRobot.transform.DOKill();
        Instantiate(explodeEffectPrefab, currentBadRobot.transform.position, Quaternion.identity);
        Destroy(currentBadRobot);
        currentBadRobot = null;
    }

    /// <summary>
    /// An empty factoryBarTransforms array counts as all bars empty and wins at once.
    /// </summary>
    public void CheckForWin()
    {
        bool allBarsEmpty = true;

        foreach (Transform b in factoryBarTransforms)
        {
            if (b.localScale.x > 0)
            {
                allBarsEmpty = false;
                break;
            }
        }

        if (allBarsEmpty)
        {
            isEnd = true;
            canClick = false;
            foreach (GameObject g in goodRobots)
            {
                g.transform.DOKill();
                Destroy(g);
            }
            if (currentBadRobot != null)
            {
                currentBadRobot.transform.DOKill();
                Destroy(currentBadRobot);
            }


            // The effect plays at the world origin, and the win is reported when it finishes.
            Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += EndGameGood;
        }
    }

    void EndGameGood(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die(DIE_FLAGS.COMPLETE_LEVEL);
    }

}
