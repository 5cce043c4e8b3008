/*
 * Runs a listening round on a grid of cells. A spoken clip names one cell, the player clicks cells
 * to swim a dolphin there, and after a delay bad fish sweep every row and column except the named
 * cell's. putQ picks an unused cell, plays its clip and starts SpawnBadFish. SpawnBadFish then
 * either resets a hit dolphin or plays the success sound, and calls putQ again, so rounds chain
 * until asked passes toAsk or lives run out. canClick gates collisions, cell clicks and the replay
 * button; a hit clears it and ResetDolphin sets it again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using EduUtils.Sound;

public class DolphinControlls : MainGameScript
{

    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip[] speechFX;
    public float dolphinSwimSpeed = 0.5f;
    public ParticleSystemCleaner badEffectPrefab;
    public GameObject relistenBtn;
    /// <summary>
    /// Rows of cells, so cells[i][j] is row i, column j; the column count is always read from
    /// cells[0].
    /// </summary>
    public MultiDimensionalGameObjectArray[] cells;
    public GameObject[] badFishPrefabs;
    /// <summary>
    /// The dolphin's child index is its pose: 0 idle, 1 swimming, 2 hit; SpawnBadFish reads pose 2
    /// to tell that the dolphin was struck this round.
    /// </summary>
    public ObjectSequence dolphin;
    public Rigidbody2D dolphinRigidbody2D;
    public bool canClick;
    public float badFishSpawnTime = 5f;
    /// <summary>
    /// Used as a tween duration in seconds and as a wait time, so a larger value means slower fish.
    /// </summary>
    public float badFishSwimSpeed = 1f;
    /// <summary>
    /// Row and column of the cell named by the current clip; fish skip this row and this column,
    /// which makes that cell the only safe spot.
    /// </summary>
    private int currentGoodI;
    private int currentGoodJ;
    /// <summary>
    /// Picks prefab indexes from badFishPrefabs; its rule is reset whenever it runs out, so picks
    /// cycle through the prefabs.
    /// </summary>
    private Randomizer rndBadFish;
    /// <summary>
    /// Incremented at the top of each putQ call; with toAsk at 5, the sixth call ends the level, so
    /// five cells are asked.
    /// </summary>
    private int asked = 0;
    public float toAsk = 5;
    /// <summary>
    /// Cells already named in earlier rounds; kept across rounds so no cell is asked twice.
    /// </summary>
    private List<PositionPoints> usedPositions;
     
    /// <summary>
    /// A struct, so List.Contains compares i and j by value rather than by reference.
    /// </summary>
    private struct PositionPoints
    {
        public int i;
        public int j;
    }

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip[] speechFXClip;
    /// <summary>
    /// Last voice clip started, shared by putQ and the replay button.
    /// </summary>
    private AudibleSound reListenSound = null;
    // Use this for initialization
    void Start()
    {
        // The manager is reset before clips are registered, and clip k in speechFXClip matches
        // speechFX[k].
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        speechFXClip = new SoundClip[speechFX.Length];
        for(int i = 0; i < speechFX.Length; ++i)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }
        //Adding event listeners to squares
        for(int i = 0; i < cells.Length; ++i)
        {
            for(int j = 0; j < cells[i].elements.Length; ++j)
            {
                // Every cell forwards its mouse events to CellClicked, which receives the clicked
                // cell as target.
                cells[i][j].GetOrAddComponent<MouseEventSystem>().MouseEvent += CellClicked;
            }
        }
        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        dolphin.gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += DolphinColliderEntered;

        rndBadFish = new Randomizer(badFishPrefabs);


        canClick = true;

        usedPositions = new List<PositionPoints>();
        
        // Starts the first round; later rounds are started by SpawnBadFish.
        putQ();
    }

    /// <summary>
    /// Only objects tagged "bb" count, and only while canClick is set, so one hit is handled once
    /// until ResetDolphin runs. A hit freezes physics, shows pose 2, costs a life and tweens the
    /// dolphin up to y 7.
    /// </summary>
    private void DolphinColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (!canClick)
        {
            return;
        }

        if(other.tag != "bb")
        {
            return;
        }

        canClick = false;
        dolphinRigidbody2D.isKinematic = true;
        // Stops any swim tween so its OnComplete cannot put the idle pose back over the hit pose.
        dolphin.transform.DOKill();
        dolphin.setCurrentChildIndex(2);
        dolphin.transform.rotation = Quaternion.identity;
        dolphin.transform.localScale = Vector3.one;
        Instantiate(badEffectPrefab, dolphin.transform.position, Quaternion.identity);
        Debug.Log("Dolphin died");

        sManager.Play(badFXClip);//Play the wrong answer sound

        int remainLifes = lifeHUD.decreaseLifes();
        if (remainLifes <= 0)
        {
            canClick = false;
            StopAllCoroutines();
            Debug.Log("END GAME BAD");
            die(DIE_FLAGS.END_GAME);
            return;
        }

        // The dolphin is left in pose 2; SpawnBadFish sees that after the sweeps and calls
        // ResetDolphin.
        dolphin.transform.DOMoveY(7f, dolphinSwimSpeed).SetEase(Ease.InQuad);
    }

    /// <summary>
    /// Returns the dolphin to the origin in idle pose with physics on, and reopens input.
    /// </summary>
    private void ResetDolphin()
    {
        dolphin.transform.DOKill();
        dolphin.setCurrentChildIndex(0);
        dolphin.transform.rotation = Quaternion.identity;
        dolphin.transform.position = Vector3.zero;
        dolphin.transform.localScale = Vector3.one;
        dolphinRigidbody2D.isKinematic = false;
        canClick = true;
    }

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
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
                // The clip index is row times three plus column, so row 1, column 2 plays clip 5.
                // Later presses replay the same sound only when it is not playing, so replays
                // never overlap.
                reListenSound = sManager.Play(speechFXClip[currentGoodI * 3 + currentGoodJ]);
            }
        }
    }

    private void CellClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.MouseDown && canClick)
        {
            // Killing the running swim lets a new click retarget from wherever the dolphin is now.
            dolphin.transform.DOKill();
            dolphin.setCurrentChildIndex(1);
            dolphin.transform.LookAt2D(target.transform);


            // A z angle between 90 and 270 means the dolphin faces left; flipping Y scale keeps
            // the sprite upright.
            if(dolphin.transform.eulerAngles.z > 90 && dolphin.transform.eulerAngles.z < 270)
            {
                dolphin.transform.localScale = new Vector3(dolphin.transform.localScale.x, -1, 1);
            }

            // On arrival the dolphin returns to the idle pose with its rotation and scale reset.
            dolphin.transform.DOMove(target.transform.position, dolphinSwimSpeed).SetEase(Ease.InOutQuad).OnComplete(() => {
                dolphin.setCurrentChildIndex(0);
                dolphin.transform.rotation = Quaternion.identity;
                dolphin.transform.localScale = Vector3.one;
            });
        }
    }

    private void putQ()
    {
        asked++;
        // Once asked exceeds toAsk the level is complete and no further round is set up.
        if (asked > toAsk)
        {
            canClick = false;
            
            StopAllCoroutines();
            Debug.Log("END GAME GOOD");
            die(DIE_FLAGS.COMPLETE_LEVEL);
        }
        else
        {
            //Searching for a unique position
            PositionPoints currentPosition = new PositionPoints();
            // Redraws until the cell differs from every cell already asked.
            do
            {
                currentGoodI = Random.Range(0, cells.Length);
                currentGoodJ = Random.Range(0, cells[0].elements.Length);
                currentPosition.i = currentGoodI;
                currentPosition.j = currentGoodJ;
            } while (usedPositions.Contains(currentPosition));
            usedPositions.Add(currentPosition);
            
            Debug.Log("Good cell coords: " + currentGoodI + ", " + currentGoodJ);
            // Stops the previous round's clip so two prompts never play at once.
            if(reListenSound != null && reListenSound.isPlaying)
            {
                reListenSound.Stop();
            }
            reListenSound = sManager.Play(speechFXClip[currentGoodI * 3 + currentGoodJ]);

            StartCoroutine(SpawnBadFish());
        }
    }

    /// <summary>
    /// Waits badFishSpawnTime, launches row fish, waits one swim duration, then launches column
    /// fish and waits that duration plus 0.1 s, so all fish have finished before the outcome is
    /// judged.
    /// </summary>
    IEnumerator SpawnBadFish()
    {
        yield return new WaitForSeconds(badFishSpawnTime);

        for (int i = 0; i < cells.Length; ++i)
        {
            if (i != currentGoodI)
            {
                if (!rndBadFish.randomRule.hasNumbersLeft())
                    rndBadFish.randomRule.Reset();
                //Left to right or right to left
                if (Random.value > .5f)
                {
                    // Fish start 8 units outside the first cell and swim to 8 units past the last
                    // cell, so they enter and leave the whole row.
                    Vector3 startingScreenPoint = new Vector3(cells[i][0].transform.position.x - 8f, cells[i][0].transform.position.y, 0f);
                    GameObject badFish = Instantiate(badFishPrefabs[rndBadFish.getRandom()], startingScreenPoint, Quaternion.identity);
                    badFish.transform.DOMoveX(cells[i][cells[i].elements.Length-1].transform.position.x + 8f, badFishSwimSpeed).SetEase(Ease.Linear).OnComplete(() => {
                            DestroyBadFish(badFish);
                    });
                }
                else
                {
                    Vector3 startingScreenPoint = new Vector3(cells[i][cells[i].elements.Length - 1].transform.position.x + 8f, cells[i][cells[i].elements.Length - 1].transform.position.y, 0f);
                    GameObject badFish = Instantiate(badFishPrefabs[rndBadFish.getRandom()], startingScreenPoint, Quaternion.identity);
                    // Negative X scale makes the fish face left for the right-to-left swim.
                    badFish.transform.localScale = new Vector3(-1, 1, 1);
                    badFish.transform.DOMoveX(cells[i][0].transform.position.x - 8f, badFishSwimSpeed).SetEase(Ease.Linear).OnComplete(() => {
                        DestroyBadFish(badFish);
                    });
                }
            }
        }
        yield return new WaitForSeconds(badFishSwimSpeed);
        for(int j = 0; j < cells[0].elements.Length; ++j)
        {
            if (j != currentGoodJ)
            {
                if (!rndBadFish.randomRule.hasNumbersLeft())
                    rndBadFish.randomRule.Reset();
                //Top to bot or bot to top
                if (Random.value > .5f)
                {
                    Vector3 startingScreenPoint = new Vector3(cells[0][j].transform.position.x, cells[0][j].transform.position.y + 8f, 0f);
                    GameObject badFish = Instantiate(badFishPrefabs[rndBadFish.getRandom()], startingScreenPoint, Quaternion.identity);
                    // Rotated -90 degrees to face down for the top-to-bottom swim; the other
                    // branch turns +90 to face up.
                    badFish.transform.Rotate(new Vector3(0, 0, -90));
                    badFish.transform.DOMoveY(cells[cells.Length-1][j].transform.position.y - 8f, badFishSwimSpeed).SetEase(Ease.Linear).OnComplete(() => {
                        DestroyBadFish(badFish);
                    });
                }
                else
                {
                    Vector3 startingScreenPoint = new Vector3(cells[cells.Length-1][j].transform.position.x, cells[cells.Length-1][j].transform.position.y - 8f, 0f);
                    GameObject badFish = Instantiate(badFishPrefabs[rndBadFish.getRandom()], startingScreenPoint, Quaternion.identity);
                    badFish.transform.Rotate(new Vector3(0, 0, 90));
                    badFish.transform.DOMoveY(cells[0][j].transform.position.y + 8f, badFishSwimSpeed).SetEase(Ease.Linear).OnComplete(() => {
                        DestroyBadFish(badFish);
                    });
                }
            }
        }

        yield return new WaitForSeconds(badFishSwimSpeed + .1f);

        // Pose 2 means a fish struck the dolphin this round; otherwise the round counts as evaded.
        if(dolphin.CurrentChildIndex == 2)
        {
            ResetDolphin();
        }
        else
        {
            Debug.Log("Bad fish evaded");
            sManager.Play(goodFXClip);
        }

        putQ();
    }

    /// <summary>
    /// Returns early when the fish is already gone; Unity's == treats a destroyed object as null.
    /// </summary>
    private void DestroyBadFish(GameObject badFish)
    {
        if(badFish == null)
        {
            return;
        }
        Destroy(badFish);
    }
}
