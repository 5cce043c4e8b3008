/*
 * Walks the object along its local left at speed while dirRight is true. It turns around when its
 * trigger touches an object named pointA or pointB.
 */
using UnityEngine;
using System;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class MorsaMovement : MonoBehaviour
{
    public bool dirRight = true;
    public float speed = 2f;

    public GameObject[] points;

    void Start()
    {
        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ReturnMorse;
    }

    void ReturnMorse(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("pointA"))
        {
            // The 180° turn about y points local left the other way. points[0]'s collider is
            // switched off and points[1]'s on, and a pointB hit reverses both.
            transform.Rotate(0, 180, 0);
            points[0].GetComponent<BoxCollider2D>().enabled = false;
            points[1].GetComponent<BoxCollider2D>().enabled = true;
        }
        else if(other.name.Contains("pointB"))
        {
            transform.rotation = Quaternion.identity;
            points[0].GetComponent<BoxCollider2D>().enabled = true;
            points[1].GetComponent<BoxCollider2D>().enabled = false;
        }

    }

    void Update()
    {
        if (dirRight)
        {
            // Translate works in local space by default, which is why the rotation reverses the
            // walk.
            transform.Translate((Vector2.left) * speed * Time.deltaTime);
        }
    }
}
