/*
 * Runs a spelling round. A random picture from Objects is shown, its name's letters are put on
 * random shells, one other shell becomes a bomb, and the rest get distractor letters. The dolphin
 * must touch the letter shells in word order; each correct shell drops a frame and flies into it.
 * An out-of-order letter shell is ignored, and touching any other shell costs a life. DoStart sets
 * up a round, showShellsOpenAnimation opens the shells and enables canCollide, and StartNextLevel
 * undoes the visuals and schedules DoStart again with Invoke until Asked reaches ToAsk.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using EduUtils.Interface;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;

public class ShellMainScript : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public GameObject[] shells;
    /// <summary>
    /// Paired with shells by index; child 0 fades in and out, and children 1 to 3 are shown in turn
    /// as open or close animation frames.
    /// </summary>
    public GameObject[] scoici;
    private ObjectSequence shellChildLetter;
    public GameObject[] frames;
    public ParticleSystemCleaner bombEffect;
    public Sprite bomb;
    public Sprite shellCircleSprite;
    public ParticleSystemCleaner goodStarEffect;
    /// <summary>
    /// Its child names are the words to spell, one child per picture.
    /// </summary>
    public ObjectSequence Objects;
    public Transform ObjectsFramseTransform;
	public float ObjectsFrameYToDescend = 3.91f;
    private Randomizer objectRandom;
    private Randomizer shellGoodPositionRandom;
    /// <summary>
    /// Draws distractor letter indexes between 0 and 22.
    /// </summary>
    private Randomizer badPositionLetters;
    private int objectIndex;
    private int goodShellIndex;
    private int goodIndexOfChildLetter;
    /// <summary>
    /// Child indexes of the word's letters, so distractors never repeat a letter of the word.
    /// </summary>
    private List<int> usedLetters = new List<int>();
    /// <summary>
    /// Shell index for each letter in word order, so usedPositions[k] holds letter k.
    /// </summary>
    private List<int> usedPositions = new List<int>();
    private int MaxActivatedFrames;
    private string word;
    /// <summary>
    /// Starts at -1 so the first correct pick raises it to frame 0.
    /// </summary>
    private int frameIndex = -1;
    private List<int> collectedShells = new List<int>();
    /// <summary>
    /// Position in usedPositions of the next letter expected; it always equals frameIndex while a
    /// correct shell is flying into its frame.
    /// </summary>
    private int shellsGoodIndex = 0;
    public bool canCollide = false;
    private Vector3[] shellsInitialPositions;
    private Vector3[] framesInitialPositions;
    /// <summary>
    /// Asked grows only when a finished word has Asked below ToAsk; with ToAsk at 2, the third
    /// finished word ends the level.
    /// </summary>
    public int ToAsk = 2;
    public int Asked = 0;
    /// <summary>
    /// Pictures already used; never cleared, so no picture repeats within the level.
    /// </summary>
    private List<int> UsedObjects = new List<int>();
    private int bombIndex;
    private float ObjectsFramseTransformInitalYPosition;

    private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;

    void Start()
    {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");

        // Saved so StartNextLevel can raise the picture frame back after it descends.
        ObjectsFramseTransformInitalYPosition = ObjectsFramseTransform.position.y;

        //Initialising Randomizers
        objectRandom = new Randomizer(0, Objects.transform.childCount - 1, true);
        shellGoodPositionRandom = new Randomizer(0, shells.Length - 1, true);
        badPositionLetters = new Randomizer(0, 22, true);

        foreach (GameObject shell in shells)
        {
            shell.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += OnDolphinEnter;
        }

        // Shells fly into frames when collected, so their start positions are stored for
        // StartNextLevel to restore.
        shellsInitialPositions = new Vector3[shells.Length];
        for (int i = 0; i < shells.Length; i++)
        {
            shellsInitialPositions[i] = shells[i].transform.position;
        }
        framesInitialPositions = new Vector3[frames.Length];
        for (int i = 0; i < frames.Length; i++)
        {
            framesInitialPositions[i] = frames[i].transform.position;
        }
        DoStart();
    }

    private void DoStart()
    {
        // Draws pictures until one not yet used is found.
        objectRandom.randomRule.Reset();
        
        do{
            objectIndex=objectRandom.getRandom();
        }
        while(UsedObjects.Contains(objectIndex));
        UsedObjects.Add(objectIndex);
        Objects.setCurrentChildIndex(objectIndex);

        int i=0;
        word=Objects.CurrentChild.name;
        shellGoodPositionRandom.randomRule.Reset();
        // For each letter a shell is drawn, and its ObjectSequence shows the child whose name
        // equals that letter; a three-letter word fills three entries of usedPositions in order.
        for (i = 0; i < word.Length; i++)
        {
            goodShellIndex = shellGoodPositionRandom.getRandom();
            usedPositions.Add(goodShellIndex);

            ObjectSequence shellChildLetter = shells[goodShellIndex].GetComponentInChildren<ObjectSequence>();
            for (int j = 0; j < shellChildLetter.transform.childCount; j++)
            {
                if (shellChildLetter.transform.GetChild(j).name == word[i].ToString())
                {
                    goodIndexOfChildLetter = j;
                    usedLetters.Add(goodIndexOfChildLetter);
                    shellChildLetter.setCurrentChildIndex(goodIndexOfChildLetter);
                }

            }
        }

        // One frame is activated per letter, so frames needs at least as many entries as the
        // longest word.
        MaxActivatedFrames = word.Length;
        for (int count = 0; count < MaxActivatedFrames; count++)
        {
            frames[count].SetActive(true);
        }


        i = 0;
        // The int overload of Random.Range excludes its maximum, so shells.Length lets every shell,
        // the last one too, be the bomb.
        bombIndex = Random.Range(0, shells.Length);
        while (usedPositions.Contains(bombIndex))
        {
            bombIndex = Random.Range(0, shells.Length);
        }
        // The bomb shell shows the bomb sprite with its letter child hidden.
        shells[bombIndex].GetComponent<SpriteRenderer>().sprite = bomb;
        shells[bombIndex].transform.GetChild(0).gameObject.SetActive(false);

        int badIndexOfChildLetter;
        for (int count = 0; count < shells.Length; count++)
        {
            // Instantly restores scale, undoing the shrink applied to a wrongly picked shell.
            shells[count].transform.DOScale(1f, 0);
            if (!usedPositions.Contains(count)&&count!=bombIndex)
            {
                // Redraws until the distractor letter is none of the word's letters.
                do
                {
                    badIndexOfChildLetter = badPositionLetters.getRandom();
                }
                while (usedLetters.Contains(badIndexOfChildLetter));
                shells[count].GetComponentInChildren<ObjectSequence>().setCurrentChildIndex(badIndexOfChildLetter);
            }
        }

        StartCoroutine(showShellsOpenAnimation());
    }

    /// <summary>
    /// Reacts only to objects whose name contains "Delfin", and only while canCollide is set; the
    /// shell's position in shells identifies it.
    /// </summary>
    private void OnDolphinEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("Delfin") && canCollide)
        {
            int targetIndex = System.Array.IndexOf(shells, eventTarget.gameObject);

            // Correct only when this shell holds the next letter in word order.
            if (targetIndex == usedPositions[shellsGoodIndex])
            {
                Instantiate(goodStarEffect, shells[targetIndex].transform.position, Quaternion.identity);
                // Input stays closed while the frame and shell animate, so one touch cannot be
                // counted twice.
                canCollide = false;
                frameIndex++;
                // The frame for this letter bounces down 2 units; afterwards the shell fades and
                // flies into the frame of the same index.
                Vector3 finalPos = new Vector3(frames[frameIndex].transform.position.x, frames[frameIndex].transform.position.y - 2f);
                frames[frameIndex].transform.DOMove(finalPos, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
                {
                    Debug.Log("good shell");

					sManager.Play(goodFXClip);//Play the good answer sound

                    collectedShells.Add(targetIndex);
                    // Disabling the collider keeps a collected shell from triggering again.
                    shells[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                    shells[targetIndex].GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).SetEase(Ease.Linear);

                    shells[targetIndex].transform.DOMove(frames[shellsGoodIndex].transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                    canCollide = true;

                        // The word is done once every letter shell has been collected.
                        if (collectedShells.Count >= usedPositions.Count)
                        {
                            if (Asked >= ToAsk)
                            {
                                canCollide = false;
                                Debug.Log("END GAME GOOD");
                                foreach (int index in usedPositions)
                                {
                                    shells[index].GetComponentInChildren<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).SetEase(Ease.Linear);
                                }

                                die(DIE_FLAGS.COMPLETE_LEVEL);
                            }
                            else
                            {
                                Asked++;
                                canCollide = false;
                                Debug.Log("END LEVEL GOOD");

                                StartCoroutine(StartNextLevel());
                                foreach (int index in usedPositions)
                                {
                                    shells[index].GetComponentInChildren<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).SetEase(Ease.Linear);
                                }
                            }

                        }
                        else
                        {
                          shellsGoodIndex++;
                        }

                    });

                });
            }
            else if (usedPositions.Contains(targetIndex))
            {
                // A letter of the word touched out of order costs nothing.
                Debug.Log("WRONG!!! ...This letter is used in another position");
            }

            else
            {
                // Any shell outside usedPositions, the bomb or a distractor, costs a life. Unless
                // that ends the game, the shell is disabled and shrunk to zero; DoStart's DOScale
                // brings it back next round.
                Instantiate(bombEffect, shells[targetIndex].transform.position, Quaternion.identity);
                Debug.Log("Bad shell selected");

				sManager.Play(badFXClip);//Play the wrong answer sound

                int remainLifes = lifeHUD.decreaseLifes();
                if (remainLifes <= 0)
                {
                    // Cancels a pending DoStart so no new round starts after the game ends.
                    CancelInvoke();
                    StopAllCoroutines();
                    Debug.Log("END GAME BAD");
                    die(DIE_FLAGS.END_GAME);
                    return;
                }
                shells[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                shells[targetIndex].transform.DOScale(0, 0.2f);
            }

        }
    }

    /// <summary>
    /// Moves the picture frame down, then opens each shell by stepping children 1 to 3 at 0.02 s
    /// apart. Each shell's base sprite and letter fade in after a 0.2 s delay, and the bomb has no
    /// letter to fade. canCollide is set only after every shell has opened.
    /// </summary>
    private IEnumerator showShellsOpenAnimation()
    {
        ObjectsFramseTransform.DOMoveY(ObjectsFrameYToDescend, 0.5f).SetEase(Ease.Linear);
        for (int i = 0; i < scoici.Length; i++)
        {
            shells[i].transform.position = shellsInitialPositions[i];
            scoici[i].transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(1f, 0.2f).SetEase(Ease.Linear).SetDelay(0.2f);
            if (i != bombIndex)
            {
                shells[i].GetComponentInChildren<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f).SetEase(Ease.Linear).SetDelay(0.2f);
            }
            for (int k = 1; k <= 3; k++)
            {
                scoici[i].transform.GetChild(k).gameObject.SetActive(true);
                if (k >= 2)
                {
                    scoici[i].transform.GetChild(k - 1).gameObject.SetActive(false);
                }
                yield return new WaitForSeconds(0.02f);
            }
        }
        canCollide = true;
    }

    /// <summary>
    /// Waits 0.5 s for the letter fades started beside it, then clears per-round state and returns
    /// the frames 0.1 s apart. It closes each shell by stepping children 3 down to 1, restores the
    /// bomb shell, and resets every shell's position, collider and opacity before scheduling
    /// DoStart 1.5 s later.
    /// </summary>
    private IEnumerator StartNextLevel()
    {
        yield return new WaitForSeconds(0.5f);
        //reset values
        frameIndex = -1;
        shellsGoodIndex = 0;
        usedPositions.Clear();
        collectedShells.Clear();
        usedLetters.Clear();
        ObjectsFramseTransform.DOMoveY(ObjectsFramseTransformInitalYPosition, 0.2f).SetEase(Ease.Linear);

        int i;
        for (i = 0; i < frames.Length; i++)
        {
            frames[i].transform.DOMove(framesInitialPositions[i], 0.2f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.1f);
        }
        for (i = 0; i < scoici.Length; i++)
        {

            scoici[i].transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0f, 0.2f).SetEase(Ease.Linear);
            if (i != bombIndex)
            {
                shells[i].GetComponentInChildren<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.2f).SetEase(Ease.Linear);
            }
            for (int k = 3; k >= 1; k--)
            {
                scoici[i].transform.GetChild(k).gameObject.SetActive(true);
                if (k <= 2)
                {
                    scoici[i].transform.GetChild(k + 1).gameObject.SetActive(false);
                }
                yield return new WaitForSeconds(0.02f);
            }
        }

        //resetBomb
        shells[bombIndex].transform.GetChild(0).gameObject.SetActive(true);
        shells[bombIndex].GetComponent<SpriteRenderer>().sprite = shellCircleSprite;
        
        for (i = 0; i < shells.Length; i++)
        {
            shells[i].transform.position = shellsInitialPositions[i];
            shells[i].GetComponent<CircleCollider2D>().enabled = true;
            // Instantly brings back full opacity on shells faded out when collected.
            shells[i].GetComponent<SpriteRenderer>().DOFade(1f, 0);
        }
        Invoke("DoStart", 1.5f);
    }
}
