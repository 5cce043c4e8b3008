using System;
using EduUtils.Visual;

namespace EduUtils.Common
{
    /// <summary>
    /// A row of ObjectSequences (sprite sets); serializable so it can be filled in the inspector.
    /// </summary>
    [Serializable]
    public class MultiDimensionalSpriteArray : MultiDimensionalArray<ObjectSequence>
    {
        public MultiDimensionalSpriteArray(int size)
            : base(size)
        {
        }
    }
}
