/*
 * Advances arrowSequence's current child index by one on a repeating timer, wrapping back to the
 * first child after the last.
 */
using EduUtils.Visual;
using UnityEngine;

public class BlinkingArrow:MonoBehaviour
{
    public ObjectSequence arrowSequence;
    public float blinkInterval = 0.1f;
    public float waitBeforeStartBlinking;

    private void Start()
    {
        // The first step comes after waitBeforeStartBlinking seconds, then one step every
        // blinkInterval seconds.
        InvokeRepeating("BlinkArrow", waitBeforeStartBlinking, blinkInterval);
    }

    private void BlinkArrow()
    {
        int currentIndex = (int)arrowSequence.CurrentChildIndex;
        currentIndex++;

        // For example, with 4 children index 3 steps on to 0.
        if (currentIndex >= arrowSequence.children.Length)
        {
            currentIndex = 0;
        }

        arrowSequence.setCurrentChildIndex(currentIndex);
    }
}
