/*
 * Slides the object left at speed units per second and destroys it once x reaches -20 or less.
 */
using UnityEngine;

public class MoveIceLeft : MonoBehaviour
{
    public float speed;

    private void Update()
    {
        transform.Translate(Vector3.left * speed * Time.deltaTime);

        if(transform.position.x <= -20f)
        {
            Destroy(gameObject);
        }
    }
}
