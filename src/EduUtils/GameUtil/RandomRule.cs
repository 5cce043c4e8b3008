using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A shuffle bag over a range. The values are picked with the engine's Random at each draw,
    /// never at construction (which may run in a field initialiser).
    /// </summary>
    public class RandomRule
    {
        int min;
        int max;
        readonly List<int> left = new List<int>();

        internal void setRange(int min, int max)
        {
            this.min = min;
            this.max = max;
            Reset();
        }

        public bool hasNumbersLeft()
        {
            return left.Count > 0;
        }

        public void Reset()
        {
            left.Clear();
            for (int i = min; i <= max; i++)
            {
                left.Add(i);
            }
        }

        internal int draw()
        {
            if (left.Count == 0)
            {
                Reset();
            }
            int k = UnityEngine.Random.Range(0, left.Count);
            int value = left[k];
            left.RemoveAt(k);
            return value;
        }
    }
}
