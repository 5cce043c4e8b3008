using UnityEngine;

/// <summary>
/// Penguin on the floes: nine floes drift left under the penguin at x -4. Fish lie on four of them,
/// a walrus walks to and fro on three, and the last one is the finish floe.
/// </summary>
public static class PinguControllScene
{
    public static MonoBehaviour Build()
    {
        GameObject pingu = SceneKit.Box("Pingu", null, -4, -1.45f, 1, 1);
        pingu.GetComponent<SpriteRenderer>().enabled = false;
        IceKit.Body(pingu, RigidbodyType2D.Dynamic);
        pingu.AddComponent<PinguJump>();
        PinguControll game = pingu.AddComponent<PinguControll>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.MoveSpeed = 4;
        game.RangeVelocity = 10;
        game.fishEffect = SceneKit.Effect("FishEffect");
        game.pinguDeathEffect = SceneKit.Effect("PinguDeathEffect").gameObject;
        game.progressBar = SceneKit.Sprite("FishBar", null, 8, 0);
        game.progressBar.transform.localScale = new Vector3(1, 0, 1);
        // Poses: 0 jumping and 4 standing swap; 1 (arm) and 2 (leg) animate the walk; 2 and 3 tilt in a jump.
        game.pinguBody = new GameObject[5];
        string[] parts = { "JumpPose", "Arm", "Leg", "Wing", "StandPose" };
        for (int i = 0; i < parts.Length; i++)
            game.pinguBody[i] = SceneKit.Sprite(parts[i], pingu.transform, -4, -1.45f);
        game.pinguBody[0].SetActive(false);
        game.pinguBody[1].AddComponent<Animator>();
        game.pinguBody[2].AddComponent<Animator>();
        game.fishes = new GameObject[4];
        for (int i = 0; i < 9; i++)
        {
            float x = -4 + 6.2f * i;
            GameObject floe = SceneKit.Box(i == 8 ? "finishIce" : "ice" + i, null, x, -2.5f, 6, 1);
            floe.AddComponent<MoveIceLeft>().speed = 3;
            if (i % 2 == 1)
                game.fishes[i / 2] = SceneKit.Box("pesti" + i / 2, floe.transform, x + 1, -1.6f, 0.8f, 0.8f);
            else if (i > 0 && i < 8)
                Walrus("morsa" + (i / 2 - 1), floe.transform, x);
        }
        ScrollingWater water = SceneKit.Make("Water").AddComponent<ScrollingWater>();
        water.waterTop = IceKit.Wave("WaterTop", 1);
        water.waterBottom = IceKit.Wave("WaterBottom", 1);
        water.instancePosition = SceneKit.Make("WaterTopStart", null, 20, -3.2f);
        water.bottomInstancePosition = SceneKit.Make("WaterBottomStart", null, 20, -4.5f);
        return game;
    }

    // A walrus walking between two turning points on its floe.
    private static void Walrus(string name, Transform floe, float x)
    {
        GameObject walrus = SceneKit.Box(name, floe, x, -1.5f, 1.5f, 1);
        IceKit.Body(walrus, RigidbodyType2D.Kinematic);
        MorsaMovement movement = walrus.AddComponent<MorsaMovement>();
        movement.speed = 0.5f;
        movement.points = new[] { SceneKit.Box("pointA", floe, x - 2.5f, -1.5f, 0.2f, 1, true), SceneKit.Box("pointB", floe, x + 2.5f, -1.5f, 0.2f, 1, true) };
    }
}
