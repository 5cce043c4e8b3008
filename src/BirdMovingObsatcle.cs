/*
 * Moves the object back and forth in a straight line between where it starts and where its first
 * child starts. Each leg's time comes from tweenSpeed, and the horizontal scale flips as each leg
 * finishes.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public class BirdMovingObsatcle : MonoBehaviour
{
    public TimeCalculator tweenSpeed = new TimeCalculator(11, 5);
    private Vector3 startPosition;
    private Vector3 endPosition;
    void Start()
    {
        startPosition = transform.position;
        // The end point is read once here, so moving the child later does not change the route.
        endPosition = transform.GetChild(0).position;
        move(true);
    }

    void move(bool toEnd)
    {
        Vector3 target = toEnd ? endPosition : startPosition;
        float time = tweenSpeed.calcTime(transform.position, target);
        transform.DOMove(target, time).SetEase(Ease.Linear).OnComplete(()=> {
            move(!toEnd);
            Vector3 current = transform.localScale;
            current.x *= -1;
            transform.localScale = current;
        });
    }
}
