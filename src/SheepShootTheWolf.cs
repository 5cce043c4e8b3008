/*
 * Runs a shooting level. Clicking a ShootingSheeps entry at index 0 or 1 selects it, and the
 * selected sheep turns toward the mouse and fires a vegetable at a clicked point. A shot needs the
 * matching barr entry to be at least 0.9 full; firing drains the bar over one second, then refills
 * it over 2.5 seconds after a 3-second delay, which acts as the reload. Clicking any other entry
 * deselects both sheep and swings UpHads to throw the pumpkin under gravity, with barr[2] as its
 * reload. The level is won once loadBarr, which scales up over timeToScaleBarr, reaches 0.99.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class SheepShootTheWolf : MainGameScript
{
	private bool firstSheepSelected;

	private bool secondSheepSelected;

	public bool c1;

	public bool c2;

	private bool hasPosition;

	public float speed;

	public float timeToScaleBarr;

	public AudioClip goodFX;

	public AudioClip badFX;

	public GameObject[] ShootingSheeps;

	public GameObject[] barr;

	public GameObject loadBarr;

	public GameObject UpHads;

	public GameObject[] vegetables;

	public Transform[] launchPoints;

	public Transform pumpkinColl;

	public WolfRunner wolf;

	public ParticleSystemCleaner pumpkinEffect;

	private GameObject pumpkin;

	[HideInInspector]
	public SoundManager sManager;

	[HideInInspector]
	public SoundClip goodFXClip;

	[HideInInspector]
	public SoundClip badFXClip;

	private bool shootPumpkin = true;

	private bool winPending = true;

	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		foreach (GameObject shootingSheep in ShootingSheeps)
		{
			// Every sheep gets the same handler; ShootWolf decides the role from the sheep's
			// position in the array.
			shootingSheep.GetOrAddComponent<MouseEventSystem>().MouseEvent += ShootWolf;
		}
		foreach (GameObject bar in barr)
		{
			// Each reload bar scales to full over 0.2 seconds.
			bar.transform.DOScaleX(1f, 0.2f).SetEase(Ease.Linear);
		}
		// The pumpkin is parented to UpHads so it turns with the arm until the throw releases it.
		pumpkin = Object.Instantiate(vegetables[2], launchPoints[2].position, Quaternion.identity);
		pumpkin.transform.parent = UpHads.transform;
		pumpkinColl.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += PumpkinIsEntered;
		loadBarr.transform.DOScaleX(1f, timeToScaleBarr).SetEase(Ease.Linear);
	}

	private void PumpkinIsEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		// A bullet2 entering the pumpkin collider spawns an effect at the bullet and is destroyed.
		if (other.name.Contains("bullet2"))
		{
			Object.Instantiate(pumpkinEffect, other.transform.position, transform.rotation);
			Object.Destroy(other.gameObject);
		}
	}

	private void ShootWolf(GameObject target, MouseEventType type)
	{
		if (type != MouseEventType.DOWN)
		{
			return;
		}
		// Only array entries are subscribed, so the fall-through below handles entries at index 2
		// or higher.
		int sheepIndex = System.Array.IndexOf(ShootingSheeps, target);
		if (sheepIndex == 0)
		{
			firstSheepSelected = true;
			c2 = false;
			secondSheepSelected = false;
			ShootingSheeps[1].transform.rotation = Quaternion.identity;
			return;
		}
		if (sheepIndex == 1)
		{
			secondSheepSelected = true;
			c1 = false;
			firstSheepSelected = false;
			ShootingSheeps[0].transform.rotation = Quaternion.identity;
			return;
		}
		secondSheepSelected = false;
		firstSheepSelected = false;
		c1 = false;
		c2 = false;
		ShootingSheeps[0].transform.rotation = Quaternion.identity;
		ShootingSheeps[1].transform.rotation = Quaternion.identity;
		// A throw needs barr[2] at least 0.9 full and no throw in progress; shootPumpkin stays
		// false until barr[2] has drained.
		if (barr[2].transform.localScale.x < 0.9f || !shootPumpkin)
		{
			return;
		}
		shootPumpkin = false;
		// The arm winds up to 25 degrees over 0.5 seconds. Then the pumpkin is unparented with
		// gravity on while the arm swings to -45 degrees.
		UpHads.transform.DORotate(new Vector3(0f, 0f, 25f), 0.5f).SetEase(Ease.Linear).OnComplete(delegate
		{
			Vector3 swingAngle = new Vector3(0f, 0f, -45f);
			pumpkin.transform.parent = null;
			pumpkin.GetComponent<Rigidbody2D>().gravityScale = 1f;
			UpHads.transform.DORotate(swingAngle, 1f).SetEase(Ease.Linear);
			barr[2].transform.DOScaleX(0f, 1.5f).SetEase(Ease.Linear).OnComplete(delegate
			{
				// The refill and the new pumpkin come after a 3-second delay, but shootPumpkin
				// turns true as soon as the drain ends, so the 0.9 bar check holds off the next
				// throw until the refill passes 0.9.
				barr[2].transform.DOScaleX(1f, 2.5f).SetEase(Ease.Linear).SetDelay(3f)
					.OnComplete(delegate
					{
						UpHads.transform.rotation = Quaternion.identity;
						pumpkin = Object.Instantiate(vegetables[2], launchPoints[2].position, Quaternion.identity);
						pumpkin.transform.parent = UpHads.transform;
					});
				shootPumpkin = true;
			});
		});
	}

	private void Update()
	{
		// winPending makes this win branch run once.
		if (loadBarr.transform.localScale.x >= 0.99f && winPending)
		{
			winPending = false;
			// Kills every tween, including the bar refills and the wolf's run, then hides the wolf
			// and clears canInvoke.
			DOTween.KillAll(false);
			Debug.Log("END GAME GOOD!!!");
			firstSheepSelected = false;
			secondSheepSelected = false;
			wolf.gameObject.SetActive(false);
			wolf.canInvoke = false;
			for (int i = 0; i < ShootingSheeps.Length; i++)
			{
				ShootingSheeps[i].transform.rotation = Quaternion.identity;
			}
			die(DIE_FLAGS.COMPLETE_LEVEL);
			return;
		}
		if (firstSheepSelected)
		{
			Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pointer.z = 0f;
			Vector3 lookRotaion2D = ShootingSheeps[0].transform.GetLookRotaion2D(pointer);
			// Angles above 180 are shifted down by 360 and the result is clamped to ±30 degrees;
			// for example, 350 becomes -10 and 300 becomes -60, which clamps to -30.
			lookRotaion2D.z = ((!(lookRotaion2D.z > 180f)) ? lookRotaion2D.z : (lookRotaion2D.z - 360f));
			lookRotaion2D.z = ((!(lookRotaion2D.z < -30f)) ? lookRotaion2D.z : (-30f));
			lookRotaion2D.z = ((!(lookRotaion2D.z > 30f)) ? lookRotaion2D.z : 30f);
			ShootingSheeps[0].transform.set2DRotation(lookRotaion2D.z);
			// The first sheep can fire only at points with y up to 1.5 and x from -4; the second
			// sheep allows y up to 3.
			if (pointer.y > 1.5f || pointer.x < -4f)
			{
				hasPosition = false;
			}
			else
			{
				hasPosition = true;
			}
			if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && hasPosition)
			{
				// c1 is true only while the bar is at least 0.9 full, so a draining or refilling bar
				// blocks the shot.
				if (barr[0].transform.localScale.x < 0.9f)
				{
					c1 = false;
				}
				else if (barr[0].transform.localScale.x >= 0.9f)
				{
					c1 = true;
				}
				if (c1)
				{
					barr[0].transform.DOScaleX(0f, 1f).SetEase(Ease.Linear).OnComplete(delegate
					{
						barr[0].transform.DOScaleX(1f, 2.5f).SetEase(Ease.Linear).SetDelay(3f);
					});
					GameObject shot = Object.Instantiate(vegetables[0], launchPoints[0].position, Quaternion.identity);
					Geom.launchObj(shot, launchPoints[0].position, pointer, speed);
				}
			}
		}
		// This branch repeats the first sheep's logic for the second sheep. ShootWolf keeps at
		// most one sheep selected, so at most one branch runs per frame, and they share
		// hasPosition.
		if (secondSheepSelected)
		{
			Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pointer.z = 0f;
			Vector3 lookRotaion2D = ShootingSheeps[1].transform.GetLookRotaion2D(pointer);
			lookRotaion2D.z = ((!(lookRotaion2D.z > 180f)) ? lookRotaion2D.z : (lookRotaion2D.z - 360f));
			lookRotaion2D.z = ((!(lookRotaion2D.z < -30f)) ? lookRotaion2D.z : (-30f));
			lookRotaion2D.z = ((!(lookRotaion2D.z > 30f)) ? lookRotaion2D.z : 30f);
			ShootingSheeps[1].transform.set2DRotation(lookRotaion2D.z);
			if (pointer.y > 3f || pointer.x < -4f)
			{
				hasPosition = false;
			}
			else
			{
				hasPosition = true;
			}
			if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && hasPosition)
			{
				if (barr[1].transform.localScale.x < 0.9f)
				{
					c2 = false;
				}
				else if (barr[1].transform.localScale.x >= 0.9f)
				{
					c2 = true;
				}
				if (c2)
				{
					barr[1].transform.DOScaleX(0f, 1f).SetEase(Ease.Linear).OnComplete(delegate
					{
						barr[1].transform.DOScaleX(1f, 2.5f).SetEase(Ease.Linear).SetDelay(3f);
					});
					GameObject shot = Object.Instantiate(vegetables[1], launchPoints[1].position, Quaternion.identity);
					Geom.launchObj(shot, launchPoints[1].position, pointer, speed);
				}
			}
		}
	}
}
