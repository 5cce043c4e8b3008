using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Turns a distance into a duration at constant speed: unitTime per unitDistance.
    /// </summary>
    public class TimeCalculator
    {
        float unitDistance;
        float unitTime;

        public TimeCalculator(float unitDistance, float unitTime)
        {
            this.unitDistance = unitDistance;
            this.unitTime = unitTime;
        }

        public float calcTime(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to) / unitDistance * unitTime;
        }
    }
}
