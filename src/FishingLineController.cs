using System;
using UnityEngine;

/// <summary>
/// Swings the fishing line about z like a pendulum while canRotate is true; each swing starts
/// from straight down.
/// </summary>
public class FishingLineController : MonoBehaviour
{
    public bool canRotate;

    public float maxAngle = 30f;

    /// <summary>
    /// Seconds for one swing there and back.
    /// </summary>
    public float swingTime = 2f;

    private float swingClock;

    void Update()
    {
        if (!canRotate)
        {
            swingClock = 0;
            return;
        }
        swingClock += Time.deltaTime;
        transform.rotation = Quaternion.Euler(0, 0, maxAngle * MathF.Sin(swingClock * 2 * MathF.PI / swingTime));
    }
}
