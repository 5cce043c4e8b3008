using UnityEngine;

public class VegetablesPos : MonoBehaviour
{
	public float MaxX;

	public float MaxY;

	public float MinX;

	public float MinY;

	/// <summary>
	/// Removes a projectile once it leaves the MinX..MaxX, MinY..MaxY box.
	/// </summary>
	private void Update()
	{
		if (base.transform.position.y > MaxY || base.transform.position.y < MinY || base.transform.position.x > MaxX || base.transform.position.x < MinX)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
