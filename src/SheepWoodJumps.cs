/*
 * Start subscribes to click events on every log and every sheep group, and to collisions on
 * SleepingSheep. Stages 0 and 1 run as a fixed path. The group whose index equals the stage must
 * be clicked first, and the correct log index is sheep.MaxSheepIndex - 1. A correct answer starts
 * Next, which advances sheep.StageIndex and calls sheep.DoStart. In later stages either group may
 * be picked, and its log answer is checked against the white or black jumped-sheep count. fIndex
 * counts correct answers, and two of them end a round. A wrong pick spawns AppleClone at apple's
 * position, and an "enemy" collision with SleepingSheep swaps its two children for about a second.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Drives the sheep counting game: first a click on a sheep group (sheepWoods) arms the number logs
/// (NumberWoods), then a click on a log is checked against how many sheep jumped. Wrong answers
/// cost a life and at zero lives the game ends with die(DIE_FLAGS.END_GAME).
/// </summary>
public class SheepWoodJumps : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;

    /// <summary>
    /// Log index i stands for the answer i + 1. Child 0 of each log is a selection marker that is
    /// shown while that log is picked.
    /// </summary>
    public GameObject[] NumberWoods;
    /// <summary>
    /// In later stages index 0 is checked against whiteJumpedSheeps and any other index against
    /// blackJumpedSheeps.
    /// </summary>
    public GameObject[] sheepWoods;
    public GameObject SleepingSheep;
    /// <summary>
    /// Its canClick is cleared whenever the game ends or moves to a new round, and set again by
    /// Next and fLevel.
    /// </summary>
    public ReloadBtn rell;

    public ParticleSystemCleaner goodEffect;
    public ParticleSystemCleaner badSheepEffect;
    /// <summary>
    /// Index of the log clicked last. lastTarget holds the previous one so its marker can be
    /// hidden.
    /// </summary>
    int targetIndex;
    int lastTarget;

    public CloudSheepJump sheep;
    /// <summary>
    /// CanClick must be true for log clicks to be handled, and WoodClick for sheep-group clicks.
    /// </summary>
    public bool CanClick;
    public bool WoodClick;

    public GameObject apple;
    public GameObject AppleClone;

    Vector3 AppleInitEulerAngles;
    /// <summary>
    /// Sheep group most recently clicked. Later-stage log answers use it to pick which jumped-sheep
    /// list to check.
    /// </summary>
    int woodTarget;
    int lastWoodTarget;
    [HideInInspector]
    public int fIndex;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        foreach (var item in NumberWoods)
        {
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnMouseClickWood;
        }
        foreach (var item in sheepWoods)
        {
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnSheepSelected;
        }
        SleepingSheep.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += AppleHit;

    }

    private void AppleHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "enemy")
        {
            // The bad effect appears 1 unit left of and 2 units above SleepingSheep.
            Vector3 decPosition = new Vector3(SleepingSheep.transform.position.x - 1, SleepingSheep.transform.position.y + 2);
            Instantiate(badSheepEffect, decPosition, Quaternion.identity);

            float returnTime = 0.5f;
            // Child 1 replaces child 0. ReturnApple reverses this after 0.5 s + 0.5 s.
            SleepingSheep.transform.GetChild(1).gameObject.SetActive(true);
            SleepingSheep.transform.GetChild(0).gameObject.SetActive(false);

            StartCoroutine(ReturnApple(returnTime));
        }
    }

    void OnSheepSelected(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.Click)
            if (WoodClick)
            {
                woodTarget = System.Array.IndexOf(sheepWoods, target);

                // Stage 0 accepts only group 0, and stage 1 accepts only group 1. A wrong group
                // costs a life and loses its collider, so it cannot be picked again.
                if (sheep.StageIndex == 0)
                {
                    if (woodTarget != 0)
                    {
                        Debug.Log("Bad Sheep Selected!!!");
                        sManager.Play(badFXClip);
                        if (lifeHUD.decreaseLifes() <= 0)
                        {
                            rell.canClick = false;
                            CanClick = false;
                            WoodClick = false;

                            StopAllCoroutines();
                            Debug.Log("END GAME BAD");
                            die(DIE_FLAGS.END_GAME);
                            return;
                        }

                        // The wrong group pulses to 1.1 and back to 1 over about a second.
                        sheepWoods[woodTarget].transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
                        {
                            sheepWoods[woodTarget].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
                        });

                        sheepWoods[woodTarget].GetComponent<BoxCollider2D>().enabled = false;

                        Instantiate(AppleClone, apple.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        CanClick = true;
                        WoodClick = false;
                        sManager.Play(goodFXClip);
                        sheepWoods[woodTarget].transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce);

                        // A correct group fades every SpriteRenderer under each log to full alpha
                        // over 1 s and enables every log collider, opening the answer step.
                        for (int i = 0; i < NumberWoods.Length; i++)
                        {
                            var nWoods = NumberWoods[i].GetComponentsInChildren<SpriteRenderer>();
                            foreach (var spR in nWoods)
                            {
                                spR.GetComponent<SpriteRenderer>().DOFade(1, 1).SetEase(Ease.Linear);
                            }

                            NumberWoods[i].GetComponent<BoxCollider2D>().enabled = true;
                        }
                    }
                }
                else if (sheep.StageIndex == 1)
                {
                    if (woodTarget != 1)
                    {
                        Debug.Log("Bad Sheep Selected!!!");
                        sManager.Play(badFXClip);
                        if (lifeHUD.decreaseLifes() <= 0)
                        {
                            rell.canClick = false;
                            CanClick = false;
                            WoodClick = false;
                            StopAllCoroutines();
                            Debug.Log("END GAME BAD");
                            die(DIE_FLAGS.END_GAME);
                            return;
                        }

                        sheepWoods[woodTarget].transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
                        {
                            sheepWoods[woodTarget].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
                        });

                        sheepWoods[woodTarget].GetComponent<BoxCollider2D>().enabled = false;

                        Instantiate(AppleClone, apple.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        CanClick = true;
                        WoodClick = false;
                        sManager.Play(goodFXClip);
                        sheepWoods[woodTarget].transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce);

                        for (int i = 0; i < NumberWoods.Length; i++)
                        {
                            var nWoods = NumberWoods[i].GetComponentsInChildren<SpriteRenderer>();
                            foreach (var spR in nWoods)
                            {
                                spR.GetComponent<SpriteRenderer>().DOFade(1, 1).SetEase(Ease.Linear);
                            }

                            NumberWoods[i].GetComponent<BoxCollider2D>().enabled = true;
                        }
                    }
                }
                else
                {
                    // In later stages either group is valid. The new pick grows to 1.1, the
                    // previous pick shrinks to 1, and all log colliders are enabled.
                    if (woodTarget == 0)
                    {
                        CanClick = true;

                        // When lastWoodTarget is 0, the shrink is skipped, so group 0 does not get
                        // opposing scale tweens when it is picked again.
                        if (lastWoodTarget != 0)
                        {
                            sheepWoods[lastWoodTarget].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
                        }
                        sheepWoods[woodTarget].transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce);

                        lastWoodTarget = woodTarget;

                        for (int i = 0; i < NumberWoods.Length; i++)
                        {
                            NumberWoods[i].GetComponent<BoxCollider2D>().enabled = true;
                        }

                    }
                    else
                    {
                        CanClick = true;

                        sheepWoods[lastWoodTarget].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);

                        sheepWoods[woodTarget].transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce);


                        lastWoodTarget = woodTarget;

                        for (int i = 0; i < NumberWoods.Length; i++)
                        {
                            NumberWoods[i].GetComponent<BoxCollider2D>().enabled = true;
                        }
                    }
                }
            }

    }

    void OnMouseClickWood(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.Click)
            if (CanClick)
            {
                targetIndex = System.Array.IndexOf(NumberWoods, target);
                // The clicked log's marker is shown. The previous marker is hidden only if a
                // different log was clicked.
                NumberWoods[targetIndex].transform.GetChild(0).gameObject.SetActive(true);

                if (targetIndex != lastTarget)
                {
                    NumberWoods[lastTarget].transform.GetChild(0).gameObject.SetActive(false);
                }

                lastTarget = targetIndex;

                if (sheep.StageIndex == 0 || sheep.StageIndex == 1)
                {
                    // For example, MaxSheepIndex 3 means log index 2 (answer 3) is correct. A
                    // correct answer disables every log before Next runs, so no second answer is
                    // taken.
                    if (targetIndex == sheep.MaxSheepIndex - 1)
                    {
                        WoodClick = false;
                        CanClick = false;
                        for (int i = 0; i < NumberWoods.Length; i++)
                        {
                            NumberWoods[i].GetComponent<BoxCollider2D>().enabled = false;
                        }

                        Debug.Log("Good Click");
                        sManager.Play(goodFXClip);
                        sheep.isUsed = true;
                        Instantiate(goodEffect, NumberWoods[targetIndex].transform.position, Quaternion.identity);
                        StartCoroutine(Next());
                        return;
                    }
                    else
                    {
                        Debug.Log("Bad Click");
                        sManager.Play(badFXClip);
                        if (lifeHUD.decreaseLifes() <= 0)
                        {
                            rell.canClick = false;
                            CanClick = false;
                            WoodClick = false;
                            StopAllCoroutines();
                            Debug.Log("END GAME BAD");
                            die(DIE_FLAGS.END_GAME);
                            return;
                        }

                        // A wrong log loses its collider, so the same wrong answer cannot cost
                        // another life.
                        NumberWoods[targetIndex].GetComponent<BoxCollider2D>().enabled = false;

                        Instantiate(AppleClone, apple.transform.position, Quaternion.identity);
                        return;
                    }
                }
                else
                {
                    if (woodTarget == 0)
                    {
                        // For example, 4 white sheep jumped means log index 3 is correct.
                        if (targetIndex == sheep.whiteJumpedSheeps.Count - 1)
                        {
                            Debug.Log("Good Click");
                            CanClick = false;
                            sManager.Play(goodFXClip);
                            Instantiate(goodEffect, NumberWoods[targetIndex].transform.position, Quaternion.identity);
                            // Once the group has shrunk back, the marker is hidden and every log
                            // is disabled. The group's own collider is disabled at once, so the
                            // next answer must start with the other group.
                            sheepWoods[woodTarget].transform.DOScale(1f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                NumberWoods[targetIndex].transform.GetChild(0).gameObject.SetActive(false);

                                for (int i = 0; i < NumberWoods.Length; i++)
                                {
                                    NumberWoods[i].GetComponent<BoxCollider2D>().enabled = false;
                                }
                            });

                            sheepWoods[woodTarget].GetComponent<BoxCollider2D>().enabled = false;

                            fIndex++;
                        }
                        else
                        {
                            Debug.Log("Bad Click");
                            sManager.Play(badFXClip);
                            if (lifeHUD.decreaseLifes() <= 0)
                            {
                                rell.canClick = false;
                                CanClick = false;
                                WoodClick = false;
                                StopAllCoroutines();
                                Debug.Log("END GAME BAD");
                                die(DIE_FLAGS.END_GAME);
                                return;
                            }
                            NumberWoods[targetIndex].GetComponent<BoxCollider2D>().enabled = false;
                            Instantiate(AppleClone, apple.transform.position, Quaternion.identity);
                        }
                    }
                    else
                    {
                        if (targetIndex == sheep.blackJumpedSheeps.Count - 1)
                        {
                            Debug.Log("Good Click");
                            CanClick = false;
                            sManager.Play(goodFXClip);
                            Instantiate(goodEffect, NumberWoods[targetIndex].transform.position, Quaternion.identity);
                            sheepWoods[woodTarget].transform.DOScale(1f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                NumberWoods[targetIndex].transform.GetChild(0).gameObject.SetActive(false);

                                for (int i = 0; i < NumberWoods.Length; i++)
                                {
                                    NumberWoods[i].GetComponent<BoxCollider2D>().enabled = false;
                                }
                            });

                            sheepWoods[woodTarget].GetComponent<BoxCollider2D>().enabled = false;

                            fIndex++;
                        }
                        else
                        {
                            Debug.Log("Bad Click");
                            sManager.Play(badFXClip);
                            if (lifeHUD.decreaseLifes() <= 0)
                            {
                                rell.canClick = false;
                                CanClick = false;
                                WoodClick = false;
                                StopAllCoroutines();
                                Debug.Log("END GAME BAD");
                                die(DIE_FLAGS.END_GAME);
                                return;
                            }
                            NumberWoods[targetIndex].GetComponent<BoxCollider2D>().enabled = false;
                            Instantiate(AppleClone, apple.transform.position, Quaternion.identity);
                        }
                    }
                }

                // Reached after any non-fatal later-stage click, but only a correct answer raises
                // fIndex. Two correct answers mean both groups are done, so both jumped-sheep
                // lists are cleared for the next round.
                if (fIndex >= 2)
                {
                    WoodClick = false;
                    sheep.blackJumpedSheeps.Clear();
                    sheep.whiteJumpedSheeps.Clear();
                    fIndex = 0;

                    // Next resets this counter to 0 on entering a new stage, and fLevel adds 1 per
                    // round. Counting only this class's changes, rounds run with values 0 and 1
                    // and restart, and the third round, at 2, completes the level.
                    if (sheep.MaxNumberToRepeatStage >= 2)
                    {
                        Debug.Log("END GAME GOOD!!!");
                        rell.canClick = false;
                        CanClick = false;
                        WoodClick = false;
                        die(DIE_FLAGS.COMPLETE_LEVEL);
                    }

                    else
                    {
                        StartCoroutine(fLevel());
                        rell.canClick = false;
                        sheep.isUsed = true;
                        Debug.Log("Loading next part...");
                    }
                }
            }
    }

    IEnumerator ReturnApple(float delay)
    {
        yield return new WaitForSeconds(delay);

        var apple = SleepingSheep.transform.GetChild(1).transform.GetChild(0);
        apple.transform.rotation = Quaternion.Euler(0, 0, -15);
        apple.transform.rotation = Quaternion.identity;

        yield return new WaitForSeconds(0.5f);
        // After the two waits, child 0 is shown again and child 1 hidden, undoing AppleHit's swap.
        SleepingSheep.transform.GetChild(1).gameObject.SetActive(false);
        SleepingSheep.transform.GetChild(0).gameObject.SetActive(true);
    }

    IEnumerator Next()
    {
        yield return new WaitForSeconds(2);
        NumberWoods[targetIndex].transform.GetChild(0).gameObject.SetActive(false);
        // Unless the counter started negative, the increment makes the check below pass. Each
        // correct answer in stages 0 and 1 then resets it to 0 and advances StageIndex before
        // DoStart.
        sheep.MaxNumberToRepeatStage++;
        rell.canClick = true;

        if (sheep.MaxNumberToRepeatStage >= 1)
        {
            sheep.MaxNumberToRepeatStage = 0;
            sheep.StageIndex++;
        }
        sheep.DoStart();

        yield return new WaitForSeconds(1.5f);
    }

    IEnumerator fLevel()
    {
        yield return new WaitForSeconds(2);
        sheep.MaxNumberToRepeatStage++;
        sheep.DoStart();
        rell.canClick = true;

        yield return new WaitForSeconds(1.5f);

        // Group colliders come back 1.5 s after the restart, so no group can be clicked while the
        // new round is starting.
        for (int i = 0; i < sheepWoods.Length; i++)
        {
            sheepWoods[i].GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    /// <summary>
    /// Shrinks every group to 0.8 and re-enables it, hides every log marker and re-enables every
    /// log, then clears fIndex and both click flags. Lives and stage counters are left unchanged.
    /// </summary>
    public void RessetGame()
    {
        foreach (var item in sheepWoods)
        {
            item.transform.DOScale(0.8f, 0.2f);
            item.GetComponent<BoxCollider2D>().enabled = true;
        }
        foreach (var item in NumberWoods)
        {
            item.transform.GetChild(0).gameObject.SetActive(false);
            item.GetComponent<BoxCollider2D>().enabled = true;
        }

        fIndex = 0;
        CanClick = false;
        WoodClick = false;
    }
}
