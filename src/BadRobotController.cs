/*
 * Holds a life bar transform for a robot and defines no behaviour.
 */
using UnityEngine;
using DG.Tweening;

public class BadRobotController : MonoBehaviour
{

    public Transform lifeBar;


}
