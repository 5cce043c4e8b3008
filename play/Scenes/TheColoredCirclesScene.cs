/*
 * Builds the coloured-circles scene and returns its TheColoredCircles component with the giraffe,
 * toucan, frame and circles attached. Four circles sit in a row at y -3. Each circle holds
 * children named 1 to 4, and each of those holds all eight colour sprites, so every number and
 * colour pairing is its own sprite. The giraffe head keeps a normal sprite and a hidden angry one.
 */
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Coloured circles: four numbered circles at the bottom left, the toucan that carries them and the
/// giraffe on the right, whose body catches the thrown circles.
/// </summary>
public static class TheColoredCirclesScene
{
    /// <summary>
    /// Two sprites for each of four colours: the plain one and its Rim one.
    /// </summary>
    private static readonly string[] Colours = { "Red", "RedRim", "Blue", "BlueRim", "Green", "GreenRim", "Yellow", "YellowRim" };

    public static MonoBehaviour Build()
    {
        TheColoredCircles game = SceneKit.Make("TheColoredCircles").AddComponent<TheColoredCircles>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.clickFX = SceneKit.Clip("clickFX");
        game.GoodEffect = SceneKit.Effect("GoodEffect");
        game.giraffeBody = SceneKit.Sprite("girafa_body", null, 12, -1);
        game.giraffeBody.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        game.giraffeHead = SceneKit.Make("GiraffeHead", null, 12, 3);
        SceneKit.Sprite("Head", game.giraffeHead.transform, 12, 3);
        SceneKit.Sprite("AngryHead", game.giraffeHead.transform, 12, 3).SetActive(false);
        game.frame = SceneKit.Sprite("Frame", null, -4, 4).transform;
        game.Tucan = SceneKit.Make("Toucan", null, 4, -3);
        SceneKit.Sprite("Beak", game.Tucan.transform, 4, -3);
        SceneKit.Sprite("Wing", game.Tucan.transform, 4, -3);
        game.circles = new ObjectSequence[4];
        for (int i = 0; i < game.circles.Length; i++)
        {
            // Circle x is -8 + 2i, so the circles sit at -8, -6, -4 and -2.
            GameObject circle = SceneKit.Make("Circle" + i, null, -8 + i * 2, -3);
            // The numbers run from 1 to circles.Length, so adding circles also adds numbers.
            for (int n = 1; n <= game.circles.Length; n++)
            {
                GameObject number = SceneKit.Make(n.ToString(), circle.transform, -8 + i * 2, -3);
                foreach (string colour in Colours)
                    SceneKit.Sprite(colour, number.transform, -8 + i * 2, -3);
            }
            circle.AddComponent<BoxCollider2D>().isTrigger = true;
            // Zero gravity keeps a circle in place, and the body lets its trigger report contacts
            // with colliders that have no body, such as the giraffe's.
            circle.AddComponent<Rigidbody2D>().gravityScale = 0;
            game.circles[i] = circle.AddComponent<ObjectSequence>();
        }
        game.Y_angle = 2;
        game.JumpPower = 2;
        game.goDuration = 1;
        // One question per circle, so 4.
        game.toAsk = game.circles.Length;
        return game;
    }
}
