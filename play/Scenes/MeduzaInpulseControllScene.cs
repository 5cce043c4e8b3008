/*
 * Builds two jellyfish levels for MeduzaInpulseControll and a Level2Script that points back to it.
 * Level 1's objects sit directly under Level1. Level 2 puts its checkpoints and tentacles under a
 * World child and its keys, panel and frames directly under Level2. Both levels share the main
 * camera, each through its own CamFollowScript, and share level 1's effect objects; level 2 also
 * receives level 1's end panel. Level2 is deactivated before Build returns the
 * MeduzaInpulseControll.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Jellyfish keys, two levels. A tap pushes the jellyfish (start (-6, 0)) away from the tap point,
/// 2 units/s a tap. Level 1: keys Key0..2 at (-3, 0), (0, 0), (3, 0). Level 2: keys Key3..5 at
/// (-2, 0), (2, 0), (2, 3). Tentacles are hazards. The collected keys then lie in the panel at
/// (-3, -1), (0, -1), (3, -1) and are clicked in ascending order of their numbers.
/// </summary>
public static class MeduzaInpulseControllScene
{
    /// <summary>
    /// These are the strings "0" to "9", so child d of a Tens or Ones sequence shows digit d.
    /// </summary>
    private static readonly string[] Digits = Enumerable.Range(0, 10).Select(d => d.ToString()).ToArray();

    public static MonoBehaviour Build()
    {
        GameObject camera = SceneKit.MainCamera().gameObject;
        MeduzaInpulseControll game = SceneKit.Make("MeduzaInpulseControll").AddComponent<MeduzaInpulseControll>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.speed = 100;
        game.goodEffect = SceneKit.Effect("GoodEffect").gameObject;
        game.badEffect = SceneKit.Effect("BadEffect").gameObject;
        game.SteamFx = SceneKit.Effect("Steam").gameObject;
        game.whiteBg = SceneKit.Sprite("WhiteBg");
        game.whiteBg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        // Levels[0] and Levels[1] are the two roots, and the code below fills them in that order.
        game.Levels = new[] { SceneKit.Make("Level1"), SceneKit.Make("Level2") };

        Transform level = game.Levels[0].transform;
        game.player = Player("Meduza", level);
        game.cam = Follower(level, game.player, camera);
        // Checkpoint0 stands on the player's start (-6, 0). Checkpoints and tentacles are all 1x1
        // trigger boxes.
        game.reSpawnPositions = new[] { Trigger("Checkpoint0", level, -6, 0), Trigger("Checkpoint1", level, 0, 3) };
        // The tentacles are stored in no field.
        Trigger("Tentacle0", level, -6, 3);
        Trigger("Tentacle1", level, 3, -3);
        // The Select index names the keys Key0..Key2 at x -3, 0 and 3; level 1 keys use polygon
        // colliders, while level 2 keys use boxes.
        game.keys = new[] { -3f, 0, 3 }.Select((x, i) => Key<PolygonCollider2D>("Key" + i, level, x, 0)).ToArray();
        // The empty suffix gives EndPanel, Slot0..2, Sorted0..2 and Frame0..2; level 2's suffix
        // "2" gives EndPanel2, Slot20 and so on.
        game.endLevelPanel = Panel(level, "", out game.colloredKeys, out game.sortKeys);
        game.cadruKeys = Frames(level, "");

        GameObject level2 = game.Levels[1];
        Level2Script second = SceneKit.Make("Level2Script", level2.transform).AddComponent<Level2Script>();
        second.level1Script = game;
        second.speed = 100;
        // These effects are the same GameObjects level 1 holds, not new ones.
        second.goodEffect = game.goodEffect;
        second.badEffect = game.badEffect;
        second.steamEffect = game.SteamFx;
        second.player = Player("Meduza2", level2.transform);
        second.cam = Follower(level2.transform, second.player, camera);
        // World holds only level 2's checkpoints and tentacles; its player, camera follower, keys,
        // panel and frames stay under Level2 itself.
        second.AllSceneObjects = SceneKit.Make("World", level2.transform);
        Transform world = second.AllSceneObjects.transform;
        second.reSpawnPositions = new[] { Trigger("Checkpoint2", world, -6, 0), Trigger("Checkpoint3", world, 2, 0) };
        Trigger("Tentacle2", world, 6, 0);
        Trigger("Tentacle3", world, -2, 3);
        second.keys = new[] { Key<BoxCollider2D>("Key3", level2.transform, -2, 0), Key<BoxCollider2D>("Key4", level2.transform, 2, 0), Key<BoxCollider2D>("Key5", level2.transform, 2, 3) };
        second.endLevelPanel = Panel(level2.transform, "2", out second.colloredKeys, out second.sortKeys);
        second.cadruKeys = Frames(level2.transform, "2");
        second.firsEndPanel = game.endLevelPanel;
        // Level2 is deactivated only after it is fully built, so all of its children start
        // inactive.
        level2.SetActive(false);
        return game;
    }

    // The jellyfish: faces (normal, happy, hurt) under child 0, the hurt head as child 1.
    private static GameObject Player(string name, Transform level)
    {
        // Every part of the jellyfish is placed on the start point (-6, 0); the faces other than
        // Normal, and BadHead, start hidden.
        GameObject player = SceneKit.Make(name, level, -6, 0);
        GameObject face = SceneKit.Make("Face", player.transform, -6, 0);
        SceneKit.Sprite("Normal", face.transform, -6, 0);
        SceneKit.Sprite("Happy", face.transform, -6, 0).SetActive(false);
        SceneKit.Sprite("Hurt", face.transform, -6, 0).SetActive(false);
        SceneKit.Sprite("BadHead", player.transform, -6, 0).SetActive(false);
        player.AddComponent<PolygonCollider2D>();
        // Gravity is off, so the body does not fall.
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        return player;
    }

    private static CamFollowScript Follower(Transform level, GameObject player, GameObject camera)
    {
        CamFollowScript follower = SceneKit.Make("CameraFollow", level).AddComponent<CamFollowScript>();
        follower.player = player;
        follower.cam = camera.GetComponent<Camera>();
        follower.smoothTimeX = follower.smoothTimeY = 0.3f;
        return follower;
    }

    private static GameObject Trigger(string name, Transform parent, float x, float y)
    {
        return SceneKit.Box(name, parent, x, y, 1, 1, true);
    }

    // A key: tens and ones digits, then its picture.
    private static GameObject Key<T>(string name, Transform parent, float x, float y) where T : Collider2D
    {
        // The key's collider is of type T and is a trigger; the tens digit sits 0.2 left of the
        // key and the ones digit 0.2 right.
        GameObject key = SceneKit.Make(name, parent, x, y);
        key.AddComponent<T>().isTrigger = true;
        SceneKit.Sequence("Tens", key.transform, x - 0.2f, y, Digits);
        SceneKit.Sequence("Ones", key.transform, x + 0.2f, y, Digits);
        SceneKit.Sprite("Key", key.transform, x, y);
        return key;
    }

    // The end panel waits below the screen and slides up; a slot per key and a place per sorted key.
    private static GameObject Panel(Transform level, string suffix, out GameObject[] slots, out GameObject[] sorted)
    {
        // The panel sits at y -20; its slots are at y -21 and its sorted places at y -18, at x -3,
        // 0 and 3.
        GameObject panel = SceneKit.Make("EndPanel" + suffix, level, 0, -20);
        slots = Enumerable.Range(0, 3).Select(i => SceneKit.Make("Slot" + suffix + i, panel.transform, -3 + 3 * i, -21)).ToArray();
        sorted = Enumerable.Range(0, 3).Select(i => SceneKit.Sprite("Sorted" + suffix + i, panel.transform, -3 + 3 * i, -18)).ToArray();
        return panel;
    }

    // The key frames at the top, invisible until a key fills them.
    private static GameObject[] Frames(Transform level, string suffix)
    {
        // The frames sit at x 3, 4 and 5, y 4.5, and alpha 0 leaves them invisible.
        GameObject[] frames = Enumerable.Range(0, 3).Select(i => SceneKit.Sprite("Frame" + suffix + i, level, 3 + i, 4.5f)).ToArray();
        foreach (GameObject frame in frames)
            frame.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        return frames;
    }
}
