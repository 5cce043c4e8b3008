/*
 * Runs a circle-ordering game. Each circle shows a randomly chosen child and a random color pair,
 * and the player must click the circles in ascending order of those child indices. A correct click
 * sends a toucan to carry the circle and jump it onto the giraffe's head, where physics and
 * collisions take over. A wrong click shakes the head, costs a life and locks clicks for two
 * seconds. Once toAsk throws have started, the next landing ends the game as complete, and running
 * out of lives ends it as lost.
 */
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Interface;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TheColoredCircles : MainGameScript
{
    #region Variables
    [Header("Public Variables - Editor Settings")]
    public LifeHUD lifeHUD;

    [Header("Public Variables - Audio")]
    public AudioClip goodFX = null;
    public AudioClip badFX = null;
    public AudioClip clickFX = null;
    #endregion;

    [Header("Public Variables -  Objects")]
    public ObjectSequence[] circles;
    public GameObject giraffeHead;
    public GameObject giraffeBody;
    public ParticleSystemCleaner GoodEffect;

    #region Private Variables
    /// <summary>
    /// Index of the first child of each color pair; the second child of the pair is that index plus
    /// one.
    /// </summary>
    int[] CircleCollor = { 0, 2, 4, 6, 8 };
    List<int> usedCollorIndex = new List<int>();

    /// <summary>
    /// Child indices shown by the circles, sorted after setup, so usedCircles[clickOrderIndex] is
    /// the next circle expected.
    /// </summary>
    private List<int> usedCircles = new List<int>();

    private Randomizer getRandomCircle;
    private int CircleIndex;
    /// <summary>
    /// Shared lock: cleared on every click, then restored by ResetHead after a miss or by a
    /// collision after a throw lands.
    /// </summary>
    private bool canClick = true;
    #endregion

    #region Sound Variables
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    #endregion

    #region Moviment Variables
    public Transform frame;
    public GameObject Tucan;
    /// <summary>
    /// Horizontal offset to the left of head child 1 where the next circle lands; each correct
    /// click lowers it by 0.05, so 0.6 becomes 0.55 and each throw lands further right.
    /// </summary>
    public float X_angles = 0.6f;
    public float Y_angle = 0.0f;
    public float JumpPower = 0.0f;
    public float goDuration = 0.0f;
    private int clickOrderIndex;
    private Vector3 circleGoPosition;

    #endregion

    #region Ended Game
    /// <summary>
    /// Once Asked, counted in TrowTheCircle, reaches this value, the next landing ends the game.
    /// </summary>
    public int toAsk = 0;
    [ReadOnly]
    public int Asked = 0;
    private bool stop;
    #endregion
    void Start()
    {
        // Reset and creat Sound Manager instance
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        // Built with 0 and circles.Length-1; DoCircleSetup draws child indices from it and rejects
        // repeats itself.
        getRandomCircle = new Randomizer(0, circles.Length - 1, true);
        foreach (ObjectSequence circle in circles)
        {
            circle.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += SelectCircle;
        }

        // Landings on the giraffe body go to CircleEntered; each thrown circle gets the same
        // handler, so later circles that stack on it count too.
        giraffeBody.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += CircleEntered;

        frame.transform.DOMoveX(8.0f, 1.5f).SetEase(Ease.Linear);

        DoCircleSetup();

    }

    private void CircleEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Any collider other than the giraffe body becomes dynamic on contact, so a circle that
        // lands keeps moving under physics.
        if (!other.name.Contains("girafa_body"))
        {
            other.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

            // EndGame runs before stop is set, so the first landing past the limit ends the game
            // and later landings find stop true and do nothing.
            if (Asked >= toAsk)
            {
                EndGame();
                stop = true;
                return;
            }
            canClick = true;
        }
    }



    void SelectCircle(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (!canClick) {
                return;
            }

            int targetIndex = System.Array.IndexOf(circles, target);

            // The match is checked against the expected child index rather than the array
            // position, so the on-screen order of the circles does not matter.
            if (circles[targetIndex].CurrentChildIndex == usedCircles[clickOrderIndex])
            {
                sManager.Play(clickFXClip);
                circles[targetIndex].gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += CircleEntered;
                canClick = false;
                X_angles -= 0.05f;
                circleGoPosition = new Vector3(giraffeHead.transform.GetChild(1).transform.position.x - X_angles, giraffeHead.transform.position.y + Y_angle);
                Debug.Log("Good Click");
                // The toucan is placed 4 units to the right of the clicked circle before its tilt
                // and exit tweens.
                Vector3 tucanPosition = new Vector3(circles[targetIndex].transform.position.x + 4.0f, circles[targetIndex].transform.position.y, 0);
                Tucan.transform.position = tucanPosition;
                Vector3 clockwiseTilt = new Vector3(0, 0, -10);
                Vector3 counterClockwiseTilt = new Vector3(0, 0, 10);

                Tucan.transform.GetChild(1).transform.DORotate(counterClockwiseTilt, 0.2f).SetEase(Ease.Linear);
                // Child 0 tilts after half a second, and its completion starts the throw; the
                // toucan slides to x 10.5 after the same delay.
                Tucan.transform.GetChild(0).transform.DORotate(clockwiseTilt, 0.2f).SetEase(Ease.Linear).SetDelay(.5f).OnComplete(() =>
                {
                    TrowTheCircle(targetIndex);
                });
                Tucan.transform.DOMoveX(10.5f, 0.5f).SetEase(Ease.Linear).SetDelay(.5f);
                // clickOrderIndex only advances on a correct click, so a wrong click leaves the same
                // circle as the target.
                clickOrderIndex++;
            }
            else
            {
                sManager.Play(badFXClip);
                canClick = false;
                Debug.Log("Bad Click");
                // Head children 0 and 1 are swapped for the shaking pose; ResetHead swaps them
                // back.
                giraffeHead.transform.GetChild(0).gameObject.SetActive(false);
                giraffeHead.transform.GetChild(1).gameObject.SetActive(true);

                Vector3 direction = new Vector3(0, 0, -10);

                giraffeHead.transform.GetChild(1).transform.DOPunchRotation(direction, 2, 4, 2f);
                StartCoroutine(ResetHead());

                // Checked as <= 0, so a count already at zero also ends the game.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!!!");
                    die(DIE_FLAGS.END_GAME);
                }
            }
        }
    }

    IEnumerator ResetHead()
    {
        // The two seconds cover the punch tween, and clicks stay locked until the head is back.
        yield return new WaitForSeconds(2);
        giraffeHead.transform.GetChild(0).gameObject.SetActive(true);
        giraffeHead.transform.GetChild(1).gameObject.SetActive(false);
        canClick = true;

    }

    void DoCircleSetup()
    {
        int index = 0;
        int colorIndex = 0;
        foreach (ObjectSequence circle in circles)
        {
            do
            {

                // With int arguments the upper bound is exclusive, so colorIndex is 0 to 3 and the
                // pair starts at child 0, 2, 4 or 6.
                colorIndex = UnityEngine.Random.Range(0, CircleCollor.Length - 1);

            } while (usedCollorIndex.Contains(colorIndex));

            usedCollorIndex.Add(colorIndex);
            // After four different colors are used the list is cleared so later circles can repeat
            // them; with four possible values and a clear at four, the retry loop always finds an
            // unused one.
            if (usedCollorIndex.Count >= 4)
                usedCollorIndex.Clear();

            do
            {

                // Draws repeat until an unused child index comes up, so no two circles show the
                // same child.
                CircleIndex = getRandomCircle.getRandom(false);


            } while (usedCircles.Contains(CircleIndex));

            usedCircles.Add(CircleIndex);
            circle.setCurrentChildIndex(CircleIndex);

            // All children of the shown child are hidden first, then only the chosen color pair is
            // turned on.
            for (int i = 0; i < circles[index].CurrentChild.transform.childCount; i++)
            {
                circles[index].CurrentChild.transform.GetChild(i).gameObject.SetActive(false);
            }
            circles[index].CurrentChild.transform.GetChild(CircleCollor[colorIndex]).gameObject.SetActive(true);
            circles[index].CurrentChild.transform.GetChild(CircleCollor[colorIndex] + 1).gameObject.SetActive(true);

            index++;
        }
        // Sorting turns the shown indices into the required click order; if the circles show 3, 0
        // and 2, the player must click the ones showing 0, then 2, then 3.
        usedCircles.Sort();
    }

    void TrowTheCircle(int targetIndex)
    {
        // Counted when the throw starts, so the landing of the toAsk-th throw ends the game in
        // CircleEntered.
        Asked++;
        // Every toucan child turns back; the first to finish starts the throw, so the reparent, move
        // and jump are started once.
        for (int i = 0; i < Tucan.transform.childCount; i++)
        {
            Tucan.transform.GetChild(i).transform.DORotate(Vector3.zero, 0.1f).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(() =>
            {
                if (circles[targetIndex].transform.parent == Tucan.transform) return;
                circles[targetIndex].transform.parent = Tucan.transform;
                Tucan.transform.DOMoveX(14.0f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // Unparented before the jump so the tween moves the circle in world space and
                    // it no longer follows the toucan.
                    circles[targetIndex].transform.parent = null;
                    circles[targetIndex].transform.DOJump(circleGoPosition, JumpPower, 0, goDuration, false).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        sManager.Play(goodFXClip);
                        Vector3 dir = new Vector3(0, 0, -5);
                        int vibrato = Random.Range(3, 6);
                        circles[targetIndex].transform.DOPunchRotation(dir, 2, vibrato, 1.0f);
                        Instantiate(GoodEffect, circles[targetIndex].transform.position, transform.rotation);
                        // After landing the circle becomes a solid body under gravity and no
                        // longer takes clicks.
                        circles[targetIndex].GetComponent<BoxCollider2D>().isTrigger = false;
                        circles[targetIndex].GetComponent<Rigidbody2D>().gravityScale = 1.0f;
                        circles[targetIndex].GetComponent<SequenceMouseEvent>().enabled = false;
                    });
                });
            });
        }
    }

    private void EndGame()
    {
        if (!stop)
        {
            Debug.Log("END GAME GOOD");
            die(DIE_FLAGS.COMPLETE_LEVEL);
        }
    }
}
