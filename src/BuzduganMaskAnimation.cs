/*
 * Runs an endless lower-and-raise cycle on the buzdugane objects using DOTween. Start records
 * where each object begins. ShowBuzdugane then lowers the objects one by one by 2 units, and
 * HideBuzdugane returns them in reverse order and restarts the cycle. The gaps between moves
 * shrink by 0.1 second per object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BuzduganMaskAnimation : MonoBehaviour
{
    public GameObject[] buzdugane;
    Vector3[] buzduganeInitialPosition;
    float speed = 2;
    float OutSpeed = 0.7f;
    float initialSpeed;
    float initialOutSpeed;

    // Start is called before the first frame update
    void Start()
    {
        initialSpeed = speed;
        initialOutSpeed = OutSpeed;
        buzduganeInitialPosition = new Vector3[buzdugane.Length];
        for (int i = 0; i < buzdugane.Length; i++)
        {
            buzduganeInitialPosition[i] = buzdugane[i].transform.position;
        }
        DoStart();
    }
    void DoStart()
    {
        StartCoroutine(ShowBuzdugane());
    }

    IEnumerator ShowBuzdugane()
    {
        yield return new WaitForSeconds(3);
        for (int i = 0; i < buzdugane.Length; i++)
        {
            Vector3 loweredPosition = new Vector3(buzdugane[i].transform.position.x, buzdugane[i].transform.position.y - 2);
            buzdugane[i].transform.DOMove(loweredPosition, 1).SetEase(Ease.Linear);
            // With the default 2, three objects start dropping 2, 1.9 and 1.8 seconds apart.
            yield return new WaitForSeconds(speed);
            speed = speed - 0.1f;    
        }

        StartCoroutine(HideBuzdugane());
    }

    IEnumerator HideBuzdugane()
    {
        yield return new WaitForSeconds(3);
        for (int i = buzdugane.Length - 1; i >= 0; i--)
        {
            buzdugane[i].transform.DOMove(buzduganeInitialPosition[i], 0.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(OutSpeed);
            OutSpeed = OutSpeed - 0.1f;
        }
        // The new coroutine pauses at its first 3 second wait, so both resets below happen before
        // speed is read again.
        DoStart();
        OutSpeed = initialOutSpeed;
        speed = initialSpeed;

    }
}
