/*
 * Runs a boat level in which each trigger the boat enters costs a life. Start looks up the tween
 * with id "main_mover", which must already exist because index 0 is read, and Update maps its
 * progress onto the progress bar. When the lives reach zero, that tween is killed and the level
 * ends with END_GAME. tweenDone locks steering and slides the boat to x = 0 over 1.5 seconds, then
 * completes the level.
 */
using DG.Tweening;
using EduUtils.Characters;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class SevenSeas : MainGameScript
{
	public LifeHUD lifeHUD;

	public AudioClip goodFX;

	public AudioClip badFX;

	public ScalingBar progressBar;

	public ArrowKeyMover boat;

	public ParticleSystemCleaner badEffectPrefab;

	private Tween mainTween;

	private SoundManager sManager;

	private SoundClip goodFXClip;

	private SoundClip badFXClip;

	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		mainTween = DOTween.TweensById("main_mover")[0];
		boat.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += BoatTriggerEntered;
	}

	private void BoatTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		Debug.Log(other.transform.parent.name);
		// The parent of the touched collider is destroyed, so the whole obstacle goes rather than
		// just its collider child.
		Destroy(other.transform.parent.gameObject);
		ParticleSystemCleaner badEffect = Instantiate(badEffectPrefab, boat.transform.position, Quaternion.identity);
		sManager.Play(badFXClip);
		if (lifeHUD.decreaseLifes() <= 0)
		{
			mainTween.Kill(false);
			Debug.Log("END GAME BAD");
			die(DIE_FLAGS.END_GAME);
		}
		else
		{
			// The effect is parented to the boat only while lives remain, so it follows the boat.
			badEffect.transform.parent = boat.transform;
		}
	}

	private void Update()
	{
		// Above 99.5 percent the bar snaps to 100 and stops reading the tween, so it shows full at
		// the end.
		if (!(progressBar.precentage > 99.5f))
		{
			progressBar.precentage = mainTween.ElapsedPercentage(true) * 100f;
		}
		else
		{
			progressBar.precentage = 100f;
		}
	}

	public void tweenDone()
	{
		boat.canMove = false;
		sManager.Play(goodFXClip);
		boat.transform.DOMoveX(0f, 1.5f).SetEase(Ease.Linear).OnComplete(EndGame);
	}

	private void EndGame()
	{
		Debug.Log("end game good!");
		die(DIE_FLAGS.COMPLETE_LEVEL);
	}
}
