/*
 * Runs a runner level where the boy moves sideways every frame and the player flips global 2D
 * gravity by clicking one of two buttons. Touching a collider tagged "route" costs a life, fades
 * the boy out and, after a delay, respawns him at the last checkpoint. Triggers are told apart by
 * name: a checkpoint advances pointIndex, a maze piece turns the boy around, and "End" completes
 * the level. canClick gates the buttons, and speed and the moveLeft/moveRight flags drive Update.
 * buttons needs at least two entries, and a checkpoint must be entered before any route hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Sound;

public class BoyRunn : MainGameScript
{

    /// <summary>
    /// Index into checkPoints of the last checkpoint entered; starting at -1 makes the first
    /// checkpoint trigger set it to 0.
    /// </summary>
    public int pointIndex = -1;
    /// <summary>
    /// Read by Update each frame; the maze branches always set one flag true and the other false.
    /// </summary>
    private bool moveLeft, moveRight;
    public AudioClip badFX;
    public float speed;
    private int buttonIndex;
    public GameObject[] buttons;
    public LifeHUD lifeHud;
    public ParticleSystemCleaner bzzEffect;
    private bool canClick = true;
    /// <summary>
    /// Y values written straight into Physics2D.gravity, which is global, so they affect every 2D
    /// rigidbody in the scene.
    /// </summary>
    public float gravityUpIndex;
    public float gravityDownIndex;
    /// <summary>
    /// Rotation recorded when a checkpoint is entered and restored on respawn.
    /// </summary>
    private Quaternion reviveRotation;

    public AudioClip clickFX;
    public GameObject[] checkPoints;

    SoundManager sManager;
    SoundClip badFXClip;
    SoundClip clickFXClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        moveRight = true;
        foreach (GameObject b in buttons)
        {
            // Every button reports to ChangeBoyPosition, which tells them apart by their index in
            // buttons.
            b.GetOrAddComponent<MouseEventSystem>().MouseEvent += ChangeBoyPosition;
        }

        // Solid hits with the route cost a life; trigger entries handle checkpoints, maze turns
        // and the level end.
        gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += TheBoyIsOnRoute;
        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ReviveBoy;
    }

    void ReviveBoy(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Names are matched by substring, so any collider whose name contains "checkpoint" counts.
        if (other.name.Contains("checkpoint"))
        {
            canClick = true;
            pointIndex += 1;
            RessetCharacter();
            reviveRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
        }
        if (other.name.Contains("maze"))
        {
            // A maze piece on the positive-x side turns the boy to run left, otherwise he runs
            // right; both branches reset gravity upward and keep clicks off until the next
            // checkpoint.
            if (transform.position.x > 0)
            {
                canClick = false;
                buttons[1].SetActive(true);
                buttons[0].SetActive(false);
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
                }
                Physics2D.gravity = new Vector2(0, gravityUpIndex);
                transform.rotation = Quaternion.identity;
                transform.GetComponent<SpriteRenderer>().flipX = true;
                moveRight = false;
                moveLeft = true;

            }
            else
            {
                buttons[0].SetActive(true);
                buttons[1].SetActive(false);
                canClick = false;
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = false;
                }
                Physics2D.gravity = new Vector2(0, gravityUpIndex);
                transform.rotation = Quaternion.identity;
                transform.GetComponent<SpriteRenderer>().flipX = false;
                moveRight = true;
                moveLeft = false;


            }

        }

        if (other.name.Contains("End"))
        {
            Debug.Log("END GAME GOOD");
            canClick = false;
            // Speed drops to zero only after the one-second fade has finished, so the boy keeps
            // moving while he fades.
            transform.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear).OnComplete(() => { speed = 0; });
            die(DIE_FLAGS.COMPLETE_LEVEL);
        }

    }

    /// <summary>
    /// Waits 1.5 seconds, then resets the buttons and fades the boy back in at the current
    /// checkpoint with its stored rotation. Speed is set to a fixed 4 here, not to the inspector
    /// value.
    /// </summary>
    IEnumerator RevivePoints()
    {
        yield return new WaitForSeconds(1.5f);
        RessetCharacter();
        transform.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
        canClick = true;
        speed = 4;
        Physics2D.gravity = new Vector2(0, gravityUpIndex);
        transform.position = checkPoints[pointIndex].transform.position;
        transform.rotation = reviveRotation;
        GetComponent<Animator>().enabled = true;
    }

    void RessetCharacter()
    {
        // Checkpoints 0, 2 and 4 show unflipped button icons, and any other index flips them; for
        // example, pointIndex 1 sets flipX true. Both branches show button 1 and hide button 0.
        if (pointIndex == 0 || pointIndex == 2 || pointIndex == 4)
        {
            buttons[0].SetActive(false);
            buttons[1].SetActive(true);


            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = false;
            }

        }
        else
        {
            buttons[1].SetActive(true);
            buttons[0].SetActive(false);


            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
            }
        }

    }

    void TheBoyIsOnRoute(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "route")
        {
            sManager.Play(badFXClip);
            Instantiate(bzzEffect, transform.position, Quaternion.identity);
            transform.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
            // Turning off this checkpoint's collider means that putting the boy back on it at
            // respawn does not fire ReviveBoy and advance pointIndex again.
            checkPoints[pointIndex].GetComponent<BoxCollider2D>().enabled = false;
            canClick = false;
            speed = 0;
            // The coroutine undoes the fade, speed, click and Animator changes made here after its
            // delay.
            StartCoroutine(RevivePoints());
            GetComponent<Animator>().enabled = false;

            // Respawn still starts when lives run out, so die(DIE_FLAGS.END_GAME) runs alongside the
            // pending coroutine.
            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD");
                die(DIE_FLAGS.END_GAME);
            }
        }
    }

    void ChangeBoyPosition(GameObject target, MouseEventType type)
    {

        // Only a released click counts, and only while canClick allows it.
        if (type == MouseEventType.ClickUp && canClick)
        {
            sManager.Play(clickFXClip);
            // An object not in buttons gives -1 and falls into the else branch.
            buttonIndex = System.Array.IndexOf(buttons, target);
            // Button 0 sets upward gravity and upright rotation, then swaps itself out for button
            // 1 so the next click reverses. The other button sets downward gravity and turns the
            // boy 180 degrees about x.
            if (buttonIndex == 0)
            {
                buttons[0].SetActive(false);
                buttons[1].SetActive(true);
                Physics2D.gravity = new Vector2(0, gravityUpIndex);
                transform.rotation = Quaternion.identity;
            }
            else
            {
                buttons[1].SetActive(false);
                buttons[0].SetActive(true);
                Physics2D.gravity = new Vector2(0, gravityDownIndex);
                transform.rotation = Quaternion.Euler(-180, 0, 0);
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (moveRight)
        {
            // Translate works in local space; a 180-degree turn about x leaves local right
            // pointing right, so flipping gravity does not reverse the run.
            transform.Translate(Vector3.right * speed * Time.deltaTime);
        }

        if (moveLeft)
        {
            transform.Translate(-Vector3.right * speed * Time.deltaTime);
        }

    }
}
