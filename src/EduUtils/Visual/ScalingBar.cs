/*
 * Clamps the percentage and sets the local x scale to that share of the x scale read at the first
 * set.
 */
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// A progress bar: scales its x to precentage (0..100) of its first width.
    /// </summary>
    public class ScalingBar : MonoBehaviour
    {
        float percent;
        float initialScaleX;
        bool hasInitialScale;

        public float precentage
        {
            get { return percent; }
            set
            {
                // Read only once, so repeated sets don't compound: with x at 2, setting 50 gives
                // 1, then setting 100 gives 2 again.
                if (!hasInitialScale)
                {
                    initialScaleX = transform.localScale.x;
                    hasInitialScale = true;
                }
                percent = Mathf.Clamp(value, 0, 100);
                Vector3 scale = transform.localScale;
                scale.x = initialScaleX * percent / 100;
                transform.localScale = scale;
            }
        }
    }
}
