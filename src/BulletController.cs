/*
 * Stops a projectile at its first collider contact. Start hooks the collider event and schedules
 * removal after two seconds. The first hit freezes the body and schedules removal after 0.3
 * seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Events;


public class BulletController : MonoBehaviour
{
    public Rigidbody2D thisRigidBody2D;
    private ColliderEventSystem thisColliderEventSystem;
    // Start is called before the first frame update
    void Start()
    {
        thisColliderEventSystem = gameObject.GetOrAddComponent<ColliderEventSystem>();
        thisColliderEventSystem.ColliderEntered += BulletColliderEntered;
        Destroy(gameObject, 2f);
    }

    private void BulletColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Unsubscribing first means any later contacts during the 0.3 second wait are ignored.
        thisColliderEventSystem.ColliderEntered -= BulletColliderEntered;
        thisRigidBody2D.isKinematic = true;
        thisRigidBody2D.velocity = Vector2.zero;
        thisRigidBody2D.angularVelocity = 0;
        Destroy(gameObject, 0.3f);
    }
}
