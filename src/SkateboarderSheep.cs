using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Game where each correct syllable or word pick pushes a skateboarding sheep up a ramp; after
/// toAsk questions it ends as a win, and running out of lives ends it as a loss.
/// </summary>
public class SkateboarderSheep : MainGameScript
{
    public LifeHUD lifeHUD;

    public int toAsk = 10;
    public AudioClip goodFX, badFX;
    public float angleIncreaseAmount = 13f;
    public float sheepSkateboardingSpeed = 1f;
    /// <summary>
    /// Group indices below this value are syllable groups, the rest are word groups; with 13,
    /// groups 0..12 are syllables.
    /// </summary>
    public byte silabesEndWordsStartIndex = 13;
    public MultiDimensionalAudioArray[] speechFX;
    public ParticleSystemCleaner goodEffectPrefab, badEffectPrefab;
    public GameObject relistenBtn;
    public ObjectSequence[] words;
    /// <summary>
    /// -1 means the sheep has not skated yet, so the first run skips the direction flip.
    /// </summary>
    private int lastSheepSequenceIndex = -1;

    public MultiDimensionalSpriteArray[] wordGroups;
    public Transform sheepTransformForCamera, sheepParent;
    public ObjectSequence sheep;
    public Transform sheepTransform;
    public bool canClick = false;
    int asked = 0;
    int currentGroupIndex;
    Randomizer rndSilabeGroup;
    Randomizer rndWordGroup;
    int goodWordIndex, badWordIndex;
    List<ObjectSequence> alreadyClicked;

    /// <summary>
    /// Signed ramp angle in degrees: positive going up one side, negative the other, clamped to
    /// plus or minus 89, where the sheep leaves the ramp and jumps.
    /// </summary>
    public float sheepAngle = 0f;
    float jumpInAirDistance;
    float sheepParentInitialY;
    bool stopSheepMovement;
    int goodSequenceIndex;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;
    private SoundClip[][] speechFXClip;

    AudibleSound reListenSound;

   

  
   

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        speechFXClip = new SoundClip[speechFX.Length][];

        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = new SoundClip[speechFX[i].elements.Length];
            for (int j = 0; j < speechFXClip[i].Length; j++)
            {
                speechFXClip[i][j] = sManager.addSound(speechFX[i][j], "VOICE");
            }
        }

        
        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        foreach (ObjectSequence os in words)
            os.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += WordClicked;

        // The first four questions draw from syllable groups and later ones from word groups, so
        // both ranges must stay non-empty.
        rndSilabeGroup = new Randomizer(0, silabesEndWordsStartIndex - 1, true);
        // Assumes every entry of words has the same child count as words[0].
        rndWordGroup = new Randomizer(silabesEndWordsStartIndex, words[0].children.Length - 1, true);

        // Base height that the jump tween always returns to.
        sheepParentInitialY = sheepTransformForCamera.position.y;

        putQ();
    }

    /// <summary>
    /// Runs one swing of the ramp and calls itself again from the tween callbacks, so the sheep
    /// keeps skating back and forth until stopSheepMovement halts it.
    /// </summary>
    void StartSkatebording()
    {
        int sheepSequenceIndex = 0;
        if (lastSheepSequenceIndex == -1)
        {
            sheepSequenceIndex = 0;
        }
        else
        {
            // Each swing mirrors the angle, so the sheep rides to the other side of the ramp.
            sheepAngle *= -1;//schimb 'de la sik la sak'

            //daca doar inversez unghiul fara sa schimb pozitia sprite-ului se strica sprite-ul
            bool negativeScaleXAlready = true;
            // At plus or minus 89 the sheep came down from a jump facing downward and is already
            // mirrored, so the scale flip is skipped there.
            if (sheepAngle < 0)
            {
                if (sheepAngle == -89f)
                    negativeScaleXAlready = false;// merg in sus la fel de sik ca in jos. 
                                                  //Mai trebuie doar inversat scale-x-ul sprite-ului, pentru ca la fel trebuie sa fie inversat si la unghiul de acum
            }
            else
            {
                if (sheepAngle == 89f)
                    negativeScaleXAlready = false;// merg in sus la fel de sik ca in jos. 
                                                  //Mai trebuie doar inversat scale-x-ul sprite-ului, pentru ca la fel trebuie sa fie inversat si la unghiul de acum
            }

            if (negativeScaleXAlready)
                sheepTransform.localScale = new Vector3(-1 * sheepTransform.localScale.x, 1, 1);
            //o noua oaie
        }

        // Picks a sheep pose different from the previous one; this needs at least two children in
        // sheep or the loop never ends.
        do
            sheepSequenceIndex = UnityEngine.Random.Range(0, 4);
        while (sheepSequenceIndex == lastSheepSequenceIndex);

        lastSheepSequenceIndex = sheepSequenceIndex;
        sheep.setCurrentChildIndex(sheepSequenceIndex);


        Ease sheepEase = Ease.InOutQuad;
        float skateSpeed = sheepSkateboardingSpeed;
        // Near-vertical swings run linear and at 0.8 of the duration to feed straight into the
        // jump.
        if (sheepAngle == -89f || sheepAngle == 89f)
        {
            sheepEase = Ease.Linear;
            skateSpeed *= .8f;
        }

        sheepParent.DORotate(new Vector3(0, 0, sheepAngle), skateSpeed)
            .SetEase(sheepEase)
            .OnComplete(() =>
            {
                if (sheepAngle == -89f || sheepAngle == 89f)
                {
                    // Rise time grows with jump height; for example a speed of 1 and a height of
                    // 1.5 gives 1 * 0.3 * 0.45 = 0.135 s up and the same down.
                    float durataInSus = sheepSkateboardingSpeed * 0.3f * (jumpInAirDistance * 0.3f);
                    //ma duc in sus
                    sheepTransformForCamera.DOMoveY(sheepParentInitialY + jumpInAirDistance, durataInSus)
                        .SetEase(Ease.OutQuad)
                        .OnComplete(() =>  //am ajuns in sus
                        {

                            //pun oaia sa se uite in jos
                            sheepTransform.localScale = new Vector3(-1 * sheepTransform.localScale.x, 1, 1);
                            //o noua oaie
                            do
                                sheepSequenceIndex = UnityEngine.Random.Range(0, 4);
                            while (sheepSequenceIndex == lastSheepSequenceIndex);

                            lastSheepSequenceIndex = sheepSequenceIndex;
                            sheep.setCurrentChildIndex(sheepSequenceIndex);
                        });

                    //ma duc in jos
                    sheepTransformForCamera.DOMoveY(sheepParentInitialY, durataInSus)
                        .SetEase(Ease.InQuad)
                        .SetDelay(durataInSus)
                        .OnComplete(StartSkatebording);
                }
                else
                {
                    // Set by SlowDownSheep when the angle falls back to 0; the sheep then rolls
                    // flat once and stops instead of swinging again.
                    if (stopSheepMovement)
                    {
                        stopSheepMovement = false;
                        //las oaia sa se uite in fata
                        sheepTransform.localScale = new Vector3(-1 * sheepTransform.localScale.x, 1, 1);
                        sheepParent.DORotate(new Vector3(0, 0, 0), skateSpeed)
                            .SetEase(sheepEase)
                            .OnComplete(() =>
                            {
                                sheepTransform.localScale = new Vector3(1, 1, 1);
                            });
                    }
                    else
                    {
                        StartSkatebording();
                    }
                }
            });

    }

    void WordClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick && !alreadyClicked.Contains(target))
            {

                // Only the index within words decides the answer, so words and wordGroups must be
                // in the same order.
                if (Array.IndexOf(words, target) == goodWordIndex)
                {
                    //good click
                    canClick = false;
                    Debug.Log("GOOD CLICK");
                    
                    sManager.Play(goodFXClip);
                    // PushSheep runs only after canClick is cleared, so a single right answer
                    // cannot push twice.
                    PushSheep();
                    Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
             }
                
                else
                {
                    //bad click
                    Debug.Log("BAD CLICK");
                    Instantiate(badEffectPrefab, target.transform.position, Quaternion.identity);
                    sManager.Play(badFXClip);

                    // The movement tweens are killed before die so the recursive skating chain
                    // stops.
                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        //end game;

                        sheepParent.DOKill();
                        sheepTransformForCamera.DOKill();

                        canClick = false;
                        Debug.Log("END GAME BAD");
                        die(DIE_FLAGS.END_GAME);
                    }
                    else
                    {
                        //not end game
                        SlowDownSheep();
                        // A wrong choice stays blocked for the rest of this question, so only the
                        // other button can still be clicked.
                        alreadyClicked.Add(target);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Increases the swing; only from flat (angle 0) with no swing running does it start the
    /// skating loop, otherwise the running loop picks up the new angle on its next swing.
    /// </summary>
    void PushSheep()
    {
        //'impunge' oaia
        if (sheepAngle == 0)
        {
            //oaia e in plan, o impingem de jos
            sheepAngle += angleIncreaseAmount;
            // A stop still pending means the last swing is running: it goes on instead of stopping.
            if (stopSheepMovement)
                stopSheepMovement = false;
            else
                StartSkatebording();
        }
        else if (sheepAngle < 0)
        {
            //oaia e coborare, o impingem mai de jos
            sheepAngle -= angleIncreaseAmount;
            if (sheepAngle < -89f)
            {
                sheepAngle = -89f;
                // The first jump adds 1.5 units of height and each later push at the clamp adds
                // 0.9.
                if(jumpInAirDistance == 0)
                    jumpInAirDistance += 1.5f;
                else
                    jumpInAirDistance += .9f;
                
            }

        }
        else
        {

            //oaia e urcare, o impingem mai de sus
            sheepAngle += angleIncreaseAmount;
            if (sheepAngle > 89f)
            {
                sheepAngle = 89f;
                if (jumpInAirDistance == 0)
                    jumpInAirDistance += 1.5f;
                else
                    jumpInAirDistance += .9f;
            }

        }

    }

    /// <summary>
    /// Undoes part of the last push: jump height goes first, then the angle by one step; at 0 the
    /// sheep is marked to stop.
    /// </summary>
    void SlowDownSheep()
    {
        //opresc 'ultima actiune'
        if (sheepAngle == 0)
        {
            //oaia e in plan, nu fac nimic
            return;
        }

        // While the sheep is jumping, a wrong answer only lowers the jump and leaves the angle
        // alone.
        if (jumpInAirDistance > 0)
        {
            jumpInAirDistance -= .9f;
            if (jumpInAirDistance < 0)
            {
                // The height never goes below 0.
                jumpInAirDistance = 0;
                return;
            }
        }
        else if (sheepAngle < 0)
        {
            //oaia e coborare, opresc ultima batae
            sheepAngle += angleIncreaseAmount;
            if (sheepAngle > 89f)
            {
                sheepAngle = 89f;//bam, nu merg mai in sus ca s-ar sparge
                return;
            }
            // A step past 0 (after a clamp to 89 the steps no longer land on 0) also stops.
            if (sheepAngle >= 0)
            {
                sheepAngle = 0;
                //pun obersvatie pentru urmatoarea actiune
                stopSheepMovement = true;
                return;
            }
        }
        else
        {

            //oaia e urcare, opresc ultima batae
            sheepAngle -= angleIncreaseAmount;
            if (sheepAngle < -89f)
            {
                sheepAngle = -89f;//bam, nu merg mai in jos ca s-ar sparge
                return;
            }

            if (sheepAngle <= 0)
            {
                sheepAngle = 0;
                //pun obersvatie pentru urmatoarea actiune
                stopSheepMovement = true;
                return;
            }
        }
    }

    /// <summary>
    /// ===================Q STUFF=================================
    /// </summary>
    private void GoodEffectDone(ParticleSystemEvent target)
    {
        // asked is raised in putQ, so this holds after the toAsk-th correct answer.
        if (asked >= toAsk)
        {
            //end game
            Debug.Log("END GAME GOOD");
            die(DIE_FLAGS.COMPLETE_LEVEL);
        }
        else
        {
            putQ();
        }
    }

    void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            if (reListenSound != null)
            {
                if (!reListenSound.isPlaying)
                {
                    reListenSound.Play();
                }
            }
            else
            {
                // Plays the current prompt again; the isPlaying check above keeps taps from
                // overlapping it.
                reListenSound = sManager.Play(speechFXClip[currentGroupIndex][goodSequenceIndex]);

            }
        }
    }

    /// <summary>
    /// Sets up the next question: picks a group, shows it on both buttons, puts the prompt on a
    /// random side and the distractor on the other, then plays the prompt.
    /// </summary>
    void putQ()
    {
        asked++;
        alreadyClicked = new List<ObjectSequence>();

        if (asked <= 4)
        {
            currentGroupIndex = rndSilabeGroup.getRandom();
        }
        else
        {
            currentGroupIndex = rndWordGroup.getRandom();
        }

        // The correct answer goes left or right with even odds.
        goodWordIndex = (UnityEngine.Random.value < 0.5f) ? 0 : 1;
        badWordIndex = (goodWordIndex == 0) ? 1 : 0;

        foreach (ObjectSequence os in words)
            os.setCurrentChildIndex(currentGroupIndex);

        goodSequenceIndex = UnityEngine.Random.Range(0, wordGroups[goodWordIndex][currentGroupIndex].children.Length);
        wordGroups[goodWordIndex][currentGroupIndex].setCurrentChildIndex(goodSequenceIndex);
        Debug.Log("Good word index: " + goodWordIndex);

        if (reListenSound != null && reListenSound.isPlaying)
        {
            reListenSound.Stop();
        }

        reListenSound = sManager.Play(speechFXClip[currentGroupIndex][goodSequenceIndex]);

        int badSequenceIndex;

        // Loops forever if the bad side group holds only one element and it equals
        // goodSequenceIndex.
        do
            badSequenceIndex = UnityEngine.Random.Range(0, wordGroups[badWordIndex][currentGroupIndex].children.Length);
        while (badSequenceIndex == goodSequenceIndex);

        wordGroups[badWordIndex][currentGroupIndex].setCurrentChildIndex(badSequenceIndex);

        // Clicks are accepted only once the question is fully set up.
        canClick = true;
        
    }
    /// <summary>
    /// ===================END Q STUFF=============================
    /// </summary>
}
