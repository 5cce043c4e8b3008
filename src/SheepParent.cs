/*
 * Exposes arrow, aim target and string animator, read by WilliamSheep after spawning.
 */
using UnityEngine;

public class SheepParent : MonoBehaviour
{
    public Transform arrowTarget;
    public Rigidbody2D arrow;
    public Animator arrowString;
}
