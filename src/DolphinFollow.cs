/*
 * Each frame turns the object toward the cursor and moves it toward a stored destination, which
 * the assigned camera refreshes only while FollowMouse is set or the left button is held.
 */
using UnityEngine;

public class DolphinFollow : MonoBehaviour
{

	Vector3 _target;
	public float DolphinSpeed=2f;
	public Camera Camera;

	public bool FollowMouse;
	public bool DolphinpAccelerates;

	public float offset;

	public float Max_X;
	public float Min_X;
	public float Max_Y;
	public float Min_y;
	public bool Bounds;

    public void Update(){
		
		if(FollowMouse || Input.GetMouseButton(0)) {
			
			_target = Camera.ScreenToWorldPoint(Input.mousePosition);
			_target.z = 0;
		}


		Vector3 difference = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		difference.Normalize();

		float rotation_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(0f, 0f, rotation_z + offset);

		float moveSpeed = DolphinSpeed * Time.deltaTime;

		// With speed 2, a 0.02 s frame and 3 units to go, the step is 0.04 × 3 = 0.12, and it
		// shrinks as the object closes in.
		if (DolphinpAccelerates)
			moveSpeed *= Vector3.Distance(transform.position, _target);


		transform.position = Vector3.MoveTowards (transform.position, _target, moveSpeed);

		if(Bounds){
			transform.position = new Vector3( Mathf.Clamp(transform.position.x, Min_X, Max_X), 
				Mathf.Clamp(transform.position.y, Min_y, Max_Y));
		}
	}
}
