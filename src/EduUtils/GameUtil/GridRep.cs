using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A grid of GameObjects placed in the scene.
    /// </summary>
    public class GridRep : GridRepGenereic<GameObject, MultiDimensionalGameObjectArray>
    {
    }
}
