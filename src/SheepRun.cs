/*
 * Runs a level in which the sheep jumps or slides past objects while a wolf advances behind it. Up
 * or W plays the jump and S or Down plays the slide, and each move disables one collider and locks
 * input. When the sheep's ArbitraryEvent raises Done, both colliders and input come back. Coins
 * move the wolf back by 0.4 steps and anything else moves it forward by one. calcWolf clamps that
 * value to 0..7, places the wolf on screen and loses the level at 7. The bar follows the tween
 * with id MAIN_MOVE, and doneRun stops everything and completes the level.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class SheepRun : MainGameScript
{
	/// <summary>
	/// The number of forward steps that catch the sheep; calcWolf divides the wolf's screen span
	/// into this many steps.
	/// </summary>
	private float maxWolfPosition = 7f;

	private bool canPress = true;

	public AudioClip goodFX;

	public AudioClip badFX;

	public Animator sheep;

	public ParticleSystemEvent goodEffectPrefab;

	public ParticleSystemEvent badEffectPrefab;

	public Transform wolf;

	public ScalingBar bar;

	private BoxCollider2D upperCollider;

	private BoxCollider2D lowerCollider;

	private KeyboardEventSystem kBoard;

	private ArbitraryEvent sheepEvent;

	private float wolfPosition;

	private SoundManager sManager;

	private SoundClip goodFXClip;

	private SoundClip badFXClip;

	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		kBoard = KeyboardEventSystem.getInstance();
		kBoard.addKey(new KeyCode[] { KeyCode.UpArrow, KeyCode.DownArrow });
		kBoard.addMap(KeyCode.W, KeyCode.UpArrow);
		kBoard.addMap(KeyCode.S, KeyCode.DownArrow);
		kBoard.KeyBoardEvent += KBoard_KeyBoardEvent;
		// Relies on component order: the first BoxCollider2D is the one the slide disables and the
		// second is the one the jump disables.
		upperCollider = sheep.gameObject.GetComponents<BoxCollider2D>()[0];
		lowerCollider = sheep.gameObject.GetComponents<BoxCollider2D>()[1];
		sheepEvent = sheep.gameObject.GetComponent<ArbitraryEvent>();
		sheepEvent.Done += SheepEvent_Done;
		sheep.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += SheepRun_TriggerEntered;
	}

	public void doneRun()
	{
		stopGame();
		Debug.Log("end game good!");
		die(DIE_FLAGS.COMPLETE_LEVEL);
	}

	private void calcWolf()
	{
		// These two lines clamp wolfPosition to 0..7, so repeated coins cannot push it below 0 and
		// overshoots land exactly on 7.
		wolfPosition = ((!(wolfPosition > maxWolfPosition)) ? wolfPosition : maxWolfPosition);
		wolfPosition = ((!(wolfPosition < 0f)) ? wolfPosition : 0f);
		float startX = -11.36f;
		float endX = -7.95f;
		// The span is 3.41 units, so each step is about 0.487; at wolfPosition 2 the wolf stands
		// near x = -10.39.
		float stepWidth = Mathf.Abs(startX - endX) / maxWolfPosition;
		wolf.transform.position = new Vector3(startX + stepWidth * wolfPosition, wolf.transform.position.y, 0f);
		if (wolfPosition >= maxWolfPosition)
		{
			stopGame();
			Debug.Log("end game bad!");
			die(DIE_FLAGS.END_GAME);
		}
	}

	private void stopGame()
	{
		// Kills every running tween, MAIN_MOVE included, and disables both animators so the sheep
		// and the wolf freeze where they are.
		DOTween.KillAll(false);
		canPress = false;
		sheep.enabled = false;
		wolf.gameObject.GetComponent<Animator>().enabled = false;
	}

	private void SheepRun_TriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		// Any trigger whose name does not start with "coin" counts as a hit. In both cases the
		// touched object is deactivated rather than destroyed.
		if (other.name.StartsWith("coin"))
		{
			sManager.Play(goodFXClip);
			Object.Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity);
			other.gameObject.SetActive(false);
			wolfPosition -= 0.4f;
			calcWolf();
		}
		else
		{
			wolfPosition += 1f;
			sManager.Play(badFXClip);
			Object.Instantiate(badEffectPrefab, other.transform.position, Quaternion.identity);
			other.gameObject.SetActive(false);
			calcWolf();
		}
	}

	private void SheepEvent_Done(GameObject arg0)
	{
		// After the game is dead, the input lock set by stopGame stays, so a late Done event
		// cannot re-enable the controls.
		if (!gameIsDead)
		{
			canPress = true;
			upperCollider.enabled = true;
			lowerCollider.enabled = true;
		}
	}

	private void KBoard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode)
	{
		// canPress allows one move at a time; it is cleared by each move and set again only by
		// SheepEvent_Done.
		if (keyboardEventType == KeyboardEventType.DOWN && canPress && keyCode == KeyCode.DownArrow)
		{
			DownClick();
		}
		if (keyboardEventType == KeyboardEventType.DOWN && canPress && keyCode == KeyCode.UpArrow)
		{
			UpClick();
		}
	}

	private void DownClick()
	{
		upperCollider.enabled = false;
		canPress = false;
		sheep.Play("aluneca_sheep", 0);
	}

	/// <summary>
	/// Jumping disables the lower collider; as with the slide, input stays locked until the move ends.
	/// </summary>
	private void UpClick()
	{
		lowerCollider.enabled = false;
		canPress = false;
		sheep.Play("jumping_sheep", 0);
	}

	private void Update()
	{
		if (!gameIsDead)
		{
			// Reads the tween by id every frame, so a tween with id MAIN_MOVE must be alive while
			// the game runs.
			bar.precentage = DOTween.TweensById("MAIN_MOVE")[0].ElapsedPercentage(true) * 100f;
		}
	}
}
