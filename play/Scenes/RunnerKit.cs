using UnityEngine;

/// <summary>
/// What the runner and platformer scenes share: tagged boxes of a given size and the main camera.
/// </summary>
public static class RunnerKit
{
    // A visible box with a collider of the given size, tagged (solid unless made a trigger).
    public static GameObject Box(string name, string tag, float x, float y, float w, float h, Transform parent = null)
    {
        GameObject go = SceneKit.Sprite(name, parent, x, y);
        go.tag = tag;
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return go;
    }

    public static Camera MainCamera(float x, float y)
    {
        GameObject go = SceneKit.Make("Main Camera", null, x, y);
        go.transform.position = new Vector3(x, y, -10);
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }
}
