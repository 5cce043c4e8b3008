using System;

namespace EduUtils.Common
{
    /// <summary>
    /// One row of a serialized two-level array (Unity does not serialize T[][]).
    /// </summary>
    [Serializable]
    public class MultiDimensionalArray<T>
    {
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public T this[int i]
        {
            get { return elements[i]; }
        }
    }
}
