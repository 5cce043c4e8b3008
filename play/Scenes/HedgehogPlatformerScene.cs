using UnityEngine;
using UnityStandardAssets._2D;

/// <summary>
/// Platformer: three platforms with gaps between them, a spike on the first and the last, a bird
/// patrolling over the second platform (a jump under it hits it), the checkpoint posts Checkpoint1 and Checkpoint_last.
/// </summary>
public static class HedgehogPlatformerScene
{
    public static MonoBehaviour Build()
    {
        HedgehogPlatformer game = SceneKit.Make("HedgehogPlatformer").AddComponent<HedgehogPlatformer>();
        game.lifeHUD = SceneKit.Lives(3);
        game.badFX = SceneKit.Clip("badFX");
        game.goodEffectPrefab = SceneKit.Effect("GoodEffect");
        game.angelHedgehogFlySpeed = 1.5f;

        // Ground tops are at y = -2; the posts and spikes stand on them.
        RunnerKit.Box("Platform1", "ground", -6, -2.5f, 16, 1);
        RunnerKit.Box("Platform2", "ground", 13.5f, -2.5f, 17, 1);
        RunnerKit.Box("Platform3", "ground", 32.5f, -2.5f, 15, 1);
        RunnerKit.Box("Spike1", "spini", -6, -1.75f, 1, 0.5f);
        RunnerKit.Box("Spike2", "spini", 31, -1.75f, 1, 0.5f);
        game.checkpoints = new[]
        {
            SceneKit.Make("Start", null, -12, -1.5f).transform,
            RunnerKit.Box("Checkpoint1", "checkpoint", 20, -1.5f, 1, 1).transform,
            RunnerKit.Box("Checkpoint_last", "checkpoint", 38, -1.5f, 1, 1).transform,
        };

        // The bird flies between its start and its child's place, over the hedgehog's head.
        GameObject bird = RunnerKit.Box("Bird", "spini", 10, -0.3f, 1, 1);
        SceneKit.Make("BirdEnd", bird.transform, 17, -0.3f);
        bird.AddComponent<BirdMovingObsatcle>();

        GameObject hedgehog = SceneKit.Clickable("Hedgehog", null, -12, -1.5f);
        hedgehog.AddComponent<Rigidbody2D>().gravityScale = 3;
        PlatformerCharacter2D character = hedgehog.AddComponent<PlatformerCharacter2D>();
        character.mainScript = game;
        character.goodEffectPrefab = SceneKit.Effect("CheckpointEffect");
        hedgehog.AddComponent<Platformer2DUserControl>().mainScript = game;
        game.hedgehog = hedgehog;
        game.angelHedgehog = SceneKit.Sprite("Angel");
        game.angelHedgehog.SetActive(false);

        CameraFollow follow = SceneKit.MainCamera(-8, 0, -10).gameObject.AddComponent<CameraFollow>();
        follow.cam = follow.GetComponent<Camera>();
        follow.player = hedgehog;
        follow.smoothTimeX = follow.smoothTimeY = 0.2f;
        follow.bounds = true;
        follow.minCameraPos = new Vector3(-8, 0, -10);
        follow.maxCameraPos = new Vector3(34, 0, -10);
        return game;
    }
}
