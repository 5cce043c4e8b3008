using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// What the scene builders share: plain objects with blank sprites and placeholder clips, placed apart.
/// </summary>
public static class SceneKit
{
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // A visible object: a blank sprite named after it.
    public static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return go;
    }

    // A visible object the pointer can hit.
    public static GameObject Clickable(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = Sprite(name, parent, x, y);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    // The camera tagged "MainCamera", which Camera.main finds.
    public static Camera MainCamera(float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Make("Main Camera");
        go.transform.position = new Vector3(x, y, z);
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    // A visible object with a box collider of the given size.
    public static GameObject Box(string name, Transform parent, float x, float y, float width, float height, bool trigger = false)
    {
        GameObject go = Sprite(name, parent, x, y);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    // A bar at the top of the screen that grows with the level's progress.
    public static ScalingBar Bar()
    {
        return Sprite("ProgressBar", null, 0, 4.5f).AddComponent<ScalingBar>();
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    // A row of hearts, one per life.
    public static LifeHUD Lives(int count)
    {
        GameObject hud = Make("LifeHUD", null, -8, 4.5f);
        var hearts = new SpriteRenderer[count];
        for (int i = 0; i < count; i++)
            hearts[i] = Sprite("Heart" + i, hud.transform, -8 + i, 4.5f).GetComponent<SpriteRenderer>();
        LifeHUD lifeHUD = hud.AddComponent<LifeHUD>();
        lifeHUD.hearts = hearts;
        return lifeHUD;
    }

    // The prefab of a short particle effect that reports when it is over.
    public static ParticleSystemCleaner Effect(string name)
    {
        GameObject go = Make(name);
        ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
        main.duration = 0.3f;
        main.startLifetime = 0.2f;
        ParticleSystemCleaner cleaner = go.AddComponent<ParticleSystemCleaner>();
        Host.Prefab(go);
        return cleaner;
    }

    // An ObjectSequence whose frames are blank sprites with the given names.
    public static ObjectSequence Sequence(string name, Transform parent, float x, float y, params string[] frames)
    {
        GameObject go = Make(name, parent, x, y);
        foreach (string frame in frames)
            Sprite(frame, go.transform, x, y);
        return go.AddComponent<ObjectSequence>();
    }
}
