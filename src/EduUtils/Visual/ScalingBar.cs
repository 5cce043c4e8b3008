using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// A progress bar: scales its x to precentage (0..100) of its first width.
    /// </summary>
    public class ScalingBar : MonoBehaviour
    {
        float value;
        float initialScaleX;
        bool hasInitialScale;

        public float precentage
        {
            get { return value; }
            set
            {
                if (!hasInitialScale)
                {
                    initialScaleX = transform.localScale.x;
                    hasInitialScale = true;
                }
                this.value = Mathf.Clamp(value, 0, 100);
                Vector3 scale = transform.localScale;
                scale.x = initialScaleX * this.value / 100;
                transform.localScale = scale;
            }
        }
    }
}
