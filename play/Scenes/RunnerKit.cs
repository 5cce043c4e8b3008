using UnityEngine;

/// <summary>
/// What the runner and platformer scenes share: tagged boxes of a given size.
/// </summary>
public static class RunnerKit
{
    // A visible box with a collider of the given size, tagged (solid unless made a trigger).
    public static GameObject Box(string name, string tag, float x, float y, float w, float h, Transform parent = null)
    {
        GameObject go = SceneKit.Box(name, parent, x, y, w, h);
        go.tag = tag;
        return go;
    }
}
