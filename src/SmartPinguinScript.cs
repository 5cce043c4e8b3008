/*
 * Adds extra gravity for snappier jumps: a falling body gets fallMultiplier minus one more
 * gravity, and a rising one without a jump key held gets lowJumpMultiplier minus one more.
 */
using UnityEngine;

public class SmartPinguinScript : MonoBehaviour
{
    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;

    Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (rb.velocity.y < 0)
        {
            // If gravity y is -9.81 and the multiplier 2.5, a fall gains an extra -14.7 per second
            // squared.
            rb.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
        }
        else if (rb.velocity.y > 0 & (!Input.GetButton("Jump") && !Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.UpArrow)))
        {
            rb.velocity += Vector2.up * Physics2D.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
        }
    }
}
