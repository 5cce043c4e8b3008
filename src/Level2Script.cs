/*
 * Runs a two-phase level around a player object that mouse clicks push about. Start hooks trigger
 * handlers onto the player, the respawn points and the keys. It gives each key a random number,
 * shown through the key's digit children, and keeps a sorted copy as the answer. Once
 * cadruKeys.Length keys are collected, the scene is hidden and OrderKeys expects keys to be
 * clicked in ascending order. Hazard hits and wrong picks each cost a life, and die ends the level
 * on zero lives or on a complete ordering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;

public class Level2Script : MainGameScript
{
    /// <summary>
    /// Gates the push in Update; it is cleared while the player is dead or respawning, and once the
    /// ordering phase begins.
    /// </summary>
    private bool canClick = true;
    public MeduzaInpulseControll level1Script;
    public float speed;
    public GameObject player;
    public GameObject goodEffect;
    public GameObject badEffect;
    public GameObject steamEffect;
    public GameObject AllSceneObjects;


    /// <summary>
    /// Recomputed on each push as player minus click point, so the force points away from where the
    /// user clicked.
    /// </summary>
    private Vector3 directionVector;   //calculate the direction the vector is poiniting to
    public GameObject[] reSpawnPositions;
    public CamFollowScript cam;
    /// <summary>
    /// Index in reSpawnPositions of the last respawn trigger the player entered; it stays 0 until
    /// one is touched.
    /// </summary>
    int targetIndex;
    public GameObject[] keys;
    public GameObject[] cadruKeys;
    public GameObject[] colloredKeys;
    public GameObject[] sortKeys;
    public GameObject endLevelPanel;
    public GameObject firsEndPanel;
    
    Randomizer numberRandom;
    private int numberIndex;
    ObjectSequence[] keysChildSequence;
    int keyIndex;
    /// <summary>
    /// Holds indexes into keys of the collected keys; only its count is read, to end the collecting
    /// phase.
    /// </summary>
    List<int> keysNumbers = new List<int>();
    /// <summary>
    /// After Start, the keys' numbers in ascending order, which is the order OrderKeys accepts
    /// clicks in.
    /// </summary>
    List<int> orderedNumbers = new List<int>();
    /// <summary>
    /// listNumbersIndex points at the next expected number in orderedNumbers and sortIndex at the
    /// next free sortKeys slot; both rise only on correct picks.
    /// </summary>
    int listNumbersIndex, sortIndex;
    /// <summary>
    /// Blocks further ordering clicks while a picked key is still moving to its slot.
    /// </summary>
    bool keyClick = true;

    void Start()
    {
        player.transform.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ObjectsCollision;
        firsEndPanel.SetActive(false);
        foreach (var point in reSpawnPositions)
        {
            point.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += RespawnPoint;
        }
        foreach(var key in keys)
        {
            key.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += Collect_a_Key;
           
        }
        
        
        numberRandom = new Randomizer(1, 31, true);
        
        for (int i = 0; i < keys.Length; i++)
        {
            numberIndex = numberRandom.getRandom(false);
            orderedNumbers.Add(numberIndex);
            keysChildSequence = keys[i].GetComponentsInChildren<ObjectSequence>();
            // GetNumber reads numberIndex and keysChildSequence from fields, so both must be set
            // for key i before this call.
            GetNumber();

        }
        // Sorting after every key is numbered gives the answer order, e.g. keys numbered 17, 4 and
        // 25 yield 4, 17, 25.
        orderedNumbers.Sort();

    }
    void Collect_a_Key(ColliderEventSystem eventTarget, Collider2D other)
    {

        if (other.name == "Meduza2")
        {
             
            Debug.Log("Key picked up");
            level1Script.sManager.Play(level1Script.goodFXClip);
            // The trigger belongs to a key, so its index in keys also selects the matching
            // colloredKeys slot.
            var keyTarget = System.Array.IndexOf(keys, eventTarget.gameObject);
            Instantiate(goodEffect, keys[keyTarget].transform.position, Quaternion.identity);
            keysNumbers.Add(keyTarget);
            // Turning off the collider stops the same key from being picked up again while it
            // tweens.
            keys[keyTarget].GetComponent<BoxCollider2D>().enabled = false;
            keys[keyTarget].transform.DOScale(1f, 0.2f).SetEase(Ease.Linear).OnComplete(() => {
                keys[keyTarget].transform.position = colloredKeys[keyTarget].transform.position;
                // Parenting to the colloredKeys slot makes the key travel with that slot when
                // OrderKeys later moves it.
                keys[keyTarget].transform.parent = colloredKeys[keyTarget].transform;
                keys[keyTarget].transform.rotation = Quaternion.Euler(Vector3.zero);
                keys[keyTarget].transform.GetChild(2).GetComponent<SpriteRenderer>().sortingLayerName = "foreground6";
                foreach (var digits in keys[keyTarget].GetComponentsInChildren<ObjectSequence>())
                {
                    digits.CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = "foreground6";
                }
            });
            // The count is checked right away, before the scale tween ends. Reaching
            // cadruKeys.Length hides the play area, attaches OrderKeys to every key and stops the
            // push clicks.
            if (keysNumbers.Count >= cadruKeys.Length)
            {
                player.SetActive(false);
                AllSceneObjects.SetActive(false);
                endLevelPanel.transform.DOLocalMove(new Vector3(0, 0, 10), 0.5f).SetEase(Ease.Linear);
                foreach (var key in keys)
                {
                    // The collider was switched off on pickup and is turned back on here,
                    // alongside the mouse handler.
                    key.GetComponent<BoxCollider2D>().enabled = true;
                    key.GetOrAddComponent<MouseEventSystem>().MouseEvent += OrderKeys;
                }
                canClick = false;
                
            }
            else
            {
            
            // Swaps the player's first-child sprites for the 1 second it takes the next cadruKeys
            // indicator to fade in, then swaps them back.
            player.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
                player.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
                cadruKeys[keyIndex++].GetComponent<SpriteRenderer>().DOFade(1f, 1f).SetEase(Ease.Linear).
                    OnComplete(() => {
                        player.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
               player.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
            });
            }
        }
    }

    void OrderKeys(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && keyClick)
        {
            // Expects a key's first two children to be the digit sequences that GetNumber filled,
            // in the same order.
            var currentKeyIndex = System.Array.IndexOf(keys, target);
            var firstDigit = keys[currentKeyIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>();
            var secondDigit = keys[currentKeyIndex].transform.GetChild(1).gameObject.GetComponent<ObjectSequence>();
            // An inactive second child marks a one-digit number, so only the first digit is
            // compared in the else branch.
            if (keys[currentKeyIndex].transform.GetChild(0).gameObject.activeSelf && keys[currentKeyIndex].transform.GetChild(1).gameObject.activeSelf)
            {

                // Rebuilds the shown number from the digit indexes, e.g. 2 and 7 give 27, and
                // accepts the key only if it equals the next number in ascending order.
                if ((int)(firstDigit.CurrentChildIndex * 10 + secondDigit.CurrentChildIndex) == orderedNumbers[listNumbersIndex] && keyClick)
                {
                    keyClick = false;
                    // Moving the colloredKeys slot carries the parented key into the next sortKeys
                    // position; keyClick comes back and the collider goes off only when that 0.2
                    // second move ends.
                    colloredKeys[currentKeyIndex].transform.DOMove(sortKeys[sortIndex++].transform.position, 0.2f).SetEase(Ease.Linear).OnComplete(() => 
                    {
                        keyClick = true;
                    keys[currentKeyIndex].GetComponent<BoxCollider2D>().enabled = false;


                    });
                    Debug.Log("Good Click");


                    level1Script.sManager.Play(level1Script.goodFXClip);
                    listNumbersIndex++;

                }
                else
                {
                    Debug.Log("Bad Click");

                    level1Script.sManager.Play(level1Script.badFXClip);

                    // A wrong pick plays the bad sound and costs one life, and zero or fewer lives
                    // left ends the game through die.
                    if (level1Script.lifeHUD.decreaseLifes() <= 0)
                    {
                        canClick = false;
                        StopAllCoroutines();
                        Debug.Log("END GAME BAD");
                        die(DIE_FLAGS.END_GAME);
                        return;
                    }
                }
            }
            else
            {
                if ((int)firstDigit.CurrentChildIndex == orderedNumbers[listNumbersIndex] && keyClick)
                {
                    keyClick = false;
                    colloredKeys[currentKeyIndex].transform.DOMove(sortKeys[sortIndex++].transform.position, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        keyClick = true;
                        keys[currentKeyIndex].GetComponent<BoxCollider2D>().enabled = false;
                    });
                    Debug.Log("Good Click");


                    level1Script.sManager.Play(level1Script.goodFXClip);
                    listNumbersIndex++;

                }
                else
                {
                    Debug.Log("Bad Click");

                    level1Script.sManager.Play(level1Script.badFXClip);

                    if (level1Script.lifeHUD.decreaseLifes() <= 0)
                    {
                        canClick = false;
                        StopAllCoroutines();
                        Debug.Log("END GAME BAD");
                        die(DIE_FLAGS.END_GAME);
                        return;
                    }
                }
            }
            // sortIndex was advanced when the move started, so the last correct pick completes the
            // level on the same click.
            if (sortIndex >= cadruKeys.Length)
            {
                keyClick = false;
                StopAllCoroutines();
                Debug.Log("END GAME GOOD");
                die(DIE_FLAGS.COMPLETE_LEVEL);
            }
        }
    }
       
    public int GetNumber()
    {
        // Splits the number into decimal digits, e.g. 27 sets the first sequence to child 2 and
        // the second to child 7.
        string numberIndexString = numberIndex.ToString();
        char[] digitChars = numberIndexString.ToCharArray();

        if (numberIndex >= 10)
        {
            for (int i = 0; i < numberIndexString.Length; i++)
            {
                int number = int.Parse(digitChars[i].ToString());
                keysChildSequence[i].setCurrentChildIndex(number);
            }

        }
        else
        {
            // A one-digit number uses only the first sequence, moved to a fixed local position,
            // and the second sequence is hidden.
            keysChildSequence[0].setCurrentChildIndex(numberIndex);
            keysChildSequence[0].transform.localPosition = new Vector3(-0.013f, 0.529f, 0f);
            keysChildSequence[1].gameObject.SetActive(false);




        }
        return numberIndex;
    }
        void RespawnPoint(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("Meduza2"))
        {
            targetIndex = System.Array.IndexOf(reSpawnPositions, eventTarget.gameObject);
        }
    }
    void ObjectsCollision(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Any collider whose name contains "ac" counts as a hazard.
        if(other.name.Contains("ac"))
        {
            canClick = false;
            // Stops the player and disables its collider so no further triggers fire during the
            // death sequence; the camera is also frozen.
            player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            player.GetComponent<PolygonCollider2D>().enabled = false;
            Instantiate(badEffect, player.transform.position, Quaternion.identity);
            player.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(false);
            player.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.SetActive(true);
            cam.follow = false;
           
            level1Script.sManager.Play(level1Script.badFXClip);

            if (level1Script.lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;
                StopAllCoroutines();
                Debug.Log("END GAME BAD");
                die(DIE_FLAGS.END_GAME);

            }
            else
            {
                // With lives left, BadHead swaps the player's children after 1 second while the
                // player rises 10 units over 1 second. Respawn then waits 2 more seconds, so
                // control returns about 4 seconds after the hit.
                StartCoroutine(BadHead());
                Vector3 positionToMove = new Vector3(player.transform.position.x, player.transform.position.y + 10);
                player.transform.DOMove(positionToMove, 1f).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
                {
                    StartCoroutine(Respawn());
                });
            }


        }
       
    }
    IEnumerator BadHead()
    {
        yield return new WaitForSeconds(1f);
        player.transform.GetChild(1).gameObject.SetActive(true);
        player.transform.GetChild(0).gameObject.SetActive(false);


    }
    /// <summary>
    /// Reverses the state changes made by ObjectsCollision and BadHead, then moves the player to
    /// the last recorded respawn point.
    /// </summary>
    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(2f);
        cam.follow = true;
        canClick = true;
        player.GetComponent<PolygonCollider2D>().enabled = true;
        player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        player.transform.GetChild(1).gameObject.SetActive(false);
        player.transform.GetChild(0).gameObject.SetActive(true);
        player.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        player.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.SetActive(false);
     
        player.transform.position = reSpawnPositions[targetIndex].transform.position;
    }

        void Update()
    {
        if (Input.GetMouseButtonDown(0) && canClick )
        {
            
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Matching the player's z keeps the direction in the 2D plane; e.g. a click to the
            // left of the player pushes it right with a force of magnitude speed.
            mousePos.z = player.transform.position.z;
            directionVector = player.transform.position - mousePos;
            player.GetComponent<Rigidbody2D>().AddForce(directionVector.normalized * speed);
            Instantiate(steamEffect, mousePos, Quaternion.identity);

        }

    }    


  

}
