/*
 * Moves the wolf 24 units left over RunDuration, puts it back at the start, and runs again after
 * Delay seconds while canInvoke holds. Each restart is counted in Asked. A sheep touched during a
 * run is destroyed once per run, and if the sheeps group has one child or fewer left, the level is
 * lost through mainScript. A trigger tagged "ac" stops the run, fades the wolf out, moves it back,
 * fades it in and restarts it after Delay. A bullet2 only plays the good sound and an effect.
 */
using System.Collections;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;
using UnityEngine;

public class WolfRunner : MonoBehaviour
{
	private Vector3 WolfGoPosition;

	private Vector3 WolfInitialPosition;

	public SheepShootTheWolf wolf;

	public SheepShootTheWolf mainScript;

	public GameObject sheeps;

	public ParticleSystemCleaner wolfEffect;

	public ParticleSystemCleaner WolfEnterEffect;

	public ParticleSystemCleaner pumpkinEffect;

	public float RunDuration;

	public float Delay;

	[ReadOnly]
	public int Asked;

	public bool canInvoke = true;

	public int ToAsk = 6;

	private bool canSteal = true;

	private void Start()
	{
		// The two-argument Vector3 keeps y and sets z to 0.
		WolfGoPosition = new Vector3(transform.position.x - 24f, transform.position.y);
		WolfInitialPosition = transform.position;
		gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += WolfStoleSheep;
		Run();
	}

	private void WolfStoleSheep(ColliderEventSystem eventTarget, Collider2D other)
	{
		// canSteal limits a run to one stolen sheep; it is set again when the wolf resets.
		if (other.name.Contains("sheep") && canSteal)
		{
			canSteal = false;
			Object.Instantiate(WolfEnterEffect, other.transform.position, transform.rotation);
			mainScript.sManager.Play(mainScript.badFXClip);
			Object.Destroy(other.gameObject);
			// Destroy takes effect only at the end of the frame, so the sheep just destroyed is
			// still counted; a count of 1 means it was the last.
			if (sheeps.transform.childCount <= 1)
			{
				Debug.Log("END GAME BAD!!!");
				canInvoke = false;
				mainScript.die(DIE_FLAGS.END_GAME);
				return;
			}
		}
		if (other.tag == "ac")
		{
			canSteal = false;
			Object.Destroy(other.gameObject);
			// Killing the move tween without completing it skips Run's OnComplete, so that path
			// does not also restart the wolf.
			transform.DOKill(false);
			Object.Instantiate(wolfEffect, transform.position, transform.rotation);
			mainScript.sManager.Play(mainScript.goodFXClip);
			// A hit during the fade-out drops the earlier fade, so only one restart follows.
			transform.gameObject.GetComponent<SpriteRenderer>().DOKill(false);
			transform.gameObject.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).SetEase(Ease.Linear)
				.OnComplete(delegate
				{
					transform.position = WolfInitialPosition;
					transform.gameObject.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear);
					canSteal = true;
					StartCoroutine(WolfNewInstance(Delay));
				});
		}
		if (other.name.Contains("bullet2"))
		{
			mainScript.sManager.Play(mainScript.goodFXClip);
			Object.Instantiate(pumpkinEffect, transform.position, transform.rotation);
		}
	}

	public void Run()
	{
		transform.DOMove(WolfGoPosition, RunDuration).SetEase(Ease.Linear).OnComplete(delegate
		{
			transform.position = WolfInitialPosition;
			if (canInvoke)
			{
				StartCoroutine(WolfNewInstance(Delay));
			}
			canSteal = true;
		});
	}

	private IEnumerator WolfNewInstance(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Asked grows by one for every run started after the first.
		Asked++;
		Run();
	}
}
