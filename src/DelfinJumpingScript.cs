/*
 * Moves the dolphin through its jump. JumpDolphin, called from the Jump button or a click on the
 * circle, jumps toward JumpPosition while the circle is within reach, and touching the circle
 * turns the dolphin nose-down. After landing it reappears 6 units left of its start and swims
 * back, and canClick, which CircleMainScript also sets, gates every jump.
 */
using EduUtils.Events;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DelfinJumpingScript : MonoBehaviour {
	public Transform JumpPosition;
	public float JumpPower;
	public GameObject circle;
	public float Duration = 0;
	public bool canClick;
	Vector3 DelfinInstancePosition;
	Vector3 DelfinStartPosition;
	// Use this for initialization
	void Start () {
		DelfinInstancePosition = new Vector3((transform.position.x - 6), transform.position.y, transform.position.z);
		DelfinStartPosition = transform.position;
		gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += CircleDelfinEntered;
	}

	private void CircleDelfinEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		if (other.name.Contains("Circle"))
		{
			transform.DORotate(new Vector3(0, 0, -90), 1f).SetEase(Ease.Linear);
			StartCoroutine(DoDelfinAnimation());
		}
	}

	private IEnumerator DoDelfinAnimation()
	{
		yield return new WaitForSeconds(.6f);
		transform.GetChild(0).gameObject.SetActive(true);
		transform.GetChild(1).gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		// Past x = -3 the circle is out of reach, so jumping stays off until the next pass.
		if (circle.transform.position.x <= -3)
		{
			canClick = false;
		}
		if (Input.GetButtonDown("Jump"))
		{
			JumpDolphin();
		}
	}

	public void JumpDolphin()
	{
		if (!canClick)
			return;
		// Jumps start only once the circle is within x = 4, so together with Update the window
		// runs from 4 down to just above -3.
		if (circle.transform.position.x <= 4)
		{
			canClick = false;
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(true);
			transform.DOJump(JumpPosition.position, JumpPower, 0, Duration).SetEase(Ease.Linear).OnComplete(() =>
			{
				// The nose-down turn started in the circle may still be running; it is stopped so the
				// dolphin swims back upright.
				transform.DOKill();
				transform.rotation = Quaternion.identity;
				transform.position = DelfinInstancePosition;
				transform.GetChild(0).gameObject.SetActive(true);
				transform.GetChild(1).gameObject.SetActive(false);
				transform.DOMove(DelfinStartPosition, 1.0f).SetDelay(0.5f).SetEase(Ease.Linear).OnComplete(()=> 
				{
					canClick = true;
				});
			});
		}

		
	}
}
