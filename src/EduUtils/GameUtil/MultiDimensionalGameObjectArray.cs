using System;
using EduUtils.Common;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A row of GameObjects; serializable so it can be filled in the inspector.
    /// </summary>
    [Serializable]
    public class MultiDimensionalGameObjectArray : MultiDimensionalArray<GameObject>
    {
        public MultiDimensionalGameObjectArray(int size)
            : base(size)
        {
        }
    }
}
