/*
 * Runs a letter-sorting round. Each letter slot gets a letter and a sample picture, and three more
 * pictures of that letter go onto bricks, which are shuffled across the board. The player clicks a
 * brick to select it and then clicks a target, with targets grouped three per slot. A match flies
 * the brick into place and counts it, and the level completes when the last placement's effect
 * finishes. A mismatch costs a life and ends the game at zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Interface;
using System.Collections;

public class IgluClicker : EduUtils.Interface.MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public ObjectSequence[] letters;
    public GameObject[] igluBiultBricks;
    public IgluBrick[] igluBricks;
    public IgluImage[] sampleImages;
    public GameObject[] clickTargets;
    public ParticleSystemCleaner goodEffectPrefab;
    /// <summary>
    /// Holds three pairs per letter slot, shuffled and dealt to igluBricks by index, so igluBricks
    /// needs at least three bricks per slot.
    /// </summary>
    private List<IcePair> randomPairs;
    private Randomizer letterRandom;
    private Randomizer[] imageRandoms;
    private IgluBrick currentBrick;
    /// <summary>
    /// Counts correct placements; goodEffectDone compares it with igluBricks.Length.
    /// </summary>
    private int placed;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        randomPairs = new List<IcePair>();
        letterRandom = new Randomizer(letters[0].children);
        imageRandoms = new Randomizer[letters.Length];
        for (int i = 0; i < letters.Length; i++)
        {
            ObjectSequence seq = letters[i];
            seq.setCurrentChildIndex(letterRandom.getRandom());
            // The lookup uses allImages, which IgluImage fills in Awake, and Awake runs before
            // this Start. Indexing by the chosen letter gives that letter's pictures.
            imageRandoms[i] = new Randomizer(sampleImages[i].allImages[(int)seq.CurrentChildIndex]);
            IcePair pair = new IcePair((int)seq.CurrentChildIndex, imageRandoms[i].getRandom());
            // The sample shows one pair of the slot's letter, and three more pairs of the same
            // letter go into the pool.
            sampleImages[i].activateImage(pair);
            for (int j = 0; j < 3; j++)
            {
                randomPairs.Add(new IcePair((int)seq.CurrentChildIndex, imageRandoms[i].getRandom()));
            }
        }

        // The shuffle stops bricks of one letter from sitting next to each other in igluBricks
        // order.
        ArrayUtils.randomizeList(ref randomPairs);
        for (int i = 0; i < randomPairs.Count; i++)
        {
            IgluBrick brick = igluBricks[i];
            brick.image.activateImage(randomPairs[i]);
            // Each brick gets its own MouseEventSystem, which is destroyed once the brick is
            // placed.
            brick.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doBrickClick;
        }

        foreach (GameObject go in clickTargets)
        {
            go.AddComponent<MouseEventSystem>().MouseEvent += doTargetClick;
        }
    }

    void doBrickClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_RELEASED)
        {
            // Selecting a brick outlines it and clears every other outline. Clicking the brick
            // that is already outlined clears the selection and returns before the rest are
            // touched. Null entries are bricks already destroyed after placement.
            foreach (IgluBrick brick in igluBricks)
            {
                if (brick != null)
                {
                    if (target == brick.gameObject)
                    {
                        currentBrick = brick;
                        if (brick.outline.activeSelf)
                        {
                            brick.outline.SetActive(false);
                            currentBrick = null;
                            return;
                        }
                    }
                    brick.outline.SetActive(target == brick.gameObject);
                }

            }
        }
    }

    void doTargetClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_RELEASED)
        {
            if(currentBrick != null)
            {
                int i = Array.IndexOf(clickTargets, target);
                // Maps a target to its letter slot in groups of three: i = 0 to 2 give 0, i = 3
                // gives ceil(4/3) - 1 = 1, and i = 5 gives ceil(6/3) - 1 = 1.
                int index = Mathf.CeilToInt((i+1) / 3f) - 1;
                // Only the letter is compared, so any picture of the slot's letter counts as a
                // match.
                if(letters[index].CurrentChildIndex == currentBrick.image.CurrentPair.letterIndex)
                {
                    Debug.Log("Good click!");
                    sManager.Play(goodFXClip);
                    // Hiding the target, and ending the brick's clicks, stops either being used twice.
                    target.SetActive(false);
                    Destroy(currentBrick.GetComponent<MouseEventSystem>());
                    StartCoroutine(doBrickAnim(currentBrick, target, i));
                    // Clears the selection right away; the coroutine destroys the brick itself
                    // later.
                    currentBrick = null;
                    placed++;
                }
                else
                {
                    Debug.Log("Bad click!");
                    sManager.Play(badFXClip);
                    // The returned value is taken as the lives left. At zero or below, pending
                    // brick animations are stopped before the game ends.
                    if(lifeHUD.decreaseLifes() <= 0)
                    {
                        StopAllCoroutines();

                        Debug.Log("END GAME BAD");
                        die(DIE_FLAGS.END_GAME);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tweens the brick onto the target over 0.5 s and spawns the effect at 0.4 s. At 0.6 s, after
    /// both tweens end, it swaps the moving brick for the built one.
    /// </summary>
    IEnumerator doBrickAnim(IgluBrick brick, GameObject target, int clickedIndex)
    {
        brick.transform.DOMove(target.transform.position, 0.5f).SetEase(Ease.Linear);
        brick.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f);
        yield return new WaitForSeconds(0.4f);
        Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity).ParticleSystemDone += goodEffectDone;
        yield return new WaitForSeconds(0.2f);
        // igluBiultBricks shares its indexing with clickTargets, so the built brick for this
        // target appears with the placed brick's picture.
        igluBiultBricks[clickedIndex].SetActive(true);
        igluBiultBricks[clickedIndex].GetComponentInChildren<IgluImage>().activateImage(brick.image.CurrentPair);
        GameObject.Destroy(brick.gameObject);

    }

    void goodEffectDone(ParticleSystemEvent target)
    {
        // Runs for each finished effect, but only the last one ends the level. For example, with
        // 12 bricks, placed reaches 12 on the final good click, and that click's effect completes
        // the level.
        if(placed >= igluBricks.Length)
        {
            Debug.Log("End game good!");
            die(DIE_FLAGS.COMPLETE_LEVEL);
        }
    }



}
