/*
 * Builds the shell spelling scene and returns its ShellMainScript with every reference filled in.
 * Each of the eight slots gets two objects at the same spot: a shell picture with a pearl and
 * three hidden opening stages, kept in scoici, and a trigger circle holding a letter sequence,
 * kept in shells. The dolphin is built last and is linked only to the camera, not to the game
 * component.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Shell spelling: the pictured word at the top, four letter frames above it, eight shells in a row
/// at y -3 (x -7, -5, ... 7). The dolphin "Delfin" starts at the origin and swims after the pointer.
/// </summary>
public static class ShellMainScriptScene
{
    public static MonoBehaviour Build()
    {
        const int count = 8;
        // The 23 single-letter strings from "A" to "W", one per character code starting at 'A';
        // every shell's letter sequence gets this same list.
        string[] letters = Enumerable.Range('A', 23).Select(c => ((char)c).ToString()).ToArray();
        Camera camera = SceneKit.MainCamera();
        ShellMainScript game = SceneKit.Make("ShellMainScript").AddComponent<ShellMainScript>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.bomb = new Sprite { name = "bomb" };
        game.shellCircleSprite = new Sprite { name = "shell" };
        game.bombEffect = SceneKit.Effect("BombEffect");
        game.goodStarEffect = SceneKit.Effect("StarEffect");
        game.Objects = SceneKit.Sequence("Objects", null, 0, 4.5f, "CAT", "SUN", "FISH", "STAR", "BOAT");
        // The frames are children of this holder, so moving the holder moves all four together.
        game.ObjectsFramseTransform = SceneKit.Make("FrameHolder", null, 0, 6).transform;
        game.ObjectsFrameYToDescend = 3;
        // The frames sit at x -3, -1, 1, 3 for i = 0 to 3 and start hidden.
        game.frames = Enumerable.Range(0, 4).Select(i => SceneKit.Sprite("Frame" + i, game.ObjectsFramseTransform, -3 + i * 2, 6)).ToArray();
        foreach (GameObject frame in game.frames)
            frame.SetActive(false);
        game.shells = new GameObject[count];
        game.scoici = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Slot x is -7 + 2i, so i = 0 gives -7 and i = 7 gives 7.
            float x = -7 + i * 2;
            GameObject scoica = SceneKit.Sprite("Scoica" + i, null, x, -3);
            SceneKit.Sprite("Pearl", scoica.transform, x, -3);
            for (int k = 1; k <= 3; k++)
                SceneKit.Sprite("Open" + k, scoica.transform, x, -3).SetActive(false);
            game.scoici[i] = scoica;
            GameObject shell = SceneKit.Make("Shell" + i, null, x, -3);
            shell.AddComponent<SpriteRenderer>().sprite = game.shellCircleSprite;
            // It is a trigger, so it reports overlaps instead of blocking other bodies.
            shell.AddComponent<CircleCollider2D>().isTrigger = true;
            SceneKit.Sequence("Letters" + i, shell.transform, x, -3, letters);
            game.shells[i] = shell;
        }
        GameObject dolphin = SceneKit.Sprite("Delfin");
        dolphin.AddComponent<BoxCollider2D>();
        // Kinematic, so gravity and collisions do not move it.
        dolphin.AddComponent<Rigidbody2D>().isKinematic = true;
        DolphinFollow follow = dolphin.AddComponent<DolphinFollow>();
        follow.Camera = camera;
        follow.FollowMouse = true;
        follow.DolphinSpeed = 8;
        return game;
    }
}
