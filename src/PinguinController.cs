/*
 * Controls a penguin on a moving platform: jump and duck keys drive its Rigidbody2D and body
 * sprites, triggers on circles give good or bad feedback, and a fall into water costs a life and
 * plays a whale scene before a reset. Two flags gate input, canClick for jumping and downClick for
 * ducking, and they are switched back on by landing on ice or by HeadReturn after a duck. A water
 * fall makes the body static, pauses the platform and runs CommingWhale, whose last step calls
 * RessetGame to fade, restore positions and make the body dynamic again.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class PinguinController : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    /// <summary>
    /// Start sets this and canClick to false, so input stays off until the first landing on ice.
    /// </summary>
    public bool downClick = true;
    public bool canClick;

    public float RangeVelocity;

    public Transform platform;
    public GameObject whaleColl;
    public GameObject whiteBG;

    public ScalingBar bar;

    public ParticleSystemCleaner SplashEffect;

    public ObjectSequence head;
    public ObjectSequence body;

    /// <summary>
    /// Start position, restored by RessetGame after a water fall.
    /// </summary>
    Vector3 pinguPosition;

    [HideInInspector]
    public SoundManager sManager;
    [HideInInspector]
    public SoundClip goodFXClip;
    [HideInInspector]
    public SoundClip badFXClip;
    /// <summary>
    /// True until End_Game; while true, Update copies the MAIN_MOVE tween's progress to the bar.
    /// </summary>
    bool isMoving = true;

    void Start()
    {
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        pinguPosition = transform.position;

        // Collisions go to OnAce and triggers go to CollectedCircles.
        gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += OnAce;

        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += CollectedCircles;

        downClick = false;
        canClick = false;
    }

    /// <summary>
    /// Judges a circle by whether the current child of its first ObjectSequence has "good" or "bad"
    /// in its name; a name with neither is ignored and the circle stays active.
    /// </summary>
    private void CollectedCircles(ColliderEventSystem eventTarget, Collider2D other)
    {
        //--Check type of circle
        if (other.transform.GetComponentInChildren<ObjectSequence>().CurrentChild.name.Contains("good"))
        {
            Debug.Log("Good letter!");
            sManager.Play(goodFXClip);

            // Head child 1 shows for good and 2 for bad; returnIdleHead sets 0 again after half a
            // second.
            head.setCurrentChildIndex(1);
            other.gameObject.SetActive(false);
            StartCoroutine(returnIdleHead());
        }
        else if (other.transform.GetComponentInChildren<ObjectSequence>().CurrentChild.name.Contains("bad"))
        {
            Debug.Log("Bad letter!");
            sManager.Play(badFXClip);

            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;

                // Stops any pending head reset or HeadReturn so nothing switches input back on
                // after the level ends.
                StopAllCoroutines();

                Debug.Log("END GAME BAD");

                die(DIE_FLAGS.END_GAME);

                return;
            }

            head.setCurrentChildIndex(2);
            other.gameObject.SetActive(false);
            StartCoroutine(returnIdleHead());
        }
    }

    IEnumerator returnIdleHead()
    {
        yield return new WaitForSeconds(.5f);
        head.setCurrentChildIndex(0);
    }

    /// <summary>
    /// Landing on anything whose name contains "icePart" re-arms jump and duck and resets the body
    /// sprite; only the exact name "whaterCollider" counts as water.
    /// </summary>
    private void OnAce(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("icePart"))
        {
            canClick = true;
            downClick = true;
            body.setCurrentChildIndex(0);
        }

        if (other.name == "whaterCollider")
        {
            //-- reset game
            canClick = false;
            downClick = false;

            head.setCurrentChildIndex(2);

            // Pausing the platform animation halts the scene while the whale plays; RessetGame
            // resumes it.
            platform.GetComponent<DOTweenAnimation>().DOPause();

            // A static body stops falling, and HeadReturn checks this state so a duck that ends
            // during the reset does not re-enable input.
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;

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
                CommingWhale();
            }
        }
    }

    void Update()
    {
        if (isMoving)
        {
            //-- update percentage of move
            var tween = DOTween.TweensById("MAIN_MOVE")[0];

            // ElapsedPercentage(true) gives 0 to 1 across all loops, scaled to 0 to 100 for the
            // bar, so halfway shows 50.
            bar.precentage = tween.ElapsedPercentage(true) * 100;
        }
        //Jump
        if (Input.GetButton("Jump") || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            // Holding jump calls UpArrow every frame while canClick holds, so the upward velocity
            // is reapplied until the penguin reaches y 0.
            if (canClick)
            {
                UpArrow();
            }
        }

        //Gravity down
        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            if (downClick)
            {
                DownArrow();
            }
        }
    }

    void UpArrow()
    {
        downClick = false;

        // Once y is 0 or more, jumping turns off so later frames stop resetting the velocity;
        // ducking already went off on the first jump frame, so no duck mid-air.
        if (transform.position.y >= 0f)
        {
            canClick = false;
        }

        body.setCurrentChildIndex(2);
        // Velocity is set, not added, so each frame holding jump gives the same RangeVelocity
        // upward.
        GetComponent<Rigidbody2D>().velocity = Vector2.up * RangeVelocity;
    }

    void DownArrow()
    {
        downClick = false;
        canClick = false;

        body.setCurrentChildIndex(1);

        // The head moves 0.15 left and 0.2 down; HeadReturn undoes exactly this offset after one
        // second, so the two must change together.
        Vector3 pos = new Vector3(head.transform.position.x - .15f, head.transform.position.y - .2f);
        head.transform.position = pos;

        StartCoroutine(HeadReturn());
    }

    void CommingWhale()
    {

        float whalePos = -5f;

        // Whale rises to y -5 in 0.3 s, then the splash plays, the penguin's first two children
        // hide and the whale parts rotate to zero; after a 0.5 s delay it sinks to -8 and the
        // reset starts.
        whaleColl.transform.DOMoveY(whalePos, 0.3f).SetEase(Ease.Linear).OnComplete(delegate
        {
            Instantiate(SplashEffect, transform.position, Quaternion.identity);

            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
                
            whaleColl.transform.GetChild(0).transform.DOLocalRotate(Vector3.zero, 0.2f).SetEase(Ease.Linear);
            whaleColl.transform.GetChild(1).transform.DOLocalRotate(Vector3.zero, 0.2f).SetEase(Ease.Linear);

            whaleColl.transform.DOMoveY(-8, 0.3f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(delegate 
            {
                RessetGame();

                // Input stays off after the reset starts; landing on ice afterwards turns it back
                // on.
                downClick = false;
                canClick = false;
            });
        });

    }
    /// <summary>
    /// Stops bar updates and all input, fades whiteBG fully in over 0.5 s and only then completes
    /// the level.
    /// </summary>
    public void End_Game()
    {
        isMoving = false;
        canClick = false;
        downClick = false;

        whiteBG.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).OnComplete(delegate 
        {
            Debug.Log("END GAME GOOD");
            
            die(DIE_FLAGS.COMPLETE_LEVEL);
        });
    }

    IEnumerator HeadReturn()
    {
        yield return new WaitForSeconds(1);

        Vector3 pos = new Vector3(head.transform.position.x + .15f, head.transform.position.y + .2f);
        head.transform.position = pos;
        body.setCurrentChildIndex(0);

        // A fall into the water during the duck makes the body static until the whale reset is
        // done; input then comes back on landing, not here.
        if (GetComponent<Rigidbody2D>().bodyType != RigidbodyType2D.Static)
        {
            canClick = true;
            downClick = true;
        }
    }

    void RessetGame()
    {
        // Everything is restored while the screen is fully white after the 1 s fade; the body
        // turns dynamic only after the 0.4 s fade out, so physics resumes once the scene is
        // visible.
        whiteBG.GetComponent<SpriteRenderer>().DOFade(1, 1f).OnComplete(delegate 
        {
            head.setCurrentChildIndex(0);

            whiteBG.GetComponent<SpriteRenderer>().DOFade(0, 0.4f).OnComplete(delegate 
            {
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            });

            platform.GetComponent<DOTweenAnimation>().DOPlay();

            transform.position = pinguPosition;

            // World rotations of -30 and 30 put the whale parts back after CommingWhale rotated
            // them to zero.
            whaleColl.transform.GetChild(0).transform.rotation = Quaternion.Euler(0, 0, -30);
            whaleColl.transform.GetChild(1).transform.rotation = Quaternion.Euler(0, 0, 30);

            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(true);

            body.setCurrentChildIndex(0);
        });
    }
}
