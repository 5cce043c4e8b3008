/*
 * Runs an odd-one-out round game in which four fish spawn, one differs from the rest, and the
 * player must click that one under a spotlight that follows the cursor. DoStart picks one of three
 * spawn modes, where the odd fish differs by prefab, by the pattern on an activated shape child,
 * or by color. Each mode wires the odd fish to IntrusClicked and the others to clickedFish. A
 * matching fish costs a life and can end the game. The odd fish is carried off in the bag, the
 * rest are cleared, and the next round starts or the level completes once Asked reaches ToAsk.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using DG.Tweening;
using System.Collections;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using System.Collections.Generic;



public class FishMainScript : MainGameScript {
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    public GameObject[] Fish;
    public Transform[] FishPositions;

    public Transform instancePosition;
    public Transform endPosition;

    private Randomizer fishRandom;
    private Randomizer posRandom;

    private Randomizer shapeRandom;
    private Randomizer badShapeRandom;
    private Randomizer collorRandom;
    private Randomizer shapeChildRandom;
    private Randomizer modRandom;

    public GameObject lightOB;
    Vector3 mousePosition;
    /// <summary>
    /// While true, Update pins the spotlight object to the cursor; it is cleared during the bag
    /// animation so the light stays where the player clicked.
    /// </summary>
    private bool follow = true;

    private ObjectSequence fishShapes;
    private int badShapeIndex;
    private int goodShapeIndex;
    private int shapeLenght;
    private int ShapeIndex;

    private int badIndex;
    private int BadPosIndex;

    public int modIndex;

    /// <summary>
    /// Gates both click handlers; it is cleared when a round is won or lost and set again only
    /// after all four fish of the next round have spawned, though its initial true lets clicks
    /// through while the first round spawns.
    /// </summary>
    private bool canClick = true;
    private bool setGoodFish=true;
    private bool setBadFish=true;
    /// <summary>
    /// Pattern indices for the matching and odd fish in mode 1; they persist across rounds, and -1
    /// means none chosen yet, so the first draw accepts any child.
    /// </summary>
    private int gIndex=-1;
    private int bIndex=-1;
    
    /// <summary>
    /// Asked is incremented in each DoStart, so it counts rounds begun; after the odd fish is
    /// caught, Asked &gt;= ToAsk completes the level, e.g. ToAsk 3 ends after the third round.
    /// </summary>
    public int ToAsk;

    [ReadOnly]
    public int Asked;

    public GameObject Bag;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    // Use this for initialization
    void Start () {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        fishRandom = new Randomizer(0, 2, true);
        posRandom = new Randomizer(0, 3, true);
        shapeRandom = new Randomizer(0, 2, true);
        badShapeRandom = new Randomizer(0, 2, true);
        collorRandom = new Randomizer(0, 3, true);
        modRandom = new Randomizer(0, 2, true);
        
        Transform LightOBChild=lightOB.transform.GetChild(0);
        Light spotLight= LightOBChild.GetComponent<Light>();
        
        // Opens the spotlight from 0 to 30 degrees over one second as the first round begins.
        StartCoroutine(increaseSpotAngle(spotLight, 0, 30, 1));
        DoStart();
    }

    void Update()
    {
        if (follow)
        {
            mousePosition = EduUtils.Common.EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePosition.z = 0;
            lightOB.transform.position = mousePosition;
        }
    }

    void DoStart()
    {

        // The mode picks which of the three spawn coroutines runs this round.
        modIndex = modRandom.getRandom();
        // Resetting both flags lets mode 1 draw fresh pattern indices once per round.
        setGoodFish = true;
        setBadFish = true;

        if (modIndex == 0)
        {
            StartCoroutine(StartSpawnFish());
        }

        else if (modIndex == 1)
        {
            StartCoroutine(StartSpawnFish_1());
        }
        else if (modIndex == 2)
        {
            StartCoroutine(StartSpawnFish_2());
        }


        follow = true;
        // Child 0 of the bag is shown and every other child hidden, undoing the frames BagGO
        // switched on in the previous round.
        Bag.transform.GetChild(0).gameObject.SetActive(true);

        for (int i = 1; i < Bag.transform.childCount; i++)
        {
            Bag.transform.GetChild(i).gameObject.SetActive(false);
        }

        Asked++;
    }


    IEnumerator StartSpawnFish()
    {
        
        // Mode 0: the odd fish uses a different prefab, redrawn until it differs from the matching
        // one, while all four share one color.
        goodShapeIndex = fishRandom.getRandom();
        int collorIndex = 0;
        collorIndex = collorRandom.getRandom();

        do
        {   
            badShapeIndex = badShapeRandom.getRandom();

        } while (badShapeIndex == goodShapeIndex);


        // Random.Range with ints excludes the upper bound, so the odd fish takes one of the slots
        // 0 to 3, one per loop pass.
        int badIndex = Random.Range(0, 4);

        for (int spawncount = 0; spawncount < 4; spawncount++)
        {
            if (spawncount == badIndex)
            {
                // Positions here come from posRandom rather than from the slot number as in the
                // other two modes.
                int posIndex = posRandom.getRandom();
                Vector3 posFish = FishPositions[posIndex].position;
                GameObject spawnedFish = Instantiate(Fish[badShapeIndex], instancePosition.position, Quaternion.identity);
                spawnedFish.GetOrAddComponent<MouseEventSystem>().MouseEvent += IntrusClicked;
                spawnedFish.transform.DOMove(posFish, 1).SetEase(Ease.Linear);
                // The sequence under child 3 of child 3 takes the color index, so every fish in
                // this round gets the same color.
                spawnedFish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(collorIndex);
                // Each spawn waits half a second, so the fish arrive staggered while each glides
                // for one second from instancePosition.
                yield return new WaitForSeconds(0.5f);
            }
            else
            {

                int posIndex = posRandom.getRandom();
                Vector3 posFish = FishPositions[posIndex].position;
                GameObject spawnedFish = Instantiate(Fish[goodShapeIndex], instancePosition.position, Quaternion.identity);
                spawnedFish.GetOrAddComponent<MouseEventSystem>().MouseEvent += clickedFish;
                spawnedFish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(collorIndex);
                spawnedFish.transform.DOMove(posFish, 1).SetEase(Ease.Linear);
                yield return new WaitForSeconds(0.5f);
            }
        }
        canClick = true;
        
    }

    IEnumerator StartSpawnFish_1()
    {
        // Mode 1: all four use the same prefab and color; the shape child chosen by ShapeIndex is
        // switched on, and the odd fish differs only by which pattern child of that shape is
        // shown.
        goodShapeIndex = fishRandom.getRandom();
        int collorIndex = 0;
        collorIndex = collorRandom.getRandom();


        int badShapeIndex;
        int ShapeIndex = shapeRandom.getRandom();

         do
         {
             badShapeIndex = badShapeRandom.getRandom();

         } while (badShapeIndex == ShapeIndex);
        
        int badIndex = Random.Range(0, 4);

        for (int spawncount = 0; spawncount < 4; spawncount++)
        {
            if (spawncount == badIndex)
            {
                // Modes 1 and 2 place each fish at the position indexed by its slot, so each of
                // the first four positions is used once.
                Vector3 posFish = FishPositions[spawncount].position;
                GameObject spawnedFish = Instantiate(Fish[goodShapeIndex], instancePosition.position, Quaternion.identity);
                spawnedFish.GetOrAddComponent<MouseEventSystem>().MouseEvent += IntrusClicked;
                spawnedFish.transform.DOMove(posFish, 1).SetEase(Ease.Linear);
                spawnedFish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(collorIndex);
                Transform badShape = spawnedFish.transform.GetChild(3).transform.GetChild(ShapeIndex);
                badShape.gameObject.SetActive(true);
                
                // Only the first odd fish of the round draws bIndex; the loop rerolls until it
                // differs from gIndex, which still holds the previous round's value if the odd
                // fish spawns before any matching one.
                if (setBadFish)
                {
                    do
                    {
                        // The int range excludes childCount, so any pattern child can be chosen.
                        bIndex = Random.Range(0, badShape.transform.childCount);
                    } while (bIndex == gIndex);
                    
                }
                setBadFish = false;
                
                badShape.transform.GetComponent<ObjectSequence>().setCurrentChildIndex(bIndex);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {

                
                Vector3 posFish = FishPositions[spawncount].position;
                GameObject spawnedFish = Instantiate(Fish[goodShapeIndex], instancePosition.position, Quaternion.identity);
                spawnedFish.GetOrAddComponent<MouseEventSystem>().MouseEvent += clickedFish;
                spawnedFish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(collorIndex);
                Transform goodShape = spawnedFish.transform.GetChild(3).transform.GetChild(ShapeIndex);
                goodShape.gameObject.SetActive(true);
                // The first matching fish draws gIndex once, avoiding bIndex; later ones reuse it,
                // so all matching fish show one pattern and the odd one shows another.
                if (setGoodFish)
                {
                    do
                    {
                        gIndex = Random.Range(0, goodShape.transform.childCount);
                    } while (gIndex == bIndex);
                    
                }
                setGoodFish = false;
                goodShape.transform.GetComponent<ObjectSequence>().setCurrentChildIndex(gIndex);
                
                spawnedFish.transform.DOMove(posFish, 1).SetEase(Ease.Linear);
                
                yield return new WaitForSeconds(0.5f);
            }
        }
        canClick = true;

    }

    IEnumerator StartSpawnFish_2()
    {
        // Mode 2: same prefab for all; the odd fish gets one color index and the rest another,
        // redrawn until the two differ.
        goodShapeIndex = fishRandom.getRandom();
        int collorIndex = 0;
        int badCollorIndex = collorRandom.getRandom();
        do
        {
            collorIndex = collorRandom.getRandom();
        } while (collorIndex == badCollorIndex);

        int badIndex = Random.Range(0, 4);

        for (int spawncount = 0; spawncount < 4; spawncount++)
        {
            if (spawncount == badIndex)
            {
                Vector3 posFish = FishPositions[spawncount].position;
                GameObject spawnedFish = Instantiate(Fish[goodShapeIndex], instancePosition.position, Quaternion.identity);
                spawnedFish.GetOrAddComponent<MouseEventSystem>().MouseEvent += IntrusClicked;
                spawnedFish.transform.DOMove(posFish, 1).SetEase(Ease.Linear);
                spawnedFish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(badCollorIndex);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {


                Vector3 posFish = FishPositions[spawncount].position;
                GameObject spawnedFish = Instantiate(Fish[goodShapeIndex], instancePosition.position, Quaternion.identity);
                spawnedFish.GetOrAddComponent<MouseEventSystem>().MouseEvent += clickedFish;
                spawnedFish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(collorIndex);
                spawnedFish.transform.DOMove(posFish, 1).SetEase(Ease.Linear);

                yield return new WaitForSeconds(0.5f);
            }
        }
        canClick = true;
    }

    /// <summary>
    /// Handles clicks on the matching fish, which are the wrong answers: each plays the bad sound
    /// and takes a life.
    /// </summary>
    void clickedFish(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LeftClick)
        {
            if (canClick)
            {
                Debug.Log("bad click");
                sManager.Play(badFXClip);
                // When decreaseLifes returns 0 or less the round is torn down: pending DoStart
                // invokes and running coroutines stop, the light is hidden and the game ends.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    canClick = false;
                    CancelInvoke();
                    StopAllCoroutines();
                    lightOB.SetActive(false);
                    Debug.Log("END GAME BAD");
                    die(DIE_FLAGS.END_GAME);


                }
                else
                {
                    target.transform.GetChild(2).transform.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
                    // Disabling the collider keeps this fish from costing another life;
                    // RessetIdleFace restores only the face, not the collider.
                    target.GetComponent<PolygonCollider2D>().enabled = false;
                    StartCoroutine(RessetIdleFace(target));
                }
            }

        }

    }

    /// <summary>
    /// Returns the face sequence on child 2 to index 0 one second after clickedFish switched it to
    /// index 1.
    /// </summary>
    IEnumerator RessetIdleFace(GameObject target)
    {
        yield return new WaitForSeconds(1);
        target.transform.GetChild(2).transform.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
    }

    /// <summary>
    /// Handles the correct pick; clearing canClick and follow blocks further clicks and freezes the
    /// light in place.
    /// </summary>
    void IntrusClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LeftClick)
        {
            if (canClick)
            {
                Debug.Log("Good Click");
                sManager.Play(goodFXClip);
                canClick = false;
                follow = false;
                Transform spotOB = lightOB.transform.GetChild(0);
                Light spotLight = spotOB.GetComponent<Light>();
                // The bag first jumps to the fish's x at its own height, then after 0.2 s drops to
                // 1.5 units above the fish in 0.5 s.
                Vector3 posBAG = new Vector3(target.transform.position.x, Bag.transform.position.y);
                Bag.transform.position = posBAG;
                Vector3 bagPosition = new Vector3(target.transform.position.x, target.transform.position.y + 1.5f);

                // The rest runs only when that drop ends: the fish is parented to the bag so it
                // rises with it, and every other object tagged fish slides to endPosition and is
                // destroyed.
                Bag.transform.DOMove(bagPosition, 0.5f).SetDelay(0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    StartCoroutine(BagGO());
                    target.transform.parent = Bag.transform;
                    GameObject[] OBs = GameObject.FindGameObjectsWithTag("fish");
                    foreach (GameObject fish in OBs)
                    {
                        if (fish != target)
                        {
                            fish.transform.DOMove(endPosition.position, 1).SetEase(Ease.Linear).OnComplete(() =>
                                                   {
                                                       Destroy(fish);
                                                   });

                        }
                    }

                    // Once the bag reaches y 8.63 the caught fish is destroyed while still
                    // attached, then the level completes or DoStart runs two seconds later, and
                    // the light narrows back to 30 degrees and resumes following.
                    Bag.transform.DOMoveY(8.63f, 1.5f).SetDelay(0.5f).SetDelay(0.5f).SetEase(Ease.InOutBack).
                                           OnComplete(() =>
                                           {
                                               Destroy(target);

                                               if (Asked >= ToAsk)
                                               {
                                                   Debug.Log("END GAME GOOD");
                                                   canClick = false;
                                                   die(DIE_FLAGS.COMPLETE_LEVEL);
                                               }
                                               else
                                               {
                                                   Invoke("DoStart", 2f);
                                               }

                                               StartCoroutine(increaseSpotAngle(spotLight, 0, 30, 0.5f));
                                               follow = true;
                                           });

                });

                // Meanwhile the spotlight widens from 30 to 100 degrees over one second, starting
                // at the click rather than after the drop.
                StartCoroutine(increaseSpotAngle(spotLight, 30, 100, 1));

            }

        }
    }
    
        /// <summary>
        /// Switches the bag's look from child 0 to child 1, then after 0.1 s to child 2; DoStart
        /// restores child 0 for the next round.
        /// </summary>
        IEnumerator BagGO()
    {

        Bag.transform.GetChild(0).gameObject.SetActive(false);
        Bag.transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
            Bag.transform.GetChild(1).gameObject.SetActive(false);
            Bag.transform.GetChild(2).gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets the angle by linear interpolation on elapsed time; the last frame's ratio can exceed 1
    /// but Mathf.Lerp clamps it, so the angle ends exactly at b, and a duration of 0 leaves the
    /// angle unchanged.
    /// </summary>
    IEnumerator increaseSpotAngle(Light spotLight, float a, float b, float duration)
    {
        
        float counter = 0f;  
        while (counter < duration)
        {
            counter += Time.deltaTime;
            spotLight.spotAngle = Mathf.Lerp(a, b, counter / duration);

            yield return null;
        }


    }
}
