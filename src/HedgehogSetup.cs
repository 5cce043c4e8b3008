/*
 * Runs a jump-and-duck game on the object this script sits on, driven by keyboard input and 2D
 * collision events. Start registers two handlers: this object's collider reports landings and
 * obstacle hits, and child 0's trigger reports pickups. The canJump and canClick flags gate the up
 * and down keys; jumping, ducking and obstacle hits clear them, and landing on "road" or "ac" sets
 * them again. An obstacle hit fades blackBG in, moves the object back to its start position and
 * resumes all tweens, then Restart restores the children and gravity. Each bad pickup costs a life
 * through lifeHUD, and at zero lives the game ends.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HedgehogSetup : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    /// <summary>
    /// Upward speed written straight into the Rigidbody2D velocity on each jump.
    /// </summary>
    public float RangeVelocity;

    public ObjectSequence Season;

    /// <summary>
    /// Gates the down key. It is also cleared on a jump, so ducking is only possible after landing
    /// again.
    /// </summary>
    bool canClick = true;
    public GameObject blackBG;

    public ParticleSystemCleaner goodEffect;
    public ParticleSystemCleaner badEffect; 

    public bool canJump;
    /// <summary>
    /// Cleared by an obstacle hit and set again only by landing on "road". ResetHedgehog restores
    /// the children only while this is true, so a pending duck timer cannot undo the obstacle
    /// sequence.
    /// </summary>
    bool isOut = true;

    Vector3 hedgehogInitPosition;
    /// <summary>
    /// Z angle the object tilts to during a jump. Landing on "road", "ac" or an obstacle rotates it
    /// back to zero.
    /// </summary>
    public float rotationAngle;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        hedgehogInitPosition = transform.position;
        gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += TheHedgehogFalls;

        // Pickups use child 0's trigger, so while child 0 is inactive (during a duck or an
        // obstacle hit) nothing is collected.
        transform.GetChild(0).gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += TheHedgehogCollectsObjects;
    }

    private void TheHedgehogCollectsObjects(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "good")
        {
            Debug.Log("Good object collected!!!");
            sManager.Play(goodFXClip);
            Instantiate(goodEffect, other.transform.position, Quaternion.identity);
            // Tagged pickups sit two levels below the object that is hidden, so their grandparent
            // is deactivated.
            other.transform.parent.transform.parent.gameObject.SetActive(false);
        }
        else if (other.tag == "bad")
        {
            Debug.Log("Bad object!!!");
            sManager.Play(badFXClip);

            // The return value is the lives remaining. At zero or below, the early return skips
            // the effect and leaves the object active.
            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;
                StopAllCoroutines();
                Debug.Log("END GAME BAD");
                die(DIE_FLAGS.END_GAME);
                return;
            }

            Instantiate(badEffect, other.transform.position, Quaternion.identity);
            other.transform.parent.transform.parent.gameObject.SetActive(false);
        }

        // Rocks are matched by name rather than tag, and only the collider's own object is hidden.
        if (other.name.Contains("rock"))
        {
            Debug.Log("Bad object!!!");
            sManager.Play(badFXClip);

            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;
                StopAllCoroutines();
                Debug.Log("END GAME BAD");
                die(DIE_FLAGS.END_GAME);
                return;
            }

            Instantiate(badEffect, other.transform.position, Quaternion.identity);
            other.gameObject.SetActive(false);
        }
    }

    private void TheHedgehogFalls(ColliderEventSystem eventTarget, Collider2D other)
    {
        if(other.tag == "road")
        {
            // Turns the animator back on after UpClick disabled it.
            transform.GetChild(0).GetComponent<Animator>().enabled = true;
            isOut = true;
            transform.DORotate(Vector3.zero, 0.2f, RotateMode.Fast).SetEase(Ease.Linear);
            canJump = true;
            canClick = true;
        }

        if(other.tag == "ac")
        {
            transform.GetChild(0).GetComponent<Animator>().enabled = true;
            transform.DORotate(Vector3.zero, 0.2f, RotateMode.Fast).SetEase(Ease.Linear);
            canJump = true;
            canClick = true;
        }

        if(other.tag == "obstacles")
        {
            canClick = false;
            isOut = false;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(true);
            // Pauses only the current Season child's tween. DOTween.PlayAll inside the fade
            // callback resumes it.
            Season.CurrentChild.GetComponent<DOTweenAnimation>().DOPause();
            transform.DORotate(Vector3.zero, 0.2f, RotateMode.Fast).SetEase(Ease.Linear);
            // With gravity at zero the object stays still during the fade. Restart sets gravity
            // back to 1.
            GetComponent<Rigidbody2D>().gravityScale = 0;

            // Timeline: the fade-in runs from 0.5 s to 0.7 s, then the object is reset. At 1.2 s
            // Restart shows the children again and fades blackBG back out.
            blackBG.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f).SetDelay(0.5f).OnComplete(() => 
            {
                transform.position = hedgehogInitPosition;
                DOTween.PlayAll();
            });
            StartCoroutine(Restart());
        }
    }

    IEnumerator Restart()
    {
        yield return new WaitForSeconds(1.2f);
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(3).gameObject.SetActive(false);
        blackBG.GetComponent<SpriteRenderer>().DOFade(0f, 0.2f);
        GetComponent<Rigidbody2D>().gravityScale = 1;
    }

    void Update()
    {
        // Jump uses GetButtonDown, but W and Up use GetKey. Holding either key therefore jumps
        // again as soon as a landing sets canJump. The return skips the down-key check in the same
        // frame.
        if(Input.GetButtonDown("Jump") || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            if(canJump)
            {
                UpClick();
                return;
            }
        }

        if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (canClick)
            {
                DownClick();
                return;
            }
        }

        // Below y = -4 jumping stays disabled until a "road" or "ac" landing sets canJump again.
        if(transform.position.y <= -4)
        {
            canJump = false;
        }
    }

    void UpClick()
    {
        canClick = false;
        transform.DORotate(new Vector3(0, 0, rotationAngle), 0.2f, RotateMode.Fast).SetEase(Ease.Linear);
        canJump = false;
        // Assigning the velocity replaces any downward speed instead of adding to it.
        GetComponent<Rigidbody2D>().velocity = Vector2.up * RangeVelocity;
        transform.GetChild(0).GetComponent<Animator>().enabled = false;
    }

    void DownClick()
    {
        canJump = false;
        canClick = false;
        // Swaps child 0 for child 2. ResetHedgehog swaps them back after one second.
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(false);
        StartCoroutine(ResetHedgehog());
    }

    IEnumerator ResetHedgehog()
    {
        yield return new WaitForSeconds(1);
        if(isOut)
        {
            canJump = true;
            canClick = true;
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Ends the round as a completed level through the same die call that lost games use.
    /// </summary>
    public void endGameGood()
    {
        die(DIE_FLAGS.COMPLETE_LEVEL);
    }
}
