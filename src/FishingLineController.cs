using System;
using UnityEngine;

/// <summary>
/// While canRotate is true the fishing line turns about z, its pivot at the top, so that the hook at
/// length below the pivot goes under the pointer: the player aims the hook with the mouse. It turns
/// at most maxAngle from straight down, turnSpeed degrees a second.
/// </summary>
public class FishingLineController : MonoBehaviour
{
    public bool canRotate;

    public float maxAngle = 30f;

    /// <summary>
    /// Distance from the pivot to the hook.
    /// </summary>
    public float length = 10f;

    public float turnSpeed = 90f;

    private float angle;

    void Update()
    {
        if (!canRotate)
        {
            angle = 0;
            return;
        }
        float dx = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
        float target = Mathf.Clamp(MathF.Asin(Mathf.Clamp(dx / length, -1, 1)) * 180 / MathF.PI, -maxAngle, maxAngle);
        float step = turnSpeed * Time.deltaTime;
        angle += Mathf.Clamp(target - angle, -step, step);
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }
}
