/*
 * Spawns a good robot at the factory every robotSpawnTime seconds until the main script sets
 * isEnd. Each robot is registered with GatherResourceOnMars so it becomes clickable, then tweened
 * to a random position from goodRobotPositions.
 */
using EduUtils.GameUtil;
using UnityEngine;

using DG.Tweening;
public class FactoryController : MonoBehaviour
{
    public float robotSpawnTime = 10f;
    public float goodRobotMoveSpeed = 0.5f;

    public GatherResourceOnMars mainScript;

    public GameObject goodRobotPrefab;
    public Transform[] goodRobotPositions;



    private float robotSpawnTimeCounter;
    private Randomizer rndPosition;

    void Start()
    {
        rndPosition = new Randomizer(goodRobotPositions, true);

    }

    // Update is called once per frame
    void Update()
    {
        if (mainScript.isEnd)
        {
            return;
        }

        robotSpawnTimeCounter += Time.deltaTime;

        // The counter is set back to zero rather than reduced by the interval, so the time past
        // the interval is dropped.
        if (robotSpawnTimeCounter >= robotSpawnTime)
        {
            robotSpawnTimeCounter = 0;


            GameObject newRobot = Instantiate(goodRobotPrefab, transform.position, Quaternion.identity);
            mainScript.AddNewGoodRobotToList(newRobot);

            // goodRobotMoveSpeed is the tween duration in seconds, so a larger value gives a
            // slower move.
            newRobot.transform.DOMove(goodRobotPositions[rndPosition.getRandom(false)].position, goodRobotMoveSpeed).SetEase(Ease.InOutQuad);

        }
    }
}
