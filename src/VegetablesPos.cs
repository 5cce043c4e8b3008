/*
 * Destroys its game object as soon as its position leaves the rectangle given by MinX, MaxX, MinY
 * and MaxY.
 */
using UnityEngine;

public class VegetablesPos : MonoBehaviour
{
	public float MaxX;

	public float MaxY;

	public float MinX;

	public float MinY;

	private void Update()
	{
		if (transform.position.y > MaxY || transform.position.y < MinY || transform.position.x > MaxX || transform.position.x < MinX)
		{
			Object.Destroy(gameObject);
		}
	}
}
