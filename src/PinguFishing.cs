/*
 * Runs a fishing round: a click drops the line quickly, then it climbs slowly while fish cross the
 * screen, and each fish the hook touches is either kept or costs a life. Start registers the
 * sounds and the hook's trigger handler and stores the line's resting height, and canClick gates
 * each new cast. DOTween callbacks carry control: Update starts the drop, StartMovingUp spawns
 * fish and starts the climb, StopMovingUp clears leftovers, and PutFishInBag moves the catch into
 * the basket and then allows another cast or ends the level. spawnedFish and collectedFish are
 * rebuilt each trip and shared by the spawner, the hook handler and the cleanup.
 */
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Sound;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PinguFishing : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner badEffectPrefab;

    public GameObject fishPrefab;

    public Transform fishingLine;

    public FishingLineController fishingLineController;

    public float fishingLineBottomY = 5.64f;

    /// <summary>
    /// Duration in seconds of the climb; the drop takes a fifth of it, so 3 gives a 0.6 s drop.
    /// </summary>
    public float fishingLineMoveTime = 3f;

    public Transform basket;

    public GameObject hook;

    public int numberOfFishToAsk = 10;

    /// <summary>
    /// Basket height shared out over numberOfFishToAsk fish: each fish goes to fishCollected * this
    /// / numberOfFishToAsk, so with 0.4 and 10 the fourth fish lands at local y 0.16.
    /// </summary>
    public float maxFishPositionInBasket = 0.4f;

    public ObjectSequence pinguHead;

    public Transform[] spawnPoints;

    public bool canClick = false;

    /// <summary>
    /// World Y of the line at Start, the height each climb returns to.
    /// </summary>
    private float fishingLineStartingYPosition;

    /// <summary>
    /// Counts caught fish across all trips and is never reset, so it drives both basket heights and
    /// the win check.
    /// </summary>
    private int fishCollected;
    private List<GameObject> spawnedFish;
    private List<GameObject> collectedFish;

    private SoundManager sManager = null;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    void Start () 
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        // Every trigger the hook enters goes to HookTriggeredEntered.
        hook.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += HookTriggeredEntered;

        fishingLineStartingYPosition = fishingLine.transform.position.y;

        putQ();
    }

    private void HookTriggeredEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Only colliders whose name contains "fish" count, and disabling the collider first stops
        // that collider from firing the hook again.
        if (!other.name.Contains("fish")) return;
        
        other.enabled = false;
        
        // The collider sits on a child of the fish, so its parent is the object that gets moved,
        // stopped or destroyed.
        Transform fish = other.transform.parent;
        
        // Taking the fish out here keeps DestroyLeftoverFish from destroying a hooked fish when
        // the climb ends.
        if (spawnedFish.Contains(fish.gameObject))
        {
            spawnedFish.Remove(fish.gameObject);
        }
        
        fish.gameObject.GetComponent<FishController>().StopMoving();

        if (other.name.Contains("good"))
        {
            Debug.Log("GOOD FISH COLLECTED");
            sManager.Play(clickFXClip);
            // Parenting to the hook makes the good fish ride up with the line until PutFishInBag
            // reparents it to the basket.
            fish.parent = eventTarget.transform;
            fish.localPosition = Vector3.zero;
            collectedFish.Add(fish.gameObject);
        }
        else
        {
            Debug.Log("BAD FISH COLLECTED");

            sManager.Play(badFXClip);

            // When the returned value is zero or less, the line's tweens are killed so the climb's
            // completion callback never runs, and the level ends.
            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;

                //-- kill all animations
                fishingLine.DOKill();

                Debug.Log("END GAME BAD");

                die(DIE_FLAGS.END_GAME);

                return;
            }

            // A bad fish is not kept: the effect plays where its collider was and the fish is
            // destroyed.
            Instantiate(badEffectPrefab, other.transform.position, Quaternion.identity);

            Destroy(fish.gameObject);
        }
    }

    void putQ ()
    {
        canClick = true;
    }

    //-- Update is called once per frame

    void Update () 
    {
        if (!canClick)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            canClick = false;

            // The quick drop ends by calling StartMovingUp; canClick stays false until the trip
            // finishes, so clicks meanwhile are ignored.
            fishingLine.DOMoveY(fishingLineBottomY , fishingLineMoveTime * 0.2f).SetEase(Ease.Linear).OnComplete(StartMovingUp);
        }
    }

    private void StartMovingUp()
    {
        // A fresh list each trip, so the hook handler and PutFishInBag only see fish from this
        // climb.
        collectedFish = new List<GameObject>();

        GenerateFish();

        // Rotation is allowed only while climbing; StopMovingUp turns it off and straightens the
        // line.
        fishingLineController.canRotate = true;

        fishingLine.DOMoveY(fishingLineStartingYPosition, fishingLineMoveTime).SetEase(Ease.Linear).OnComplete(StopMovingUp);
    }

    private void GenerateFish()
    {
        spawnedFish = new List<GameObject>();

        int startIndex;
        int endIndex;

        // Spawn points are read in pairs (0,1), (2,3) and so on; a coin flip picks which point of
        // each pair the fish starts at and which one it heads to, so each pair yields one fish.
        for (int i = 0; i < spawnPoints.Length; i +=2)
        {
            if (Random.value <= 0.5f)
            {
                startIndex = i;
                endIndex = i + 1;
            }
            else
            {
                startIndex = i + 1;
                endIndex = i;
            }

            var fish = Instantiate(fishPrefab, spawnPoints[startIndex].position, Quaternion.identity);
            fish.GetComponent<FishController>().FishInit(spawnPoints[startIndex].position.x, spawnPoints[endIndex].position.x, 2f, 5f);
            spawnedFish.Add(fish);
        }
    }

    private void StopMovingUp()
    {
        fishingLineController.canRotate = false;

        fishingLine.rotation = Quaternion.identity;
            
        // Fish never hooked are destroyed before the catch is lifted away.
        DestroyLeftoverFish();

        MoveCollectedFishOutOfScreen();
    }

    private void DestroyLeftoverFish()
    {
        if (spawnedFish.Count > 0)
        {
            foreach (var fish in spawnedFish)
            {
                fish.transform.DOKill();
                Destroy(fish);
            }

            spawnedFish.Clear();
        }
    }

    private void MoveCollectedFishOutOfScreen()
    {
        if (collectedFish.Count > 0)
        {
            // With a catch, the line rises 1.5 units above rest in 0.4 s before the fish are
            // bagged; with none, the next cast is allowed at once.
            fishingLine.DOMoveY(fishingLineStartingYPosition + 1.5f, 0.4f).SetEase(Ease.Linear).OnComplete(PutFishInBag);
        }
        else
        {
            canClick = true;
        }
    }

    private void PutFishInBag()
    {
        foreach (var fish in collectedFish)
        {
            // Counted one by one, so each fish of a trip gets its own height in the basket.
            fishCollected++;
            fish.transform.parent = basket;

            // Zeroes x and z in basket space while keeping the old local y, so the tween below
            // only moves the fish vertically.
            fish.transform.localPosition = new Vector3(0f, fish.transform.localPosition.y, 0f);
            fish.transform.DOLocalMoveY(fishCollected * maxFishPositionInBasket / numberOfFishToAsk, 0.4f).SetEase(Ease.Linear);
            fish.transform.DOScale(Vector3.one * 0.6f, 0.4f).SetEase(Ease.Linear);
        }
        // Cleared so the bagged fish are not handled again.
        collectedFish.Clear();

        // Uses >= because one trip can add several fish and pass the target, e.g. 9 then two more
        // gives 11.
        if (fishCollected >= numberOfFishToAsk)
        {
            // Casting stays off, and EndGame runs through Invoke by name after 0.5 s, so the
            // method name and the string must stay the same.
            canClick = false;

            //-- allow fish to get to position
            Invoke("EndGame", 0.5f);
        }
        else
        {
            // The line returns to rest after a 0.4 s delay, once the bagging tweens are done, and
            // only then can a new cast start.
            fishingLine.DOMoveY(fishingLineStartingYPosition, 0.4f).SetEase(Ease.Linear).SetDelay(0.4f).OnComplete(delegate 
            {
                canClick = true;
            });
        }
    }

    /// <summary>
    /// die(DIE_FLAGS.COMPLETE_LEVEL) waits for the reward particles to finish instead of being called
    /// here.
    /// </summary>
    private void EndGame()
    {
        sManager.Play(goodFXClip);
        var effect = Instantiate(goodEffectPrefab, basket.position, Quaternion.identity);

        // The level completes from the effect's ParticleSystemDone event, not from here.
        effect.ParticleSystemDone += GoodEffectDone;
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");

        die(DIE_FLAGS.COMPLETE_LEVEL);
    }    
}
