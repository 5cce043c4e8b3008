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
            for (int i = a.Length - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = a[i];
                a[i] = a[j];
                a[j] = tmp;
            }
        }

        /// <summary>
        /// Shuffles the list in place.
        /// </summary>
        public static void randomizeList<T>(ref List<T> l)
        {
            for (int i = l.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = l[i];
                l[i] = l[j];
                l[j] = tmp;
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
