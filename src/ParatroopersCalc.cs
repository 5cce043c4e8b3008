/*
 * Runs an arithmetic round: each house shows a two-digit number plus or minus a one-digit number,
 * and an astronaut floats about carrying one house's result, which the player must click. Start
 * registers the house click handlers and the randomizers, then putQ gives every house a distinct
 * result and launches the first astronaut. A correct click flies the astronaut to the house.
 * FadeOutNumbers then hides the astronaut and that house's sum, and NumberFadeEnded launches the
 * next astronaut, starts a new round through ResetGame, or completes the level. Wrong clicks cost
 * lives, and running out ends the game. currentGoodHouseIndex and currentAstronautIndex are shared
 * by all these steps and are set only in StartAstronautLanding.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Common;
using EduUtils.Interface;

public class ParatroopersCalc : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public ParticleSystemCleaner goodEffectPrefab;

    public SpriteRenderer bgRenderer;
    public GameObject[] houses;
    /// <summary>
    /// One entry per house, with the tens-digit sequence at [0] and the units-digit sequence at
    /// [1]; house i also uses rightNumbers[i] and operators[i], so all four arrays must be as long
    /// as houses.
    /// </summary>
    public MultiDimensionalSpriteArray[] leftNumbers;
    public ObjectSequence[] rightNumbers;
    public ObjectSequence[] operators;

    public Transform[] astronauts;
    /// <summary>
    /// Per-astronaut tens [0] and units [1] sequences that show the result the astronaut carries.
    /// </summary>
    public MultiDimensionalSpriteArray[] astronautNumbers;

    /// <summary>
    /// Rounds before the level completes; with the defaults of 3 rounds of 3 astronauts, the player
    /// must place 9 astronauts correctly.
    /// </summary>
    public int toAsk = 3;
    public int astronautsPerRound = 3;
    public float astronautPunchTime = 5f;
    public float astronautMoveTime = 6f;

    private Randomizer rndAstronaut;
    private Randomizer rndHouse;
    private Randomizer rndLeftNumber;
    private Vector3 astronautsInitialPosition;

    private int currentGoodHouseIndex;
    private int currentAstronautIndex;

    /// <summary>
    /// Rounds started so far; putQ increments it at the start of a round, so asked &gt;= toAsk
    /// becomes true only after the last round's final landing.
    /// </summary>
    private int asked;
    /// <summary>
    /// Astronauts launched this round, including the one in the air; StartAstronautLanding
    /// increments it at launch and ResetGame zeroes it.
    /// </summary>
    private int astronautsLanded;

    /// <summary>
    /// Results already given to houses this round, so that no two houses share an answer.
    /// </summary>
    private List<int> sums;
    /// <summary>
    /// Wrong houses already clicked for the current astronaut, so each costs a life only once; the
    /// list is emptied for every new astronaut.
    /// </summary>
    private List<GameObject> alreadyClicked;
    public bool canClick;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, EduSoundTypes.SFX);
        badFXClip = sManager.addSound(badFX, EduSoundTypes.SFX);

        foreach (GameObject house in houses)
        {
            house.GetOrAddComponent<MouseEventSystem>().MouseEvent += HouseClicked;
        }

        rndAstronaut = new Randomizer(astronauts);
        rndHouse = new Randomizer(houses);
        rndLeftNumber = new Randomizer(15, 30);
        // ResetGame returns every astronaut to this position, taken from the first astronaut.
        astronautsInitialPosition = astronauts[0].position;

        putQ();
    }

    private void HouseClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            if (System.Array.IndexOf(houses, target) == currentGoodHouseIndex && !alreadyClicked.Contains(target))
            {
                canClick = false; //blocheaza selectarea, daca a dat bine

                Debug.Log("GOOD CLICK");
                sManager.Play(goodFXClip);
                Instantiate<ParticleSystemCleaner>(goodEffectPrefab, target.transform.position, Quaternion.identity);

                // Kills the astronaut's running wander and wobble tweens so they cannot override
                // the flight to the house.
                astronauts[currentAstronautIndex].DOKill();
                astronauts[currentAstronautIndex].DOMove(target.transform.position, 2.5f)
                    .SetEase(Ease.InOutQuad)
                    .OnComplete(FadeOutNumbers);
            }
            else
            {
                if (!alreadyClicked.Contains(target))
                {
                    Debug.Log("BAD CLICK");
                    sManager.Play(badFXClip);

                    // decreaseLifes returns the lives left; at zero the game ends, otherwise the
                    // house is remembered and further clicks on it are ignored.
                    int livesLeft = lifeHUD.decreaseLifes();
                    if (livesLeft <= 0)
                    {
                        Debug.Log("END GAME BAD");
                        die(DIE_FLAGS.END_GAME);

                    }
                    else alreadyClicked.Add(target);

                }
            }
        }
    }

    private void FadeOutNumbers()
    {
        astronauts[currentAstronautIndex].gameObject.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        leftNumbers[currentGoodHouseIndex][0].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        leftNumbers[currentGoodHouseIndex][1].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        rightNumbers[currentGoodHouseIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        operators[currentGoodHouseIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);

        // Waits for the 0.5 s fades to finish before deciding what comes next.
        Invoke("NumberFadeEnded", 0.5f);
    }

    private void NumberFadeEnded()
    {
        // With the defaults, the third correct landing of round 1 gives 3 >= 3 and asked 1 < 3, so
        // a new round starts; after round 3 the level completes.
        if (astronautsLanded >= astronautsPerRound)
        {
            if (asked >= toAsk)
            {
                Debug.Log("END GAME GOOD");
                die(DIE_FLAGS.COMPLETE_LEVEL);
            }
            else
            {
                // Fades the background sprite to opaque; ResetGame runs after the same 0.2 s and
                // fades it back to transparent.
                bgRenderer.DOFade(1f, 0.2f);
                Invoke("ResetGame", 0.2f);
            }

        }
        else
        {
            alreadyClicked = new List<GameObject>(); //resetez si casele deja apasate
            // The next astronaut reuses this round's numbers; only the clicked-house list and
            // clicking are reset.
            canClick = true;
            StartAstronautLanding();
        }
    }

    private void ResetGame()
    {
        astronautsLanded = 0;
        rndAstronaut.randomRule.Reset();
        rndHouse.randomRule.Reset();
        foreach (Transform astronaut in astronauts)
        {
            astronaut.position = astronautsInitialPosition;
            var spriteR = astronaut.gameObject.GetComponent<SpriteRenderer>();
            // Restores full alpha, because FadeOutNumbers left the used astronauts and digits
            // transparent.
            spriteR.color = new Color(spriteR.color.r, spriteR.color.g, spriteR.color.b, 1f);
        }

        for (int i = 0; i < leftNumbers.Length; i++)
        {
            var spriteR = leftNumbers[i][0].CurrentChild.GetComponent<SpriteRenderer>();
            spriteR.color = new Color(spriteR.color.r, spriteR.color.g, spriteR.color.b, 1f);

            spriteR = leftNumbers[i][1].CurrentChild.GetComponent<SpriteRenderer>();
            spriteR.color = new Color(spriteR.color.r, spriteR.color.g, spriteR.color.b, 1f);
        }

        foreach (ObjectSequence rightNumber in rightNumbers)
        {
            var spriteR = rightNumber.CurrentChild.GetComponent<SpriteRenderer>();
            spriteR.color = new Color(spriteR.color.r, spriteR.color.g, spriteR.color.b, 1f);
        }

        foreach (ObjectSequence operatorSign in operators)
        {
            var spriteR = operatorSign.CurrentChild.GetComponent<SpriteRenderer>();
            spriteR.color = new Color(spriteR.color.r, spriteR.color.g, spriteR.color.b, 1f);
        }

        bgRenderer.DOFade(0f, 0.2f);
        putQ();
    }

    private void putQ()
    {
        asked++;

        sums = new List<int>();
        alreadyClicked = new List<GameObject>();
        GenerateNumbers();
        StartAstronautLanding();

        canClick = true; //a terminat operatiile, poate da click
    }


    private void GenerateNumbers()
    {
        for (int i = 0; i < houses.Length; i++)
        {
            int sum = 0, leftNr = 15, rightNr = 0, lastDigit = 0, operat = 0, maxRightNr;

            while (true)
            {
                // Resets the left-number randomizer when it is empty so that it never runs dry
                // across houses and rounds.
                if (!rndLeftNumber.randomRule.hasNumbersLeft())
                {
                    rndLeftNumber.randomRule.Reset();
                }
                leftNr = rndLeftNumber.getRandom(false);
                lastDigit = leftNr % 10;
                // A units digit of 9 with addition, or 0 with subtraction, would give a limit of 0
                // below, and Random.Range(1, 1) still returns 1, which would cross a ten.
                if (lastDigit == 0 || lastDigit == 9)
                    continue;

                operat = 0;
                // operat 0 means addition and 1 means subtraction, here and wherever an operators
                // child index is read.
                if (Random.value > 0.5f) operat = 1;

                // The limit keeps the result inside leftNr's ten: adding to a units digit of 5–8
                // allows at most 9 minus that digit (27 allows 1 or 2, giving 28 or 29),
                // subtracting from 1–4 allows at most the digit (23 gives 20–22), and otherwise up
                // to 5.
                maxRightNr = 5;
                if (operat == 0)
                {
                    if (lastDigit - 5 >= 0)
                        maxRightNr -= (lastDigit - 4);
                }
                else
                {
                    if (lastDigit - 5 < 0)
                        maxRightNr = lastDigit;
                }

                // Integer Random.Range excludes the upper bound, so this yields 1 to maxRightNr.
                rightNr = Random.Range(1, maxRightNr + 1);

                sum = leftNr;
                if (operat == 0) sum += rightNr;
                else sum -= rightNr;

                // A result already used by another house is redrawn from scratch.
                if (sums.Contains(sum))
                    continue;

                break;
            }

            sums.Add(sum);

            // StartAstronautLanding later reads these child indices back to rebuild the house's
            // result.
            leftNumbers[i][0].setCurrentChildIndex(leftNr / 10);
            leftNumbers[i][1].setCurrentChildIndex(lastDigit);
            operators[i].setCurrentChildIndex(operat);
            rightNumbers[i].setCurrentChildIndex(rightNr);
        }
    }

    /// <summary>
    /// Rebuilds the chosen house's result from its shown digits, for example 2, 7, operator 0 and 2
    /// giving 29, then writes tens and units onto the chosen astronaut and sends it off.
    /// </summary>
    private void StartAstronautLanding()
    {
        astronautsLanded++;

        currentAstronautIndex = rndAstronaut.getRandom(false);
        currentGoodHouseIndex = rndHouse.getRandom(false);

        uint leftNr = leftNumbers[currentGoodHouseIndex][0].CurrentChildIndex * 10 + leftNumbers[currentGoodHouseIndex][1].CurrentChildIndex;
        int rightNr = (int)rightNumbers[currentGoodHouseIndex].CurrentChildIndex;

        int sum = (int)leftNr;

        if (operators[currentGoodHouseIndex].CurrentChildIndex == 0) sum += rightNr;
        else sum -= rightNr;

        astronautNumbers[currentAstronautIndex][0].setCurrentChildIndex(sum / 10);
        astronautNumbers[currentAstronautIndex][1].setCurrentChildIndex(sum % 10);
        // The first leg goes to (0, 3) with OutQuad easing; later legs use InOutQuad.
        MoveAstronaut(0, 3, false);
    }

    /// <summary>
    /// On completion each leg starts another one toward a random point with x between -5 and 5 and
    /// y between 0 and 4, so the astronaut keeps moving until HouseClicked kills its tweens.
    /// doPunch only selects the easing, and the wobble runs on every leg.
    /// </summary>
    private void MoveAstronaut(float x, float y, bool doPunch = true)
    {
        astronauts[currentAstronautIndex].transform.DOPunchRotation(new Vector3(0, 0, 5f), astronautPunchTime, 1, 1f);
        astronauts[currentAstronautIndex].transform.DOMove(new Vector3(x, y, 0f), astronautMoveTime)
            .SetEase(doPunch ? Ease.InOutQuad : Ease.OutQuad)
            .OnComplete(()=> {
                MoveAstronaut(Random.Range(-5f, 5f), Random.Range(4f, 0f), true);
            });
    }
}
