/*
 * Steers the skier sideways with left/right or A/D at speed units per second, tilting it 35
 * degrees toward the move and clamping x to plus or minus xLimit; with no key held it stands
 * upright.
 */
using UnityEngine;

public class SkiMover : MonoBehaviour
{
    public float speed = 5.0f;

    public float xLimit = 8.11f;

    public bool canMove = true;

    void Update()
    {
        if (!canMove)
        {
            return;
        }

        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            moveLeft();
        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            moveRight();
        }
        else
        {
            transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
    }

    /// <summary>
    /// Checks canMove itself as well, so calls from outside Update respect it too.
    /// </summary>
    public void moveLeft()
    {
        if (!canMove)
        {
            return;
        }

        float move_speed = speed * Time.deltaTime;

        Vector3 translate = Vector3.zero;

        translate.x = -move_speed;

        // Rotation is zeroed before Translate, which moves in local space, so the step stays
        // purely horizontal; the tilt is applied afterwards for display.
        transform.eulerAngles = new Vector3(0f, 0f, 0f);
        transform.Translate(translate);
        transform.eulerAngles = new Vector3(0f, 0f, -35f);

        // At the edge, x is clamped and the tilt removed, so xLimit 8.11 stops the skier at -8.11.
        if (transform.position.x < (xLimit * (-1))) 
        {
            transform.position = new Vector3((xLimit * (-1)), transform.position.y, transform.position.z);

            transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
    }

    public void moveRight()
    {
        if (!canMove)
        {
            return;
        }

        float move_speed = speed * Time.deltaTime;

        Vector3 translate = Vector3.zero;

        translate.x = move_speed;

        transform.eulerAngles = new Vector3(0f, 0f, 0f);
        transform.Translate(translate);
        transform.eulerAngles = new Vector3(0f, 0f, 35f);

        if (transform.position.x > xLimit)
        {
            // Same clamp on the right side, at +xLimit.
            transform.position = new Vector3(xLimit, transform.position.y, transform.position.z);

            transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
    }
}
