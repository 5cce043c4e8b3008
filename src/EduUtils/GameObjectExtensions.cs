using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// The component of type T on the object, added first if there is none. Never null.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
