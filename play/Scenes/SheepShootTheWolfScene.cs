using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// The wolf runs from the right (x 13) along y 0 towards the flock at the left (sheep0..2, x -9..-11)
/// and steals one sheep a run. Two shooting sheep (Shooter0 below, Shooter1 above, at x -6) fire
/// vegetables at the pointer; the sheep at the catapult drops the pumpkin. The load bar fills in 30 s.
/// </summary>
public static class SheepShootTheWolfScene
{
    public static MonoBehaviour Build()
    {
        SceneKit.MainCamera();
        SheepShootTheWolf game = SceneKit.Make("SheepShootTheWolf").AddComponent<SheepShootTheWolf>();
        game.speed = 20;
        game.timeToScaleBarr = 30;
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.pumpkinEffect = SceneKit.Effect("PumpkinEffect");
        game.ShootingSheeps = new[]
        {
            SceneKit.Clickable("Shooter0", null, -6, -3),
            SceneKit.Clickable("Shooter1", null, -6, 3),
            SceneKit.Clickable("CatapultSheep", null, -4, 5),
        };
        game.launchPoints = new[]
        {
            SceneKit.Make("LaunchPoint0", null, -5, -3).transform,
            SceneKit.Make("LaunchPoint1", null, -5, 3).transform,
            SceneKit.Make("LaunchPoint2", null, -2, 4.5f).transform,
        };
        game.barr = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game.barr[i] = SceneKit.Sprite("ReloadBar" + i, null, game.ShootingSheeps[i].transform.position.x, game.ShootingSheeps[i].transform.position.y - 0.8f);
            game.barr[i].transform.localScale = new Vector3(0, 0.2f, 1);
        }
        game.loadBarr = SceneKit.Sprite("LoadBar", null, 0, 4.5f);
        game.loadBarr.transform.localScale = new Vector3(0, 0.3f, 1);
        game.UpHads = SceneKit.Sprite("CatapultArm", null, -2, 4);
        GameObject ground = SceneKit.Make("PumpkinGround", null, -2, -1.5f);
        BoxCollider2D groundBox = ground.AddComponent<BoxCollider2D>();
        groundBox.size = new Vector2(3, 1);
        groundBox.isTrigger = true;
        game.pumpkinColl = ground.transform;
        game.vegetables = new[] { Shot("carrot_bullet0", false), Shot("tomato_bullet1", false), Shot("pumpkin_bullet2", true) };

        GameObject flock = SceneKit.Make("Flock", null, -10, 0);
        for (int i = 0; i < 3; i++)
            SceneKit.Clickable("sheep" + i, flock.transform, -9 - i, 0);

        GameObject wolfObject = SceneKit.Sprite("Wolf", null, 13, 0);
        wolfObject.AddComponent<BoxCollider2D>().isTrigger = true;
        wolfObject.AddComponent<Rigidbody2D>().isKinematic = true;
        WolfRunner wolf = wolfObject.AddComponent<WolfRunner>();
        wolf.mainScript = game;
        wolf.sheeps = flock;
        wolf.wolfEffect = SceneKit.Effect("WolfHitEffect");
        wolf.WolfEnterEffect = SceneKit.Effect("WolfStealEffect");
        wolf.pumpkinEffect = game.pumpkinEffect;
        wolf.RunDuration = 8;
        wolf.Delay = 1;
        game.wolf = wolf;
        return game;
    }

    // A vegetable prefab: the shots fly straight, are tagged "ac" (a hit) and freeze on a solid
    // contact; the pumpkin waits on the catapult arm until its gravity is turned on.
    private static GameObject Shot(string name, bool pumpkin)
    {
        GameObject go = SceneKit.Sprite(name);
        go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        go.AddComponent<BoxCollider2D>().isTrigger = pumpkin;
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        if (!pumpkin)
        {
            go.tag = "ac";
            go.AddComponent<BulletController>().thisRigidBody2D = body;
        }
        VegetablesPos bounds = go.AddComponent<VegetablesPos>();
        bounds.MinX = -15;
        bounds.MaxX = 15;
        bounds.MinY = -8;
        bounds.MaxY = 8;
        Host.Prefab(go);
        return go;
    }
}
