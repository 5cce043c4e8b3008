/*
 * Runs a listening quiz. A cab drives in to a house, a voice clip names one of the animals on
 * screen, and the player must click the animal whose child index matches that clip. A correct
 * click puts the animal in the cab and drives it off. The exit coroutine then resets the cab and
 * calls putQ for the next question, so questions follow one another through the animation
 * coroutines rather than a loop. canClick is the shared gate: it stays false while the cab moves
 * and turns true only once the cab has parked and the clip starts. Wrong clicks cost lives through
 * lifeHUD and can end the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Interface;

/// <summary>
/// Scene component that holds the cab's passenger and house sequences, plus the three fixed points
/// its drive cycle moves between.
/// </summary>
public class Cab : MonoBehaviour
{
    public ObjectSequence animals;
    public ObjectSequence homes;
    public GameObject sadFace;

    /// <summary>
    /// The cab is snapped here after driving off, so each enter animation starts from this point.
    /// </summary>
    [ReadOnly]
    public Vector3 topPosition = new Vector3(-14.26f, 5.76f, 0);
    [ReadOnly]
    public Vector3 parkedPosition = new Vector3(5.38f, 0.05f, 0);
    [ReadOnly]
    public Vector3 driveOffdPosition = new Vector3(13.7f, -2.04f, 0);
}

 /// <summary>
 /// Cab ride.
 /// </summary>
public class CabRide : MainGameScript {

    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip[] speechFX;

    public GameObject relistenBtn;

    /// <summary>
    /// Animal slots on screen; each shows one child, and that child index is what goodIndex and the
    /// voice clip index refer to.
    /// </summary>
    public ObjectSequence[] animals;
    public Cab cab;

    public Randomizer animalRandom;
    public Randomizer goodIndexRandom;

    public ParticleSystemCleaner badEffectPrefab;

    [ReadOnly]
    public int asked;

    public int toAsk = 5;
    private List<int> askedAnimals = new List<int>();
    private bool canClick;

    private int goodIndex;

    private TimeCalculator tCalc;

    private List<GameObject> badClicks;

    private SoundManager sManager;                  // Sound manager
    private SoundClip goodFXClip;                   // loaded good clip
    private SoundClip badFXClip;
    private SoundClip[] speechFXClip;
    private AudibleSound reListenSound;

    void Start(){
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		goodFXClip = sManager.addSound (goodFX, "SFX");
		badFXClip = sManager.addSound (badFX, "SFX");
        speechFXClip = new SoundClip[speechFX.Length];
        for(int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }
        // animalRandom draws child indices (the animal shown per slot) and goodIndexRandom draws
        // which slot holds the answer.
        animalRandom = new Randomizer(animals[0].children, false);
        goodIndexRandom = new Randomizer(animals, false);
        tCalc = new TimeCalculator(1f, 0.2f);

        foreach (ObjectSequence o in animals)
        {
            // Each slot gets its animal only here; later questions change only which slot holds
            // the answer.
            o.setCurrentChildIndex(animalRandom.getRandom(false));
        }

        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;
        putQ();
    }

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.Click && canClick)
        {
            // An existing sound is replayed only once it has finished, so repeated clicks never
            // overlap it.
            if(reListenSound != null)
            {
                if(!reListenSound.isPlaying)
                {
                    reListenSound.Play();
                }    
            } else
            {
                reListenSound = sManager.Play(speechFXClip[goodIndex]);
            }
        }
    }

	private void putQ()
	{
        // asked counts questions already posed; with toAsk 5, calls one to five pose questions and
        // the sixth call, after the fifth correct answer, completes the level.
        if(asked >= toAsk)
        {
            Debug.Log("end game good!");
            die(DIE_FLAGS.COMPLETE_LEVEL);
            return;
        }

        animalRandom.randomRule.Reset();

        // The answer is the animal index currently shown in a randomly chosen slot, so it always
        // matches one slot's current animal.
        goodIndex = (int)animals[goodIndexRandom.getRandom(false)].CurrentChildIndex;

        foreach(ObjectSequence t in animals)
        {
            // Handlers are attached once per child, so later questions don't stack duplicate
            // subscriptions.
            if(t.CurrentChild.GetComponent<MouseEventSystem>() == null)
            {
                t.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += doAnimalClick;
            }
        }

        // A fresh list per question lets each wrong animal cost a life only once per question.
        badClicks = new List<GameObject>();
        cab.homes.setCurrentChildIndex(goodIndex);
        StartCoroutine(doCabEnterAnimation());
        // The cab's passenger is set to the answer but stays hidden until it is clicked correctly.
        cab.animals.setCurrentChildIndex(goodIndex);
        cab.animals.gameObject.SetActive(false);
        askedAnimals.Add(goodIndex);
        asked++;
	}

	private void doAnimalClick(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.Click)
		{
			if (canClick)
			{
				// The clicked child's parent slot decides correctness by comparing its current
				// index with goodIndex.
				if (target.transform.parent.GetComponent<ObjectSequence>().CurrentChildIndex == goodIndex)
				{
					sManager.Play(goodFXClip);
					Debug.Log("Good click");
					cab.animals.gameObject.SetActive(true);
                    cab.sadFace.SetActive(false);
					// Blocking clicks until the next cab has parked stops a second answer during
					// the drive-off.
					canClick = false;
					StartCoroutine(doCabExitAnimation());
					target.SetActive(false);
				}
				else
				{
					if (!badClicks.Contains(target))
					{
						sManager.Play(badFXClip);
						badClicks.Add(target);
                        cab.sadFace.SetActive(true);
                        Instantiate(badEffectPrefab, target.transform.position, Quaternion.identity);
						Debug.Log("Bad click");
                        // The game ends once the value decreaseLifes returns is zero or less.
                        if (lifeHUD.decreaseLifes() <= 0)
                        {
                            Debug.Log("END GAME BAD");
                            die(DIE_FLAGS.END_GAME);
                        }
					}
				}
			} else
            {
                Debug.Log("cant click yet!");
            }
		}
	}

    private IEnumerator doCabEnterAnimation()
    {
        // The wait uses the same duration as the linear tween, so the code below runs when the cab
        // has arrived.
        float t = tCalc.calcTime(cab.transform.position, cab.parkedPosition);
        cab.transform.DOMove(cab.parkedPosition, t).SetEase(Ease.Linear);
        yield return new WaitForSeconds(t);
        // A replay still playing from the last question is stopped so the new clip doesn't overlap
        // it.
        if(reListenSound != null && reListenSound.isPlaying)
        {
            reListenSound.Stop();
        }
        reListenSound = sManager.Play(speechFXClip[goodIndex]);
        canClick = true;
    }

    private IEnumerator doCabExitAnimation()
    {
        float t = tCalc.calcTime(cab.transform.position, cab.driveOffdPosition);
        cab.transform.DOMove(cab.driveOffdPosition, t).SetEase(Ease.Linear);
        yield return new WaitForSeconds(t);
        // Snapping back to the start point makes the cab that putQ sends next drive in from there.
        cab.transform.position = cab.topPosition;
        putQ();
    }

}
