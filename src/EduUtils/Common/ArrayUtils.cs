using System.Collections.Generic;

namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        /// <summary>
        /// Shuffles the array in place (Fisher-Yates with the engine's Random).
        /// </summary>
        public static void randomize<T>(ref T[] a)
        {
            shuffle(a);
        }

        /// <summary>
        /// Shuffles the list in place.
        /// </summary>
        public static void randomizeList<T>(ref List<T> l)
        {
            shuffle(l);
        }

        static void shuffle<T>(IList<T> items)
        {
            for (int i = items.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = items[i];
                items[i] = items[j];
                items[j] = tmp;
            }
        }

        /// <summary>
        /// The elements as "[a, b, c]", for logging.
        /// </summary>
        public static string ArrayToString<T>(T[] a)
        {
            return "[" + string.Join(", ", a) + "]";
        }
    }
}
