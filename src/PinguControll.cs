/*
 * Update reads the Jump button and the A/D or arrow keys to hop and walk the penguin, while
 * collisions reported through ColliderEventSystem land it on floes, collect fish, end the level or
 * take lives. A jump switches the body sprites, freezes the limb animators and turns the box
 * collider off for one second through TurnOnCollider. Touching an "ice" object afterwards makes
 * jumping possible again. canClick is the gate shared between the jump input and these collision
 * handlers.
 */
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using System.Collections;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// Penguin player: jumps between ice floes, fills the progress bar by collecting fish and loses a
/// life on walrus hits; the game ends through die(DIE_FLAGS.COMPLETE_LEVEL) or
/// die(DIE_FLAGS.END_GAME).
/// </summary>
public class PinguControll : MainGameScript
{
	public LifeHUD lifeHUD;
	public AudioClip goodFX;
	public AudioClip badFX;
	public float thrust;
	public float MoveSpeed;
	public ParticleSystemCleaner fishEffect;
	public GameObject pinguDeathEffect;
	public GameObject progressBar;
	public GameObject[] fishes;
	public GameObject[] pinguBody;
	private Animator getPiciorAnim, getArmAnim;
	[Range(1f, 30f)]
	public float RangeVelocity;
	private float barScale;
	private float scalePerFish;
    private bool canClick = true;
	private bool leftClick = true;
	private bool rightClick = true;
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		// Each fish fills an equal share of the bar; with 4 fishes each adds 0.25 and the fourth
		// reaches 1.
		scalePerFish = 1f / fishes.Length;
		getArmAnim = pinguBody[1].GetComponent<Animator>();
		getPiciorAnim = pinguBody[2].GetComponent<Animator>();
		gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += OnIceCollision;
	}

	private void OnIceCollision(ColliderEventSystem eventTarget, Collider2D other)
	{
		if (other.name.Contains("ice"))
		{
			// Landing restores the standing sprite and straightens the parts that the jump tilted.
			canClick = true;
			pinguBody[0].SetActive(false);
			pinguBody[4].SetActive(true);
			rightClick = true;
			leftClick = true;
			pinguBody[3].transform.DORotate(Vector3.zero, 0f).SetEase(Ease.Linear);
			pinguBody[2].transform.DORotate(Vector3.zero, 0f).SetEase(Ease.Linear);
		}
		if (other.name.Contains("finishIce"))
		{
			Debug.Log("END GAME GOOD");
			canClick = false;
			transform.gameObject.SetActive(false);
			die(DIE_FLAGS.COMPLETE_LEVEL);
			return;
		}

		else if(other.name.Contains("pesti"))
		{ 
			barScale += scalePerFish;
			float barTarget = barScale;
			progressBar.transform.DOScaleY(barScale, .5f).SetEase(Ease.Linear).OnComplete(() => 
			{
				// This is checked only when the tween completes, against this fish's own target, so
				// the game ends half a second after the last fish.
				if(barTarget >= 1)
				{
					Debug.Log("END GAME GOOD");
					canClick = false;
					transform.gameObject.SetActive(false);
					die(DIE_FLAGS.COMPLETE_LEVEL);
				}
			});
			Destroy(other.gameObject);
			sManager.Play(goodFXClip);
			Instantiate(fishEffect, other.gameObject.transform.position, Quaternion.identity);
		}
		if(other.name.Contains("morsa"))
		{
			
			Debug.Log("Bad");
			sManager.Play(badFXClip);
			// On the last life the walrus is left in place and die(DIE_FLAGS.END_GAME) ends the game.
			if (lifeHUD.decreaseLifes() <= 0)
			{
				canClick = false;
				StopAllCoroutines();
				Debug.Log("END GAME BAD");
				die(DIE_FLAGS.END_GAME);
			}
            else
            {
                Destroy(other.gameObject);
                Instantiate(pinguDeathEffect, transform.position, Quaternion.identity);
            }
		}
	}

	void Update()
	{

		if (Input.GetButtonDown("Jump") && canClick)
		{
			pinguBody[0].SetActive(true);
			pinguBody[4].SetActive(false);
			// Jumping stays off until the penguin lands on ice again.
			canClick = false;
			getArmAnim.enabled = false;
			getPiciorAnim.enabled = false;
			// With the collider off for one second, no collisions are reported during that time.
			GetComponent<BoxCollider2D>().enabled = false;
			StartCoroutine(TurnOnCollider());
			// The limb tilt mirrors with facing: flipX is set true by walking right and false by
			// walking left.
			if (pinguBody[3].GetComponent<SpriteRenderer>().flipX)
			{
				Vector3 target1 = new Vector3(0f, 0f, 50f);
				Vector3 target2 = new Vector3(0f, 0f, -30f);
				pinguBody[2].transform.DORotate(target2, 0f).SetEase(Ease.Linear);
				pinguBody[3].transform.DORotate(target1, 0f).SetEase(Ease.Linear);
				// Setting velocity replaces any current motion with a straight upward speed of
				// RangeVelocity.
				GetComponent<Rigidbody2D>().velocity = Vector2.up * RangeVelocity;
			}
			else
			{
				Vector3 target1 = new Vector3(0f, 0f, -50f);
				Vector3 target2 = new Vector3(0f, 0f, 30f);
				pinguBody[2].transform.DORotate(target2, 0f).SetEase(Ease.Linear);
				pinguBody[3].transform.DORotate(target1, 0f).SetEase(Ease.Linear);
				GetComponent<Rigidbody2D>().velocity = Vector2.up * RangeVelocity;
			}


		}
		if ((Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) && leftClick)
		{
			getArmAnim.enabled = true;
			getPiciorAnim.enabled = true;
			transform.Translate(new Vector3(-MoveSpeed * Time.deltaTime, 0, 0));
			// Every body part is flipped so the whole sprite faces the walking direction.
			for (int i = 0; i < pinguBody.Length; i++)
			{
				pinguBody[i].GetComponent<SpriteRenderer>().flipX = false;
			}
		}
		else if ((Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) && rightClick)
		{
			getArmAnim.enabled = true;
			getPiciorAnim.enabled = true;
			transform.Translate(new Vector3(MoveSpeed * Time.deltaTime, 0, 0));
			for (int i = 0; i < pinguBody.Length; i++)
			{
				pinguBody[i].GetComponent<SpriteRenderer>().flipX = true;
			}
		}
		else
		{
			getArmAnim.enabled = false;
			getPiciorAnim.enabled = false;
		}
		// Beyond x = ±9, an impulse each frame pushes the penguin back toward the middle.
		if (transform.position.x <= -9)
		{
			transform.GetComponent<Rigidbody2D>().AddForce(Vector2.right, ForceMode2D.Impulse);
		}
		if(transform.position.x >=9)
		{
			transform.GetComponent<Rigidbody2D>().AddForce(Vector2.left, ForceMode2D.Impulse);
		}
	}
	IEnumerator TurnOnCollider()
	{
		yield return new WaitForSeconds(1f);
		GetComponent<BoxCollider2D>().enabled = true;
	}
}
