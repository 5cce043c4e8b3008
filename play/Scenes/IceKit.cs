using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// What the ice and sea scenes (PinguControll, PinguinController, PinguFishing, SkiGame, FishMainScript) share:
/// bodies, drifting water and the tween that carries a level.
/// </summary>
public static class IceKit
{
    public static Rigidbody2D Body(GameObject go, RigidbodyType2D type)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        return body;
    }

    // A strip of water that drifts left at the given speed and goes away off screen.
    public static GameObject Wave(string name, float speed)
    {
        GameObject wave = SceneKit.Sprite(name);
        wave.AddComponent<MoveIceLeft>().speed = speed;
        return Host.Prefab(wave);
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
