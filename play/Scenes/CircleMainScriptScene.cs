/*
 * Builds the number-circle game: a CircleMainScript holding the clips, effects and a ring carrying
 * a colour sequence and a number sequence. The dolphin is given its jump settings and a reference
 * to the ring.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Number circles: a ring with a number crosses the sky from x 12 to x -12 (y 1.5) in 5 s, once every
/// 6 s; the dolphin swims below at (-2, -2.5) and its 1 s jump tops out at (0, 1.5).
/// </summary>
public static class CircleMainScriptScene
{
    public static MonoBehaviour Build()
    {
        CircleMainScript game = SceneKit.Make("CircleMainScript").AddComponent<CircleMainScript>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        // The four phrase clips are kept in this order in speechFX.
        game.speechFX = new[] { "greater than", "and less than", "less than", "and greater than" }.Select(SceneKit.Clip).ToArray();
        // numbersSpeechFX[0..8] holds the clips named "1" to "9".
        game.numbersSpeechFX = Enumerable.Range(1, 9).Select(n => SceneKit.Clip(n.ToString())).ToArray();
        game.reListenBtn = SceneKit.Clickable("Relisten", null, 7, -4);
        game.goodEffect = SceneKit.Effect("GoodEffect").gameObject;
        game.badEffect = SceneKit.Effect("BadEffect").gameObject;
        game.ToAsk = 3;
        game.delay = 1;

        GameObject circle = SceneKit.Make("CircleNumber", null, 12, 1.5f);
        // The ring is a 1.5-radius trigger, so it senses the dolphin without pushing it.
        CircleCollider2D ring = circle.AddComponent<CircleCollider2D>();
        ring.radius = 1.5f;
        ring.isTrigger = true;
        // Only one colour sequence is given, with five colours.
        game.circlesColorSequence = new[] { SceneKit.Sequence("Ring", circle.transform, 12, 1.5f, "Red", "Blue", "Green", "Yellow", "Purple") };
        game.Number = SceneKit.Sequence("Number", circle.transform, 12, 1.5f, Enumerable.Range(1, 9).Select(n => n.ToString()).ToArray());
        game.CircleNumber = circle;

        GameObject dolphin = SceneKit.Make("Delfin", null, -2, -2.5f);
        SceneKit.Sprite("Swim", dolphin.transform, -2, -2.5f);
        SceneKit.Sprite("Jump", dolphin.transform, -2, -2.5f).SetActive(false);
        dolphin.AddComponent<BoxCollider2D>();
        // Being kinematic, the dolphin is not moved by gravity.
        dolphin.AddComponent<Rigidbody2D>().isKinematic = true;
        game.dolfin = dolphin.AddComponent<DelfinJumpingScript>();
        game.dolfin.JumpPosition = SceneKit.Make("JumpPosition", null, 2, -2.5f).transform;
        game.dolfin.JumpPower = 4;
        game.dolfin.Duration = 1;
        game.dolfin.circle = circle;
        return game;
    }
}
