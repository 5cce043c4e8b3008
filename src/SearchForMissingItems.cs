/*
 * Runs a search-for-differences round: both image sequences show the same randomly chosen picture,
 * never reused across rounds, and the player clicks hidden objects on the right image. Each find
 * reveals the object, plays a sound and an effect, and fills the next progress circle. When
 * circleIndex reaches maxHiddenObjectsIndex, the round ends. After a two-second wait, InvokeNext
 * either completes the game after ToAsk rounds or resets the circles and calls DoStart again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Interface;

public class SearchForMissingItems : MainGameScript {

	public AudioClip goodFX;
    public ObjectSequence LeftImageSequence;
    public ObjectSequence RightImageSequence;
    public ParticleSystemCleaner goodEffect; 
    public TheCursorDoubles cursor;
    public GameObject[] circles;

    private Randomizer leftImageRandom;
    private int leftImageIndex;
    private Transform[] hiddenObjects;
    private int circleIndex;
    public int maxHiddenObjectsIndex;

    [ReadOnly]
    public int Asked = 0;

    public int ToAsk;

    private SoundManager sManager;                  // Sound manager
    private SoundClip goodFXClip;                   // loaded good clip
    private bool CanClick = true;
    /// <summary>
    /// Picture indices already shown; DoStart keeps drawing until it gets one that isn't in this
    /// list.
    /// </summary>
    private List<int> PreviousIndex = new List<int>();

    private void Start (){
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		goodFXClip = sManager.addSound (goodFX, "SFX");
        
        Debug.Log(LeftImageSequence.transform.childCount);

        leftImageRandom = new Randomizer(0, LeftImageSequence.transform.childCount - 1, true);


        DoStart();
    }

    private void DoStart()
    {
        circleIndex = 0;
        do
        {
            leftImageIndex = leftImageRandom.getRandom(false);
        } while (PreviousIndex.Contains(leftImageIndex));

        PreviousIndex.Add(leftImageIndex);

        LeftImageSequence.setCurrentChildIndex(leftImageIndex);
        RightImageSequence.setCurrentChildIndex(leftImageIndex);

        // Two random hidden objects are made fully visible at once and lose their colliders, so
        // they show from the start and can't be clicked.
        for (int i = 0; i < 2; i++)
        {
            int RandomPosition = Random.Range(0, RightImageSequence.CurrentChild.transform.GetChild(0).transform.childCount - 1);
            RightImageSequence.CurrentChild.transform.GetChild(0).transform.GetChild(RandomPosition).gameObject.GetComponent<SpriteRenderer>().DOFade(1, 0);
            RightImageSequence.CurrentChild.transform.GetChild(0).transform.GetChild(RandomPosition).gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        }
        // GetComponentsInChildren includes the container itself at index 0, which is why the loop
        // below starts at 1.
        hiddenObjects = RightImageSequence.CurrentChild.transform.GetChild(0).transform.GetComponentsInChildren<Transform>();

        for (int i = 1; i < hiddenObjects.Length; i++)
        {

            hiddenObjects[i].gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedHiddenObject;

        }
        CanClick = true;
        Debug.Log("Loaded!");
    }

    private void ClickedHiddenObject(GameObject target, MouseEventType type)
    {
        
        if (type == MouseEventType.Click && CanClick)
        {
            sManager.Play(goodFXClip);
            float _delay = 2;
            // The clicked transform is looked up in hiddenObjects; revealing it and disabling its
            // collider keep it from being counted twice.
            int index = System.Array.IndexOf(hiddenObjects, target.transform);
            hiddenObjects[index].GetComponent<SpriteRenderer>().DOFade(1, 0.3f).SetEase(Ease.Linear);
            Instantiate(goodEffect, hiddenObjects[index].transform.position, Quaternion.identity);
            hiddenObjects[index].GetComponent<PolygonCollider2D>().enabled = false;
            // circleIndex doubles as the progress count: each find swaps one circle's first child
            // for its second.
            circles[circleIndex].transform.GetChild(0).gameObject.SetActive(false);
            circles[circleIndex].transform.GetChild(1).gameObject.SetActive(true);
            circleIndex++;
            // Clicks stop as soon as the round's target is reached, so no extra finds land during
            // the delay.
            if (circleIndex >= maxHiddenObjectsIndex)
            {
                CanClick = false;
                Asked++;
                Debug.Log("Load next part...!!!");
                StartCoroutine(InvokeNext(_delay));
            }
        }
    }

    private IEnumerator InvokeNext(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        if(Asked >= ToAsk)
        {
            CanClick = false;
            CancelInvoke();
            Debug.Log("END GAME GOOD !!!");
            die(DIE_FLAGS.COMPLETE_LEVEL);
        }
        else
        {
            // Circles go back to their empty state before the next picture loads.
            for (int i = 0; i < circles.Length; i++)
            {
                circles[i].transform.GetChild(0).gameObject.SetActive(true);
                circles[i].transform.GetChild(1).gameObject.SetActive(false);
            }
            DoStart();
        }
    }
}
