using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// What the ice and sea scenes (PinguControll, PinguinController, PinguFishing, SkiGame, FishMainScript) share:
/// sized colliders, bodies, a progress bar and the tween that carries a level.
/// </summary>
public static class IceKit
{
    // A visible object with a box collider of the given size.
    public static GameObject Box(string name, Transform parent, float x, float y, float width, float height, bool trigger = false)
    {
        GameObject go = SceneKit.Sprite(name, parent, x, y);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    public static Rigidbody2D Body(GameObject go, RigidbodyType2D type)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        return body;
    }

    // A bar at the top of the screen that grows with the level's progress.
    public static ScalingBar Bar()
    {
        return SceneKit.Sprite("ProgressBar", null, 0, 4.5f).AddComponent<ScalingBar>();
    }

    // The scene's DOTweenAnimation that carries the level by `by` in `duration` seconds and then calls done.
    public static GameObject Mover(string name, string id, Vector3 by, float duration, UnityAction done)
    {
        GameObject go = SceneKit.Make(name);
        DOTweenAnimation animation = go.AddComponent<DOTweenAnimation>();
        animation.id = id;
        animation.endValueV3 = by;
        animation.duration = duration;
        animation.easeType = Ease.Linear;
        animation.onComplete.AddListener(done);
        return go;
    }
}
