/*
 * Spins the object about its z axis at degeesPerSecond, scaled by frame time so the speed does not
 * depend on frame rate.
 */
using UnityEngine;

public class EnemyRotator : MonoBehaviour
{
    public float degeesPerSecond = 10f;
    private Transform thisTransform;

    private void Start()
    {
        thisTransform = transform;
    }

    private void Update()
    {
        thisTransform.Rotate(0,0, degeesPerSecond*Time.deltaTime);
    }
}
