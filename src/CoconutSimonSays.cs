/*
 * Runs a Simon-says memory round. putQ picks currentCount coconut indexes, then knockOnCoconuts
 * flies a bird to each coconut in turn and lights it up, and then the player must click the
 * coconuts in the same order. A wrong click costs one life per coconut until the next correct
 * click, and running out of lives ends the game. After each full sequence the next round is queued
 * a second later, and the length grows every stepDificultyAfter rounds until it passes
 * maxDificulty. canClick and canAskNext gate clicks, replays and new rounds while the animation
 * runs.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using RandomizerRules = EduUtils.GameUtil.RandomizerRules;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;

/// <summary>
/// A clickable coconut that lights one overlay, picked by its own randomizer, for a given time and
/// then hides the overlays.
/// </summary>
public class Coconut : MonoBehaviour
{
    public GameObject[] overlays;
    Randomizer highlightRandom;

    private void Start()
    {
        highlightRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(overlays, false);
    }

    public void doHighLight(float duration)
    {
        StartCoroutine(highLight(duration));
    }

    System.Collections.IEnumerator highLight(float duration)
    {
        overlays[highlightRandom.getRandom(false)].SetActive(true);
        yield return new WaitForSeconds(duration);
        // Every overlay is turned off, not just the one that was shown.
        foreach (GameObject overlay in overlays)
        {
            overlay.SetActive(false);
        }
    }
}
/// <summary>
/// Mouse event component typed to Coconut, so coconutClick receives the clicked Coconut itself.
/// </summary>
public class CoconutEvent : GenericMouseEvent<Coconut> { }

public class CoconutSimonSays : MainGameScript
{
    /// <summary>
    /// Highest sequence length played; stepping the length past it completes the level.
    /// </summary>
    public int maxDificulty = 4;
    /// <summary>
    /// Number of coconuts knocked in the current round; it grows by one at each step.
    /// </summary>
    public int currentCount = 2;
    /// <summary>
    /// Rounds played at each length, counted by currentQuestionIndex in putQ.
    /// </summary>
    public int stepDificultyAfter = 3;
    /// <summary>
    /// Supplies tween durations from a start and end position for every bird move.
    /// </summary>
    private TimeCalculator tCalc = new TimeCalculator(1, 0.2f);

    /// <summary>
    /// Duration of each half of the yoyo tilt, so one knock takes 0.2 + 0.2 = 0.4 s, matching the
    /// wait and the highlight in knockOnCoconuts.
    /// </summary>
    const float ROTATE_SPEED = 0.2f;

    public LifeHUD lifeHud;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public Coconut[] allCoconuts;
    public GameObject leftBigBird;
    public GameObject leftBigBirdRotator;
    public GameObject rightBigBird;
    public GameObject rightBigBirdRotator;
    public GameObject replayButton;

    Randomizer coconutRandom;
    /// <summary>
    /// Home positions saved at Start. The birds fly back to them after each sequence, and the
    /// rotators are restored to these offsets after every knock.
    /// </summary>
    Vector3 leftBigBirdInitialPosition;
    Vector3 leftBigBirdRotatorLocalPosition;
    Vector3 rightBigBirdInitialPosition;
    Vector3 rightBirdRotatorLocalPosition;
    int currentQuestionIndex;
    /// <summary>
    /// canClick lets the player answer. canAskNext is true only once the whole animation, including
    /// the return flight, has finished.
    /// </summary>
    bool canClick = false;
    bool canAskNext = true;
    /// <summary>
    /// Indexes into allCoconuts, in the order the player must click them.
    /// </summary>
    int[] questions;
    /// <summary>
    /// Position in questions that the next correct click has to match.
    /// </summary>
    int clickIndex;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;

    /// <summary>
    /// Coconuts already penalised since the last correct click.
    /// </summary>
    List<Coconut> badCoconuts;

    private void Start()
    {
        // Resets the shared sound manager before registering this scene's three effects under
        // "SFX".
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        leftBigBirdInitialPosition = leftBigBird.transform.position;
        leftBigBirdRotatorLocalPosition = leftBigBirdRotator.transform.localPosition;
        rightBigBirdInitialPosition = rightBigBird.transform.position;
        rightBirdRotatorLocalPosition = rightBigBirdRotator.transform.localPosition;

        foreach (Coconut coco in allCoconuts)
        {
            coco.gameObject.AddComponent<CoconutEvent>().MouseEvent += coconutClick;
        }

        coconutRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(allCoconuts, false);

        // Starts the first round straight away; the replay button is hooked up afterwards.
        putQ();

        replayButton.AddComponent<MouseEventSystem>().MouseEvent += replayClick;
    }

    private void replayClick(GameObject target, MouseEventType type)
    {
        // A replay needs both the previous animation finished and input open. It replays the same
        // questions and restarts the answer from the first one.
        if (type == MouseEventType.MouseDown && canAskNext && canClick)
        {
            sManager.Play(clickFXClip);
            playAnimation();
        }
    }

    private void coconutClick(Coconut target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
            {
                // Correct only if the target is the coconut expected at this step of the sequence.
                if (allCoconuts[questions[clickIndex]] == target)
                {
                    sManager.Play(clickFXClip);
                    target.doHighLight(1);
                    Debug.Log("good click!");
                    clickIndex++;
                    // A fresh list lets a coconut that was wrongly clicked before this step cost a
                    // life again later.
                    badCoconuts = new List<Coconut>();
                    // After the last answer, input closes and the next round is asked one second
                    // later through Invoke by method name.
                    if (clickIndex >= questions.Length)
                    {
                        sManager.Play(goodFXClip);
                        canClick = false;
                        Invoke("putQ", 1);
                    }
                }
                else
                {
                    // Repeated clicks on the same wrong coconut cost no extra life.
                    if(!badCoconuts.Contains(target))
                    {
                        badCoconuts.Add(target);
                        sManager.Play(badFXClip);
                        Debug.Log("bad click!");
                        if (lifeHud.decreaseLifes() <= 0)
                        {
                            Debug.Log("END GAME BAD");
                            die(DIE_FLAGS.END_GAME);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds and plays a new round, or retries every 0.1 s while the previous animation is still
    /// running.
    /// </summary>
    private void putQ()
    {
        if (canAskNext)
        {
            badCoconuts = new List<Coconut>();
            // The first call raises this to 1. Example with stepDificultyAfter 3: rounds 1 and 2
            // play at the start count, then it resets to 0 and the count goes up, so each later
            // count plays 3 rounds.
            currentQuestionIndex++;

            if (currentQuestionIndex >= stepDificultyAfter)
            {
                currentQuestionIndex = 0;
                currentCount++;
                // Example with maxDificulty 4 and a starting count of 2: lengths 2, 3 and 4 are
                // played, and reaching 5 completes the level instead of asking.
                if (currentCount > maxDificulty)
                {
                    die(DIE_FLAGS.COMPLETE_LEVEL);
                    Debug.Log("end game good");
                    return;
                }
            }
            // Each slot is filled by its own call to the coconut randomizer.
            questions = new int[currentCount];
            for (int i = 0; i < questions.Length; i++)
                questions[i] = coconutRandom.getRandom(false);

            playAnimation();
        }
        else
            Invoke("putQ", 0.1f);
    }

    private void playAnimation()
    {
        // Input is locked and clickIndex reset right after the coroutine starts, so a replay
        // begins its answers from the first coconut again.
        StartCoroutine(knockOnCoconuts(questions));
        canClick = false;
        canAskNext = false;
        replayButton.SetActive(false);
        clickIndex = 0;
    }

    /// <summary>
    /// Plays the sequence: for each index it picks a bird, moves it, tilts it against the coconut
    /// and highlights it. Afterwards it sends both birds home and reopens replay only after the
    /// longer return flight.
    /// </summary>
    System.Collections.IEnumerator knockOnCoconuts(int[] coconutIndexes)
    {
        GameObject lastBird=null;
        for (int i = 0; i < coconutIndexes.Length; i++)
        {
            GameObject bird;
            GameObject rotator;
            Vector3 birdRotatorOriginalPosition;
            float rotationValue;

            Vector3 waitPosition;

            // Indexes 0 to 4 go to the left bird with a negative tilt; higher indexes go to the
            // right bird with a positive tilt.
            if (coconutIndexes[i] <= 4)
            {
                bird = leftBigBird;
                birdRotatorOriginalPosition = leftBigBirdRotatorLocalPosition;
                rotator = leftBigBirdRotator;
                waitPosition = rightBigBirdInitialPosition;
                rotationValue = -5;
            }
            else
            {
                bird = rightBigBird;
                birdRotatorOriginalPosition = rightBirdRotatorLocalPosition;
                rotator = rightBigBirdRotator;
                waitPosition = leftBigBirdInitialPosition;
                rotationValue = 5;
            }

            // When the bird changes, the previous bird first flies to its own start position,
            // since waitPosition is the other bird's home, and the next bird waits for it.
            if (lastBird!=bird && lastBird!=null)
            {
                float moveTime = tCalc.calcTime(lastBird.transform.position, waitPosition);
                lastBird.transform.DOMove(waitPosition, moveTime).SetEase(Ease.Linear);
                yield return new WaitForSeconds(moveTime);
            }
            lastBird = bird;
            Vector3 targetPos = allCoconuts[coconutIndexes[i]].transform.position;
            float birdMoveTime = tCalc.calcTime(bird.transform.position, targetPos);

            bird.transform.DOMove(targetPos, birdMoveTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(birdMoveTime);
            // The hierarchy is swapped so the bird hangs under the rotator and turns around the
            // rotator's point. Below, it is swapped back, the bird's rotation is zeroed, and the
            // rotator is returned to its saved offset.
            rotator.transform.parent = null;
            bird.transform.parent = rotator.transform;
            rotator.transform.DORotate(new Vector3(0, 0, rotationValue), ROTATE_SPEED).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
            allCoconuts[coconutIndexes[i]].doHighLight(0.4f);
            yield return new WaitForSeconds(0.4f);
            bird.transform.parent = null;
            rotator.transform.parent = bird.transform;
            bird.transform.eulerAngles = Vector3.zero;
            rotator.transform.localPosition = birdRotatorOriginalPosition;
        }
        // Clicks open before the birds get home, while canAskNext and the replay button wait for
        // the return flights to end.
        canClick = true;
        float leftTime = tCalc.calcTime(leftBigBird.transform.position, leftBigBirdInitialPosition);
        leftBigBird.transform.DOMove(leftBigBirdInitialPosition, leftTime);

        float rightTime = tCalc.calcTime(rightBigBird.transform.position, rightBigBirdInitialPosition);
        rightBigBird.transform.DOMove(rightBigBirdInitialPosition, rightTime);

        // Waits for the slower of the two birds, so return times of 0.5 and 0.8 s give a 0.8 s
        // wait.
        yield return new WaitForSeconds(leftTime > rightTime ? leftTime : rightTime);
        canAskNext = true;
        replayButton.SetActive(true);
    }
}
