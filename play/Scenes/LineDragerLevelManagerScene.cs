/*
 * Builds the path-drawing scene: the camera, a LineDragerLevelManager with its start, pause and
 * restart buttons, and two level roots turned into prefabs by Host.Prefab. Each root is a
 * LineDragger with its own character, coins, rocks and PathCreator. The good and bad effects are
 * made once and shared by both levels. Build returns the manager.
 */
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Path drawing: the path runs from PathStart through the handles Handle0 and Handle1 to PathEnd;
/// the character follows it from StartButton on, picking up the coins (Coin0, Coin1) and hitting
/// any Rock. PauseButton pauses, RestartButton rebuilds the level.
/// </summary>
public static class LineDragerLevelManagerScene
{
    public static MonoBehaviour Build()
    {
        SceneKit.MainCamera();
        LineDragerLevelManager game = SceneKit.Make("LineDrager").AddComponent<LineDragerLevelManager>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.start = SceneKit.Clickable("StartButton", null, -2, -4);
        game.pause = SceneKit.Clickable("PauseButton", null, 0, -4);
        game.restart = SceneKit.Clickable("RestartButton", null, 2, -4);
        // Both levels receive these same two effect objects.
        ParticleSystemCleaner good = SceneKit.Effect("GoodEffect"), bad = SceneKit.Effect("BadEffect");
        // Coins off the straight line, the rocks on it or beside the coins.
        game.levels = new[]
        {
            Level("Level0", game, good, bad, new[] { -3f, 2.5f, 3, 2.5f }, new[] { 0f, 0 }),
            Level("Level1", game, good, bad, new[] { -3f, -2.5f, 3, -2.5f }, new[] { 0f, 0, 0, 2.5f }),
        };
        return game;
    }

    private static LineDragger Level(string name, LineDragerLevelManager game, ParticleSystemCleaner good, ParticleSystemCleaner bad, float[] coins, float[] rocks)
    {
        // The root is made a prefab first, and everything after this is added to the returned
        // object.
        GameObject root = Host.Prefab(SceneKit.Make(name));
        LineDragger level = root.AddComponent<LineDragger>();
        level.mainScript = game;
        level.goodEffectprefab = good;
        level.badEffectprefab = bad;
        level.character = SceneKit.Sprite("Character", root.transform, -7, 0);
        level.character.AddComponent<CircleCollider2D>();
        level.character.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        // The count is length / 2 with integer division, so a trailing unpaired value is dropped:
        // 5 values give 2 coins.
        level.coins = new GameObject[coins.Length / 2];
        for (int i = 0; i < level.coins.Length; i++)
            level.coins[i] = SceneKit.Box("Coin" + i, root.transform, coins[2 * i], coins[2 * i + 1], 1, 1, true);
        level.obstacles = new GameObject[rocks.Length / 2];
        for (int i = 0; i < level.obstacles.Length; i++)
            level.obstacles[i] = SceneKit.Box("Rock", root.transform, rocks[2 * i], rocks[2 * i + 1], 1, 1, true);
        GameObject path = SceneKit.Make("Path", root.transform);
        PathCreator creator = path.AddComponent<PathCreator>();
        creator.pathRenderer = path.AddComponent<LineRenderer>();
        // The path starts at the character's spot (-7, 0) and ends at (7, 0), with handles at x -3
        // and 3 on y 0. An undragged path therefore runs straight along y 0, over Level0's rock at
        // (0, 0).
        creator.startObject = SceneKit.Sprite("PathStart", root.transform, -7, 0).transform;
        creator.IntermediateObject = new[] { SceneKit.Clickable("Handle0", root.transform, -3, 0).transform, SceneKit.Clickable("Handle1", root.transform, 3, 0).transform };
        creator.endObject = SceneKit.Sprite("PathEnd", root.transform, 7, 0).transform;
        level.creator = creator;
        return level;
    }
}
