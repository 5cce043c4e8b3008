/*
 * Spawns a waterTop copy at instancePosition every 19 s and a waterBottom copy at
 * bottomInstancePosition every 7.665 s; both counters start at 0, so the first pair appears on the
 * first frame.
 */
using UnityEngine;

public class WaterMoveScript : MonoBehaviour {

	public GameObject[] StartWaterObjects;
	public GameObject waterTop, instancePosition, bottomInstancePosition, waterBottom;
	[ReadOnly]
	public float TopDelay = 0;
	private float TopDelayTimer = 0;
	[ReadOnly]
	public float bottDelay = 0;
	private float BottDelayTimer = 0;

	// Update is called once per frame
	void Update() {

		TopDelay -= Time.deltaTime;
		if (TopDelay <= 0)
		{
			TopDelayTimer = 19;
			Instantiate(waterTop, instancePosition.transform.position, Quaternion.identity);
			TopDelay = TopDelayTimer;
		}
		bottDelay -= Time.deltaTime;
		if (bottDelay <= 0)
		{
			BottDelayTimer = 7.665f;
			Instantiate(waterBottom, bottomInstancePosition.transform.position, Quaternion.identity);
			bottDelay = BottDelayTimer;
		}
		
	}
}
