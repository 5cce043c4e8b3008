/*
 * Spawns a top water piece every 9.58 seconds and a bottom piece every 19.3 seconds at their
 * marker positions, counting each delay down by frame time.
 */
using UnityEngine;

public class ScrollingWater : MonoBehaviour
{
    public GameObject waterTop;

    public GameObject instancePosition;

    public GameObject bottomInstancePosition;

    public GameObject waterBottom;

    /// <summary>
    /// Starts from its inspector value, so 0 spawns on the first frame; after each spawn it
    /// restarts from the fixed interval.
    /// </summary>
    [ReadOnly]
    public float TopDelay;
    float TopDelayTimer;

    [ReadOnly]
    public float bottDelay;
    float BottDelayTimer;

    void Update()
    {
        TopDelay -= Time.deltaTime;
        if (TopDelay <= 0f)
        {
            TopDelayTimer = 9.58f;

            Instantiate(waterTop, instancePosition.transform.position, Quaternion.identity);

            TopDelay = TopDelayTimer;
        }

        bottDelay -= Time.deltaTime;
        if (bottDelay <= 0f)
        {
            BottDelayTimer = 19.3f;

            Instantiate(waterBottom, bottomInstancePosition.transform.position, Quaternion.identity);

            bottDelay = BottDelayTimer;
        }
    }
}
