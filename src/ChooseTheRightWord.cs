/*
 * Runs a round-based quiz that matches a spoken word to a food for a randomly chosen animal.
 * AnimalSequence picks an animal not used before, places the right food index in one word slot and
 * distinct wrong indices in the others, then plays the matching voice clip. ClickedWord judges
 * each click. A right answer chains tweens and coroutines that feed the animal and then start the
 * next round until Asked reaches ToAsk. A wrong answer costs a life and disables that word. The
 * shared canClick flag blocks input while animations run, and Start must run first because it
 * registers the clips, randomizers and start positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class ChooseTheRightWord : MainGameScript
{
	public LifeHUD lifeHUD;
	public AudioClip goodFX;
	public AudioClip badFX;
	/// <summary>
	/// Outer index is the animal index and inner index is goodChildIndex, so each voice clip lines
	/// up with one entry of that animal's DishFood array.
	/// </summary>
	public MultiDimensionalAudioArray[] speechFX;
	private Randomizer goodRandomWord;
	private Randomizer goodRandomChildSequenceWord;
	private Randomizer badRandomChildSequenceWord;
	
	public ParticleSystemCleaner goodEffect;
	public ParticleSystemCleaner badEffect;
	public GameObject relistenBtn;
	public GameObject arm;
	public ObjectSequence[] words;
	public GameObject plate;
	public ObjectSequence animals;
	public GameObject sheepHead;
	public DishFood dFood;
	/// <summary>
	/// Position in words of the slot that holds the right answer this round.
	/// </summary>
	private int goodWordIndex;
	/// <summary>
	/// Position within the current animal's DishFood array, not a child index; the child index is
	/// that array's value at this position.
	/// </summary>
	private int goodChildIndex;
	private int badChildIndex;
	/// <summary>
	/// Chooses both the DishFood array and the speechFX row for the round.
	/// </summary>
	private int animalIndex;
	private Randomizer AnimalRandom;
	private Vector3 armInitialPosition;
	private Vector3 animalInitialPosition;
	private Vector3 plateInitPosition;
	public Transform food;

	[ReadOnly]
	public int Asked;
	
	public int ToAsk;
	
	/// <summary>
	/// Child indices already given to wrong slots; cleared after each right answer, so wrong words
	/// can repeat across rounds but not within one.
	/// </summary>
	private List<int> usedWords = new List<int>();
	/// <summary>
	/// Never cleared here, so each animal index is chosen at most once per game.
	/// </summary>
	private List<int> usedAnimals = new List<int>();
	public bool canClick = true;
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip[][] speechFXClip;
	/// <summary>
	/// Last voice clip played, kept so the relisten button can replay it instead of starting a
	/// second copy.
	/// </summary>
	private AudibleSound reListenSound;
	

	// Start is called before the first frame update
	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");

		// Builds a jagged array shaped like speechFX, registering every clip on the VOICE channel.
		speechFXClip = new SoundClip[speechFX.Length][];
		for (int i = 0; i < speechFX.Length; i++)
		{
			speechFXClip[i] = new SoundClip[speechFX[i].elements.Length];

			for (int j = 0; j < speechFXClip[i].Length; j++)
			{
				speechFXClip[i][j] = sManager.addSound(speechFX[i][j], "VOICE");
			}
		}
		goodRandomWord = new Randomizer(0, 3, true);
		goodRandomChildSequenceWord = new Randomizer(0, 9, true);
		badRandomChildSequenceWord = new Randomizer(0, 9, true);
		// Start positions are stored so later tweens can send the arm, animal and plate back after
		// each round.
		armInitialPosition = arm.transform.position;
		animalInitialPosition = animals.transform.position;
		plateInitPosition = plate.transform.position;
		// Upper bound is childCount - 1, so every child of animals can be chosen.
		AnimalRandom = new Randomizer(0, animals.transform.childCount - 1, true);
		foreach (ObjectSequence word in words)
		{
			word.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += ClickedWord;
		}
		relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += ListenAgain;
		AnimalSequence();
	}

	/// <summary>
	/// Replays the current clip only if it is not already playing; a new sound is created only when
	/// none has been played yet.
	/// </summary>
	private void ListenAgain(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && canClick)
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
				reListenSound = sManager.Play(speechFXClip[animalIndex][goodChildIndex]);
			}
		}
	}

	private void ClickedWord(ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && canClick == true)
		{
			// The clicked sequence's position decides right or wrong by comparing it with
			// goodWordIndex.
			int index = Array.IndexOf(words, target);
			if (index == goodWordIndex)
			{
				// Input stays locked until the next AnimalSequence call unlocks it.
				canClick = false;
				Debug.Log("Good Click");
				sManager.Play(goodFXClip);
				Instantiate(goodEffect, words[index].transform.position, Quaternion.identity);
				Asked++;
				sheepHead.transform.GetChild(1).gameObject.SetActive(true);
				StartCoroutine(GoodHead());
				StartCoroutine(HideBadScheme(index));
                // Arm slides to x = -7, tilts its first child's children 1 and 2 to +10 and -10
                // degrees, drops the food, then returns while the animal steps to local x = -13.5.
                arm.transform.DOMoveX(-7f, 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
	                for (int i = 1; i <= 2; i++)
	                {
		                if (i == 1)
		                {
			                Transform t = arm.transform.GetChild(0).transform.GetChild(i);
			                Vector3 rotate = new Vector3(0f,0f,10f);
			                t.transform.DORotate(rotate, 0.5f).SetEase(Ease.Linear);
		                }
		                else
		                {
			                Transform t = arm.transform.GetChild(0).transform.GetChild(i);
			                Vector3 rotate = new Vector3(0f,0f,-10f);
			                t.transform.DORotate(rotate, 0.5f).SetEase(Ease.Linear);
		                }
	                }
	                
	                // Detaching keeps the food in place while the arm goes back without it.
	                food.transform.parent = null;
	                arm.transform.DOMove(armInitialPosition, 1f).SetEase(Ease.Linear).SetDelay(1f);
	                animals.CurrentChild.transform.DOLocalMoveX(-13.5f, 1f).SetDelay(1f).SetEase(Ease.Linear).OnComplete(() =>
	                {
		                animals.GetComponent<Animator>().enabled = false;
		                animals.CurrentChild.transform.GetChild(0).gameObject.SetActive(true);

		                for (int i = 0; i < animals.CurrentChild.transform.childCount; i++)
		                {
			                if (i != 0)
			                {
				                animals.CurrentChild.transform.GetChild(i).gameObject.SetActive(false);
			                }
		                }

		                food.transform.GetChild(0).gameObject.SetActive(false);
		                StartCoroutine(End());
		                StartCoroutine(HideScheme());
		                // After a 3 s delay the animal walks on to local x = -24 over 2 s, which
		                // gives End time to bring the food back.
		                animals.CurrentChild.transform.DOLocalMoveX(-24f, 2f).SetDelay(3f).SetEase(Ease.Linear)
			                .OnComplete(() =>
			                {
				                
				                usedWords.Clear();
				                animals.CurrentChild.transform.position = animalInitialPosition;
				                // With ToAsk = 5, the fifth right answer ends the level and no new
				                // round is scheduled.
				                if (Asked >= ToAsk)
				                {
					                Debug.Log("END GAME GOOD!!!");
					                die(DIE_FLAGS.COMPLETE_LEVEL);
					                canClick = false;
				                }
				                else
				                {
					                // Invoke by name with a 1 s pause; CancelInvoke on the losing
					                // path cancels it.
					                Invoke("AnimalSequence", 1f);
				                }
			                });
	                });
                });
			}
			else
			{
				Debug.Log("Bad Click");
				sManager.Play(badFXClip);
				// decreaseLifes returns the lives left, so zero or less ends the game.
				int lifes = lifeHUD.decreaseLifes();
				if (lifes <= 0)
				{
					canClick = false;
					// Stops pending rounds and animations so nothing restarts play after the game
					// has ended.
					CancelInvoke();
					StopAllCoroutines();
					Debug.Log("END GAME BAD");
					die(DIE_FLAGS.END_GAME);
				}
				else
				{
					plate.transform.DOJump(sheepHead.transform.GetChild(2).transform.position, 2f, 0, 1f).SetEase(Ease.Linear).OnComplete(() =>
					{
						sheepHead.transform.GetChild(2).gameObject.SetActive(true);
						sheepHead.transform.GetChild(0).gameObject.SetActive(false);
						StartCoroutine(BadHead());
						Instantiate(badEffect, sheepHead.transform.GetChild(2).transform.position, Quaternion.identity);
						plate.transform.position = plateInitPosition;
					});
					// Locked right away; BadHead unlocks input once its 2 s shake is over.
					canClick = false;
					
					// Stops the same wrong word from being clicked again this round;
					// AnimalSequence turns every collider back on.
					words[index].GetComponent<BoxCollider2D>().enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Second arm trip: after 2 s it picks the food up again, resets the tilt to 0 and returns,
	/// showing the food once back. Meanwhile the animal's children are swapped and its Animator is
	/// turned on again.
	/// </summary>
	IEnumerator End()
	{
		arm.transform.DOMoveX(-7f, 1f).SetEase(Ease.Linear).SetDelay(2f).OnComplete(() =>
		{
			food.transform.parent = arm.transform;
			
			for (int i = 1; i <= 2; i++)
			{
				Transform t = arm.transform.GetChild(0).transform.GetChild(i);
				Vector3 rotate = new Vector3(0f,0f,0f);
				t.transform.DORotate(rotate, 0.5f).SetEase(Ease.Linear);
			}
			arm.transform.DOMove(armInitialPosition, 1f).SetEase(Ease.Linear).SetDelay(1f).OnComplete(() =>
			{
				food.transform.GetChild(0).gameObject.SetActive(true);
			});
		});
		yield return new WaitForSeconds(2f);
		animals.CurrentChild.transform.GetChild(0).gameObject.SetActive(false);
		animals.CurrentChild.transform.GetChild(2).gameObject.SetActive(false);
		animals.CurrentChild.transform.GetChild(3).gameObject.SetActive(true);
		animals.CurrentChild.transform.GetChild(1).gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		animals.GetComponent<Animator>().enabled = true;
	}

	/// <summary>
	/// Shows the head's child 1, set active on the right click, for 1 s, then turns the animal
	/// Animator back on a second later.
	/// </summary>
	IEnumerator GoodHead()
	{
		yield return new WaitForSeconds(1f);
		sheepHead.transform.GetChild(1).gameObject.SetActive(false);
		yield return new WaitForSeconds(1f);
		animals.GetComponent<Animator>().enabled = true;

	}

	/// <summary>
	/// Shakes head child 2 with a punch rotation of -12 degrees on z for 2 s, then restores the
	/// normal head and animal children and unlocks input.
	/// </summary>
	IEnumerator BadHead()
	{
		animals.CurrentChild.transform.GetChild(2).gameObject.SetActive(true);
		Vector3 rotate = new Vector3(0f, 0f, -12f);
		sheepHead.transform.GetChild(2).transform.DOPunchRotation(rotate, 2f, 5, 3f).SetEase(Ease.Linear);
		yield return new WaitForSeconds(2f);
		sheepHead.transform.GetChild(2).gameObject.SetActive(false);
		sheepHead.transform.GetChild(0).gameObject.SetActive(true);
		animals.CurrentChild.transform.GetChild(2).gameObject.SetActive(false);
		animals.CurrentChild.transform.GetChild(1).gameObject.SetActive(true);
		canClick = true;

	}

	public void AnimalSequence()
	{
		canClick = true;
		// Rerolls until an animal not yet used this game comes up.
		do
		{
			animalIndex = AnimalRandom.getRandom();
		} while (usedAnimals.Contains(animalIndex));
		usedAnimals.Add(animalIndex);
		animals.setCurrentChildIndex(animalIndex);
		goodWordIndex = goodRandomWord.getRandom();
		animals.CurrentChild.transform.DOLocalMoveX(-10f, 2f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(() =>
        {
	        animals.GetComponent<Animator>().enabled = false;
        });
        
		// Each branch builds a randomizer over that animal's DishFood array and gives the food and
		// the right word the same child index. For example, animalIndex 2 with goodChildIndex 1
		// sets both to child 8 and later plays speechFX[2][1].
		if (animalIndex == 0)
		{
            goodRandomChildSequenceWord = new Randomizer(0, dFood.pisica.Length - 1, true);
			goodChildIndex = goodRandomChildSequenceWord.getRandom();
			dFood.food.setCurrentChildIndex(dFood.pisica[goodChildIndex]);
			words[goodWordIndex].setCurrentChildIndex(dFood.pisica[goodChildIndex]);
		}
		else if (animalIndex == 1)
		{
            goodRandomChildSequenceWord = new Randomizer(0, dFood.Porc.Length - 1, true);
			goodChildIndex = goodRandomChildSequenceWord.getRandom();
			dFood.food.setCurrentChildIndex(dFood.Porc[goodChildIndex]);
			words[goodWordIndex].setCurrentChildIndex(dFood.Porc[goodChildIndex]);
		}
		else if (animalIndex == 2)
		{
            goodRandomChildSequenceWord = new Randomizer(0, dFood.Vaca.Length - 1, true);
			goodChildIndex = goodRandomChildSequenceWord.getRandom();
			dFood.food.setCurrentChildIndex(dFood.Vaca[goodChildIndex]);
			words[goodWordIndex].setCurrentChildIndex(dFood.Vaca[goodChildIndex]);
		}
		else if (animalIndex == 3)
		{
            goodRandomChildSequenceWord = new Randomizer(0, dFood.Caine.Length - 1, true);
			goodChildIndex = goodRandomChildSequenceWord.getRandom();
			dFood.food.setCurrentChildIndex(dFood.Caine[goodChildIndex]);
			words[goodWordIndex].setCurrentChildIndex(dFood.Caine[goodChildIndex]);
		}
		else if (animalIndex == 4)
		{
            goodRandomChildSequenceWord = new Randomizer(0, dFood.Cal.Length - 1, true);
			goodChildIndex = goodRandomChildSequenceWord.getRandom();
			dFood.food.setCurrentChildIndex(dFood.Cal[goodChildIndex]);
			words[goodWordIndex].setCurrentChildIndex(dFood.Cal[goodChildIndex]);
		}
		else if (animalIndex == 5)
		{
            goodRandomChildSequenceWord = new Randomizer(0, dFood.Iepure.Length - 1, true);
			goodChildIndex = goodRandomChildSequenceWord.getRandom();
			dFood.food.setCurrentChildIndex(dFood.Iepure[goodChildIndex]);
			words[goodWordIndex].setCurrentChildIndex(dFood.Iepure[goodChildIndex]);

		}
		else if (animalIndex == 6)
		{
            goodRandomChildSequenceWord = new Randomizer(0, dFood.Ied.Length - 1, true);
			goodChildIndex = goodRandomChildSequenceWord.getRandom();
			dFood.food.setCurrentChildIndex(dFood.Ied[goodChildIndex]);
			words[goodWordIndex].setCurrentChildIndex(dFood.Ied[goodChildIndex]);
		}
		else if (animalIndex == 7)
		{
			goodRandomChildSequenceWord = new Randomizer(0, dFood.Oaie.Length - 1, true);
			goodChildIndex = goodRandomChildSequenceWord.getRandom();
			dFood.food.setCurrentChildIndex(dFood.Oaie[goodChildIndex]);
			words[goodWordIndex].setCurrentChildIndex(dFood.Oaie[goodChildIndex]);
		}
        
		// Wrong words must differ from this name length, so length alone never tells them apart.
		int goodWordLength = words[goodWordIndex].CurrentChild.name.Length;

		for (int i = 0; i < words.Length; i++)
		{
			// Re-enables colliders turned off by wrong clicks in the previous round.
			words[i].GetComponent<BoxCollider2D>().enabled = true;
			if (i != goodWordIndex)
			{
				
				// Rerolls a wrong word until its index is unused this round, differs from the
				// right word's child index, and its name length differs from goodWordLength.
				do
				{
					badChildIndex = badRandomChildSequenceWord.getRandom();
					words[i].setCurrentChildIndex(badChildIndex);
				} while (usedWords.Contains(badChildIndex) || badChildIndex == words[goodWordIndex].CurrentChildIndex ||
				         words[i].CurrentChild.name.Length == goodWordLength);

				usedWords.Add(badChildIndex);
			}
		}
		StartCoroutine(ShowScheme());
		Debug.Log(words[goodWordIndex].CurrentChild.name);
	}

	/// <summary>
	/// Waits 2 s, stops any clip still playing, plays the new one and keeps it in reListenSound,
	/// then slides each word to local x = 0 with 0.2 s between them.
	/// </summary>
	IEnumerator ShowScheme()
	{
		yield return new WaitForSeconds(2f);
		if (reListenSound != null && reListenSound.isPlaying)
		{
			reListenSound.Stop();
		}
		reListenSound = sManager.Play(speechFXClip[animalIndex][goodChildIndex]);
		for (int i = 0; i < words.Length; i++)
		{
			words[i].transform.DOLocalMoveX(0, 1f).SetEase(Ease.InBack);
			yield return new WaitForSeconds(.2f);
		}
	}

	/// <summary>
	/// Slides every word out to local x = 4 after 1 s, with 0.2 s between them.
	/// </summary>
	IEnumerator HideScheme()
	{
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < words.Length; i++)
		{
			words[i].transform.DOLocalMoveX(4, 1f).SetEase(Ease.InBack);
			yield return new WaitForSeconds(.2f);
		}
	}
	
	/// <summary>
	/// Hides only the wrong words, so the right one stays on screen until HideScheme moves it.
	/// </summary>
	IEnumerator HideBadScheme(int index)
	{
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < words.Length; i++)
		{
			if (i != index)
			{
				words[i].transform.DOLocalMoveX(4, 1f).SetEase(Ease.InBack);
				yield return new WaitForSeconds(.2f);
			}
		}
	}
}
