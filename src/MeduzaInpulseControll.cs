/*
 * Runs a two-phase jellyfish level. In the first phase each left click pushes the player away from
 * the click point. A collider whose name contains "ac" costs a life and sends the player back to
 * the last checkpoint touched. Keys display numbers drawn at start and are collected on contact.
 * When enough keys are held, the second phase starts: the keys must be clicked in ascending order
 * of their numbers. Correct clicks slide each key into the next sortKeys slot, and wrong clicks
 * cost lives. When every slot is filled, lives are restored and Levels[1] replaces Levels[0]. If
 * lives reach zero in either phase, die ends the game.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MeduzaInpulseControll : MainGameScript
{

    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;

    public float speed;
    public GameObject player;
    public GameObject goodEffect;
    public GameObject badEffect;
    public GameObject SteamFx;
    /// <summary>
    /// The vector points from the click position to the player, so the push is away from the click.
    /// </summary>
    private Vector3 directionVector;
    public GameObject[] reSpawnPositions;
    public CamFollowScript cam;
    public GameObject whiteBg;
    public GameObject[] Levels;

    /// <summary>
    /// This holds the index of the checkpoint most recently touched; it stays 0 until one is
    /// reached.
    /// </summary>
    private int targetIndex;

    public GameObject[] keys;
    public GameObject[] cadruKeys;
    public GameObject[] colloredKeys;
    public GameObject[] sortKeys;
    public GameObject endLevelPanel;
    private Randomizer numberRandom;
    /// <summary>
    /// This holds the most recent number drawn. GetNumber reads it together with keysChildSequence,
    /// so both must be set before the call.
    /// </summary>
    private int numberIndex;
    private ObjectSequence[] keysChildSequence;
    /// <summary>
    /// This counts collected keys and picks the next cadruKeys slot to fade in.
    /// </summary>
    private int keyIndex;
    /// <summary>
    /// This is the position in orderedNumbers of the number the next correct click must match.
    /// </summary>
    private int listNumbersIndex;
    /// <summary>
    /// This is the next sortKeys slot. It rises only on correct clicks, so it also counts them.
    /// </summary>
    public int sortIndex;
    /// <summary>
    /// The life count captured at start, used to refill lives when the ordering phase is finished.
    /// </summary>
    private int maxLives;
    /// <summary>
    /// This gates the click impulse in Update and is turned off during a hit and in the ordering
    /// phase.
    /// </summary>
    bool canClick = true;

    /// <summary>
    /// Indexes of collected keys. Only the count is used, to decide when the ordering phase begins.
    /// </summary>
    List<int> keysNumbers = new List<int>();
    List<int> orderedNumbers = new List<int>();
    /// <summary>
    /// This blocks order clicks while a key is sliding into place and after the phase is complete.
    /// </summary>
    bool keyClick = true;

    [HideInInspector]
    public EduUtils.Sound.SoundManager sManager;
    [HideInInspector]
    public EduUtils.Sound.SoundClip goodFXClip;
    [HideInInspector]
    public EduUtils.Sound.SoundClip badFXClip;
    void Start()
    {

        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Read before any hit so the value matches the starting life count.
        maxLives = lifeHUD._currentLifes;
        // The player's contacts drive hazard hits, checkpoints record respawn points, and keys
        // handle their own pickup.
        player.transform.gameObject.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerEntered += ObjectsCollision;
        foreach (GameObject point in reSpawnPositions)
        {
            point.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerEntered += RespawnCheckPoint;
        }
        foreach (GameObject key in keys)
        {
            key.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerEntered += Collect_a_Key;
        }


        // Each key draws one number, which is both shown on the key and stored. Sorting afterwards
        // gives the order the clicks must follow.
        numberRandom = new Randomizer(1, 31, true);
        for (int i = 0; i < keys.Length; i++)
        {
            numberIndex = numberRandom.getRandom(false);
            orderedNumbers.Add(numberIndex);
            // The key's ObjectSequence components are taken in hierarchy order: the first shows
            // the tens digit and the second the units digit.
            keysChildSequence = keys[i].GetComponentsInChildren<ObjectSequence>();
            GetNumber();
        }
        orderedNumbers.Sort();
    }

    private void Collect_a_Key(EduUtils.Events.ColliderEventSystem eventTarget, Collider2D other)
    {
        // Only a collider named with "Meduza" can pick up keys.
        if (other.name.Contains("Meduza"))
        {
            Debug.Log("Key picked up");
            sManager.Play(goodFXClip);
            // The key that fired is found by identity in keys. The same index selects its matching
            // colloredKeys slot.
            int keyTarget = System.Array.IndexOf(keys, eventTarget.gameObject);
            keysNumbers.Add(keyTarget);
            Instantiate(goodEffect, keys[keyTarget].transform.position, Quaternion.identity);
            // The collider is disabled so the key cannot be picked up twice; the ordering phase
            // turns it back on for clicks.
            keys[keyTarget].GetComponent<PolygonCollider2D>().enabled = false;
            // After a 0.2 second scale tween the key is parented under its colored slot and its
            // sprites move to the foreground6 layer. Because of this parenting, moving the slot in
            // OrderKeys carries the key with it.
            keys[keyTarget].transform.DOScale(1, 0.2f).SetEase(Ease.Linear).OnComplete(() => {
                keys[keyTarget].transform.position = colloredKeys[keyTarget].transform.position;
                keys[keyTarget].transform.parent = colloredKeys[keyTarget].transform;
                keys[keyTarget].transform.GetChild(2).GetComponent<SpriteRenderer>().sortingLayerName = ("foreground6");
                foreach (ObjectSequence child in keys[keyTarget].GetComponentsInChildren<ObjectSequence>())
                {
                    child.CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = ("foreground6");
                }
            });

            // For example, with four cadruKeys, the fourth pickup makes the count four. This hides
            // the player, slides the end panel in, makes every key clickable, and stops the click
            // impulse. The return skips the slot fade below for that pickup.
            if (keysNumbers.Count >= cadruKeys.Length)
            {
                player.SetActive(false);
                endLevelPanel.transform.DOLocalMove(new Vector3(0, 0, 10), 0.5f).SetEase(Ease.Linear);
                foreach (GameObject key in keys)
                {
                    key.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += OrderKeys;
                    key.GetComponent<PolygonCollider2D>().enabled = true;
                }
                canClick = false;
                return;

            }
            // The player's first two inner sprites are swapped while the next cadruKeys slot fades
            // in over one second, then swapped back.
            player.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
            player.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
            cadruKeys[keyIndex++].GetComponent<SpriteRenderer>().DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                player.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
                player.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
            });



        }
    }

    private void OrderKeys(GameObject target, EduUtils.Events.MouseEventType type)
    {
        // Clicks are ignored while a previous correct key is still moving.
        if (type is EduUtils.Events.MouseEventType.DOWN && keyClick)
        {
            int currentKeyIndex = System.Array.IndexOf(keys, target);

            ObjectSequence firstDigit = keys[currentKeyIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>();
            ObjectSequence secondDigit = keys[currentKeyIndex].transform.GetChild(1).gameObject.GetComponent<ObjectSequence>();
            if (keys[currentKeyIndex].transform.GetChild(0).gameObject.activeSelf == true && keys[currentKeyIndex].transform.GetChild(1).gameObject.activeSelf == true)
            {
                // For a two-digit key the value is tens times ten plus units. For example, digit
                // indices 2 and 3 give 23, which must equal the next number in the sorted list.
                if ((int)(firstDigit.CurrentChildIndex * 10 + secondDigit.CurrentChildIndex) == orderedNumbers[listNumbersIndex])
                {
                    keyClick = false;
                    // The colored slot, which holds the key, slides to the next sort position. The
                    // key's collider is turned off on arrival so it cannot be clicked again.
                    colloredKeys[currentKeyIndex].transform.DOMove(sortKeys[sortIndex++].transform.position, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        keyClick = true;
                        keys[currentKeyIndex].GetComponent<PolygonCollider2D>().enabled = false;
                    });

                    Debug.Log("Good Click");
                    sManager.Play(goodFXClip);
                    listNumbersIndex++;
                }
                else
                {
                    Debug.Log("Bad Click");
                    sManager.Play(badFXClip);
                    // A wrong click costs a life, and when none remain the game ends at once.
                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        canClick = false;
                        StopAllCoroutines();
                        Debug.Log("END GAME BAD");
                        die(DIE_FLAGS.END_GAME);
                        return;
                    }

                }

            }
            else if (firstDigit.CurrentChildIndex == orderedNumbers[listNumbersIndex])
            {
                keyClick = false;
                colloredKeys[currentKeyIndex].transform.DOMove(sortKeys[sortIndex++].transform.position, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    keyClick = true;
                    keys[currentKeyIndex].GetComponent<PolygonCollider2D>().enabled = false;
                });

                Debug.Log("Good Click");
                sManager.Play(goodFXClip);
                listNumbersIndex++;

            }
            else
            {
                Debug.Log("Bad Click");
                sManager.Play(badFXClip);
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    canClick = false;
                    StopAllCoroutines();
                    Debug.Log("END GAME BAD");
                    die(DIE_FLAGS.END_GAME);
                    return;
                }

            }

            // Once correct clicks fill all cadruKeys.Length slots, a white cover fades in after
            // two seconds. While it is up, lives and hearts are restored and the level objects are
            // swapped, then the cover fades out.
            if (sortIndex >= cadruKeys.Length)
            {
                whiteBg.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetDelay(2).SetEase(Ease.Linear).OnComplete(() => {
                    whiteBg.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetDelay(0.2f).SetEase(Ease.Linear);
                    // The life value and the heart sprites are restored separately so the HUD
                    // matches the refilled count.
                    lifeHUD._currentLifes = maxLives;
                    foreach (SpriteRenderer heart in lifeHUD.hearts)
                    {
                        if (heart.enabled == false)
                        {
                            heart.enabled = true;
                        }
                    }
                    Levels[1].SetActive(true);
                    Levels[0].SetActive(false);
                });

                for (int i = 0; i < cadruKeys.Length; i++)
                {
                    cadruKeys[i].GetComponent<SpriteRenderer>().DOFade(0, 0.1f).SetEase(Ease.Linear);
                }

                // Further order clicks stay blocked because the phase is over.
                keyClick = false;
                Debug.Log("END LEVEL GOOD");
                Debug.Log("LOAD NEXT LEVEL...");

            }


        }
    }

    /// <summary>
    /// Writes the digits of numberIndex into keysChildSequence. For example, 27 becomes "27", so
    /// the first sequence shows index 2 and the second shows 7. A number below 10, such as 7, is
    /// shown on the first sequence, which is nudged 0.1 to the right, and the second sequence is
    /// hidden. It returns numberIndex unchanged.
    /// </summary>
    public int GetNumber()
    {
        string digits = numberIndex.ToString();
        char[] arrNumber = digits.ToCharArray();
        if (numberIndex >= 10)
        {
            for (int i = 0; i < digits.Length; i++)
            {
                int value = int.Parse(arrNumber[i].ToString());
                keysChildSequence[i].setCurrentChildIndex(value);
            }
        }
        else
        {
            // The two-argument Vector3 sets z to 0, so the digit's z position is reset as well as
            // shifted.
            Vector3 position = new Vector3(keysChildSequence[0].transform.position.x + 0.1f, keysChildSequence[0].transform.position.y);
            keysChildSequence[0].transform.position = position;
            keysChildSequence[0].setCurrentChildIndex(numberIndex);
            keysChildSequence[1].gameObject.SetActive(false);
        }



        return numberIndex;

    }

    private void RespawnCheckPoint(EduUtils.Events.ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("Meduza"))
        {
            // The latest checkpoint touched becomes the respawn point for the next hit.
            targetIndex = System.Array.IndexOf(reSpawnPositions, eventTarget.gameObject);
        }
    }

    private void ObjectsCollision(EduUtils.Events.ColliderEventSystem eventTarget, Collider2D other)
    {
        // Any collider whose name contains "ac" is treated as a hazard.
        if (other.name.Contains("ac"))
        {
            canClick = false;
            // The player is stopped and its collider disabled so one hazard cannot register
            // repeated hits. The hit sprite is shown and the camera stops following.
            player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            player.GetComponent<PolygonCollider2D>().enabled = false;
            Instantiate(badEffect, player.transform.position, Quaternion.identity);
            player.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(false);
            player.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.SetActive(true);
            cam.follow = false;
            sManager.Play(badFXClip);

            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;
                StopAllCoroutines();
                Debug.Log("END GAME BAD");
                die(DIE_FLAGS.END_GAME);
            }
            else
            {
                // While lives remain, BadHead swaps sprites after one second. Meanwhile the player
                // rises 10 units over 1.5 seconds after a one-second delay, and then Respawn waits
                // two more seconds.
                StartCoroutine(BadHead());
                var positionToMove = new Vector3(player.transform.position.x, player.transform.position.y + 10);
                player.transform.DOMove(positionToMove, 1.5f).SetEase(Ease.Linear).SetDelay(1).OnComplete(() => {
                    StartCoroutine(Respawn());
                });
            }


        }
    }

    IEnumerator BadHead()
    {
        yield return new WaitForSeconds(1);
        player.transform.GetChild(1).gameObject.SetActive(true);
        player.transform.GetChild(0).gameObject.SetActive(false);
    }
    /// <summary>
    /// Undoes what ObjectsCollision and BadHead changed, then teleports the player to the recorded
    /// checkpoint.
    /// </summary>
    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(2);
        cam.follow = true;
        canClick = true;
        player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        player.GetComponent<PolygonCollider2D>().enabled = true;
        player.transform.GetChild(1).gameObject.SetActive(false);
        player.transform.GetChild(0).gameObject.SetActive(true);
        player.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        player.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.SetActive(false);
        player.transform.position = reSpawnPositions[targetIndex].transform.position;


    }









    // Update is called once per frame
    void Update()
    {
        // The click is converted to world space at the player's depth, so the push has no z part.
        // For example, a click to the left of the player gives a rightward force of size speed.
        if (Input.GetMouseButtonDown(0) && canClick is true)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = player.transform.position.z;
            directionVector = player.transform.position - mousePos;
            player.GetComponent<Rigidbody2D>().AddForce(directionVector.normalized * speed);
            // The steam effect appears at the click point, not at the player.
            Instantiate(SteamFx, mousePos, Quaternion.identity);
        }
    }


}
