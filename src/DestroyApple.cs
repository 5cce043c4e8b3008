/*
 * Destroys its object once its world y drops to -7 or below.
 */
using UnityEngine;

public class DestroyApple : MonoBehaviour
{
    private void Update()
    {
        if (transform.position.y <= -7f)
        {
            Destroy(gameObject);
        }
    }
}
