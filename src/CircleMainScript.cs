/*
 * Runs a number-range round game: each round picks a condition and two bounds, speaks the
 * instruction, then keeps sending a numbered circle across the screen until the dolphin has jumped
 * through every number strictly between the bounds. DoStart deals a round, filling goodNumbers and
 * starting the SaySpeech and CircleTransform coroutines. DelfinEntered judges each hit, either
 * moving the number from goodNumbers to usedGoodNumbers or taking a life. When goodNumbers
 * empties, CircleTransform clears the round state and schedules DoStart again after one second,
 * and after ToAsk rounds the level completes.
 */
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CircleMainScript : MainGameScript
{
	public LifeHUD lifeHUD;
	public AudioClip goodFX, badFX;
	public AudioClip[] numbersSpeechFX;
	public AudioClip[] speechFX;
	public GameObject reListenBtn;
	public GameObject CircleNumber;
	public ObjectSequence Number;
	private Randomizer getConditionRandom;
	public GameObject goodEffect;
	public GameObject badEffect;
	public ObjectSequence[] circlesColorSequence;
	private Randomizer circlesRandomColor;
	private Randomizer getRandomNumberForFirstCondition;
	private Randomizer getRandomNumberForSecondCondition;
	private Randomizer indexRandom;
	private int ConditionIndex = 0;
	private int MaxIndex = 0;
	private int MinIndex = 0;
	public int ToAsk = 0;
	[ReadOnly]
	public int Asked = 0;
	/// <summary>
	/// Numbers still to be hit this round, MinIndex + 1 up to MaxIndex - 1; CircleTransform keeps
	/// sending the circle until this is empty.
	/// </summary>
	private List<int> goodNumbers = new List<int>();
	/// <summary>
	/// Numbers already hit this round; they are skipped when picking the next circle number and
	/// cleared when the round ends.
	/// </summary>
	private List<int> usedGoodNumbers = new List<int>();
	private Vector3 CircleNumberStartPosition, CircleNumberGoPosition;

	bool Started = true;
	/// <summary>
	/// -1 matches no color, so the first pick of a round is unrestricted.
	/// </summary>
	private int LastColorIndex = -1;
	private int numberSequenceIndex = 0;
	public DelfinJumpingScript dolfin;
	public float delay = 0;

	private SoundManager sManager;
	private SoundClip goodFXClip, badFXClip;
	private SoundClip[] speechFXClip, numbersSpeechFXClip;
	private AudibleSound reListenSound;
	bool isSpeechPlaying = false;
	Coroutine speechCoroutine = null;
	// Use this for initialization
	void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");

		speechFXClip = new SoundClip[speechFX.Length];
		for (int i = 0; i < speechFX.Length; i++)
		{
			speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
		}

		numbersSpeechFXClip = new SoundClip[numbersSpeechFX.Length];
		for (int i = 0; i < numbersSpeechFX.Length; i++)
		{
			numbersSpeechFXClip[i] = sManager.addSound(numbersSpeechFX[i], "VOICE");
		}

		reListenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

		getConditionRandom = new Randomizer(0, 1, true);

		circlesRandomColor = new Randomizer(0, 4, true);

		getRandomNumberForFirstCondition = new Randomizer(1, 6, true);

		getRandomNumberForSecondCondition = new Randomizer(4, 9, true);

		CircleNumberStartPosition = CircleNumber.transform.position;
		// The target is 24 units left at the same height; the two-argument Vector3 constructor
		// puts it at z = 0.
		CircleNumberGoPosition = new Vector3((CircleNumber.transform.position.x - 24), CircleNumber.transform.position.y);
		// Both handlers sit on CircleNumber, so eventTarget in DelfinEntered is the circle itself.
		CircleNumber.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += DelfinEntered;
		CircleNumber.GetOrAddComponent<MouseEventSystem>().MouseEvent += CircleNumberClicked;
		DoStart();
	}

	private void CircleNumberClicked(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.MOUSE_CLICKED && dolfin.canClick)
		{
			dolfin.JumpDolphin();
		}
	}

	private void RelistenButtonClicked(GameObject target, MouseEventType type)
	{
		// Ignoring clicks while speech plays keeps two SaySpeech sequences from overlapping.
		if (isSpeechPlaying)
			return;

		if(type == MouseEventType.MOUSE_CLICKED)
		{
			isSpeechPlaying = true;
			speechCoroutine = StartCoroutine(SaySpeech());
		}
	}

	private IEnumerator SaySpeech()
	{
		isSpeechPlaying = true;
		// Condition 0 speaks the lower bound first, the other condition speaks the upper bound
		// first.
		if (ConditionIndex == 0)
		{
			reListenSound = sManager.Play(speechFXClip[0]);
			yield return new WaitForSeconds(reListenSound.Length);
			// Number clips are indexed from 1, so number n plays element n - 1; for example
			// MinIndex 3 plays element 2.
			reListenSound = sManager.Play(numbersSpeechFXClip[MinIndex - 1]);
			yield return new WaitForSeconds(reListenSound.Length);
			reListenSound = sManager.Play(speechFXClip[1]);
			yield return new  WaitForSeconds(reListenSound.Length);
			reListenSound = sManager.Play(numbersSpeechFXClip[MaxIndex - 1]);
			yield return new WaitForSeconds(reListenSound.Length);
		}
		else
		{
			reListenSound = sManager.Play(speechFXClip[2]);
			yield return new WaitForSeconds(reListenSound.Length);
			reListenSound = sManager.Play(numbersSpeechFXClip[MaxIndex - 1]);
			yield return new WaitForSeconds(reListenSound.Length);
			reListenSound = sManager.Play(speechFXClip[3]);
			yield return new WaitForSeconds(reListenSound.Length);
			reListenSound = sManager.Play(numbersSpeechFXClip[MinIndex - 1]);
			yield return new WaitForSeconds(reListenSound.Length);
		}
		// Clearing these tells DoStart and the relisten button that nothing is playing.
		reListenSound = null;
		speechCoroutine = null;
		isSpeechPlaying = false;
	}

	//Wait for collision from delfin
	private void DelfinEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		if (other.name.Contains("Delfin"))
		{
			// The hit is good only when the shown number is still wanted this round.
			if (goodNumbers.Contains(numberSequenceIndex))
			{
				Debug.Log("GOOD!!!");
				sManager.Play(goodFXClip);
				Instantiate(goodEffect, CircleNumber.transform.position, Quaternion.identity);
				usedGoodNumbers.Add(numberSequenceIndex);
				goodNumbers.Remove(numberSequenceIndex);
				// Killing the tweens stops the 5-second crossing and its reset, so instead the
				// circle rises 6 units after 0.8 s and is put back at the start when that
				// finishes.
				eventTarget.gameObject.transform.DOKill();
                Vector3 target = new Vector3(eventTarget.gameObject.transform.position.x, eventTarget.gameObject.transform.position.y + 6f);
                eventTarget.gameObject.transform.DOMove(target, 1f).SetDelay(0.8f).SetEase(Ease.InOutBack).OnComplete(() =>
				{
					CircleNumber.transform.position = CircleNumberStartPosition;
				});
			}
			else
			{
				Debug.Log("BAD!!!");
				sManager.Play(badFXClip);
				Instantiate(badEffect, CircleNumber.transform.position, Quaternion.identity);
				if (lifeHUD.decreaseLifes() <= 0)
				{
					// CancelInvoke drops a pending DoStart and StopAllCoroutines ends the crossing
					// loop and any speech before the game ends.
					CancelInvoke();
					StopAllCoroutines();
					Debug.Log("END GAME BAD");
					die(DIE_FLAGS.END_GAME);
				}
                else
                {
					eventTarget.gameObject.transform.DOKill();
                    Vector3 target = new Vector3(eventTarget.gameObject.transform.position.x, eventTarget.gameObject.transform.position.y + 6f);
					eventTarget.gameObject.transform.DOMove(target, 1f).SetDelay(0.8f).SetEase(Ease.InOutBack).OnComplete(() =>
					{
						CircleNumber.transform.position = CircleNumberStartPosition;
					});
				}
			}

		}
	}

	private void DoStart()
	{
		// This check runs before the round setup and die(DIE_FLAGS.COMPLETE_LEVEL) does not return, so
		// Started = false is what stops a new round from being dealt.
		if (Asked >= ToAsk)
		{
			Started = false;
			dolfin.canClick = false;
			Debug.Log("END GAME GOOD");
			die(DIE_FLAGS.COMPLETE_LEVEL);
		}
		if (Started)
		{
			Debug.Log("Load random combination...");
			ConditionIndex = getConditionRandom.getRandom(false);
			if (ConditionIndex == 0)
			{
				MinIndex = getRandomNumberForFirstCondition.getRandom(false);
				// Integer Random.Range excludes its maximum, so MaxIndex is MinIndex + 2 to 9 and
				// at least one number lies between; for example MinIndex 3 and MaxIndex 6 give
				// goodNumbers 4 and 5.
				MaxIndex = Random.Range((MinIndex + 2), 10);
				// An instruction still running from the last round or the relisten button is
				// stopped with its sound so the new one does not overlap it.
				if(isSpeechPlaying && speechCoroutine != null)
				{
					StopCoroutine(speechCoroutine);
					if(reListenSound != null)
						reListenSound.Stop();
					isSpeechPlaying = false;
				}
				speechCoroutine = StartCoroutine(SaySpeech());
				Debug.Log("Numere mai mari decit: " + MinIndex + " si mai mici decit: " + MaxIndex);
				for (int i = MinIndex + 1; i < MaxIndex; i++)
				{
					goodNumbers.Add(i);
				}
				StartCoroutine(CircleTransform());
			}
			else
			{
				MaxIndex = getRandomNumberForSecondCondition.getRandom(false);
				// MinIndex is 1 to MaxIndex - 2, again leaving at least one number between; for
				// example MaxIndex 7 allows MinIndex 1 to 5.
				MinIndex = Random.Range(1, (MaxIndex - 1));
				if (isSpeechPlaying && speechCoroutine != null)
				{
					StopCoroutine(speechCoroutine);
					if (reListenSound != null)
						reListenSound.Stop();
					isSpeechPlaying = false;
				}
				speechCoroutine = StartCoroutine(SaySpeech());
				Debug.Log("Numere mai mici decit " + MaxIndex + " si mai mari decit " + MinIndex);
				for (int i = MinIndex + 1; i < MaxIndex; i++)
				{
					goodNumbers.Add(i);
				}
				StartCoroutine(CircleTransform());
			}
			// This is set after StartCoroutine but is still ready in time, because CircleTransform
			// first yields on its delay before picking a number.
			indexRandom = new Randomizer(MinIndex, MaxIndex, true);
			Asked += 1;
		}

	}

	private IEnumerator CircleTransform()
	{
		yield return new WaitForSeconds(delay);
		//Repeat the move
		while (goodNumbers.Count != 0)
		{
			do
			{
				// Numbers already hit this round are rerolled, so each good number is scored at
				// most once.
				numberSequenceIndex = indexRandom.getRandom(false);
			} while (usedGoodNumbers.Contains(numberSequenceIndex));
			
			// Number children are indexed from 1, as with the speech clips.
			Number.setCurrentChildIndex(numberSequenceIndex - 1);
			int CircleChangeIndex;
			do
			{
				// Rerolling until the color differs from the last pass makes consecutive circles
				// look different.
				CircleChangeIndex = circlesRandomColor.getRandom(false);
			}
			while (CircleChangeIndex == LastColorIndex);
			LastColorIndex = CircleChangeIndex;

			for (int i = 0; i < circlesColorSequence.Length; i++)
			{
				circlesColorSequence[i].setCurrentChildIndex(CircleChangeIndex);
			}
			// The crossing takes 5 s and the loop waits 6 s, so each pass ends with the circle
			// back at its start; a hit kills this tween and resets the circle itself.
			CircleNumber.transform.DOMove(CircleNumberGoPosition, 5f).SetEase(Ease.Linear).OnComplete(() =>
			{
				CircleNumber.transform.position = CircleNumberStartPosition;
			});
			// The dolphin may jump again on each new pass; DelfinJumpingScript clears this once
			// the circle passes x = -3.
			dolfin.canClick = true;
			yield return new WaitForSeconds(6f);
		}

		usedGoodNumbers.Clear();
		LastColorIndex = -1;
		goodNumbers.Clear();
		// After one second, DoStart deals the next round or, once Asked reaches ToAsk, completes
		// the level.
		Invoke("DoStart", 1);
	}
}
