using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ski run: the skier stays at the top while the course with six flags rises past it. Each flag's arrow
/// says on which side to pass it; the other side is a trigger that costs a life.
/// </summary>
public static class SkiGameScene
{
    private static readonly (float x, SkiFlag.ArrowDirection side)[] Flags =
    {
        (0, SkiFlag.ArrowDirection.Left), (1, SkiFlag.ArrowDirection.Right), (-1, SkiFlag.ArrowDirection.Left),
        (2, SkiFlag.ArrowDirection.Right), (0, SkiFlag.ArrowDirection.Left), (0, SkiFlag.ArrowDirection.Right),
    };

    public static MonoBehaviour Build()
    {
        SkiGame game = SceneKit.Make("SkiGame").AddComponent<SkiGame>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.goodEffectPrefab = SceneKit.Effect("GoodEffect");
        game.badEffectPrefab = SceneKit.Effect("BadEffect");
        game.bar = SceneKit.Bar();
        GameObject skier = SceneKit.Box("Skier", null, 0, 2, 0.8f, 0.8f);
        IceKit.Body(skier, RigidbodyType2D.Kinematic);
        game.character = skier.AddComponent<SkiMover>();
        game.character.xLimit = 8;
        // The course rises 2.5 units a second; the run ends after the last flag has passed.
        Transform course = IceKit.Mover("Course", "MAIN_MOVER", new Vector3(0, 36, 0), 14.4f, game.endGameGood).transform;
        game.flags = new List<SkiFlag>();
        for (int i = 0; i < Flags.Length; i++)
        {
            (float x, SkiFlag.ArrowDirection side) = Flags[i];
            float y = -4 - 5 * i;
            SkiFlag flag = SceneKit.Make("Flag" + i, course, x, y).AddComponent<SkiFlag>();
            flag.direction = side;
            // Each arrow stands at the pole; its trigger covers the side it does not point to.
            flag.arrows = new[] { Arrow("Left", flag.transform, x, y, 5), Arrow("Right", flag.transform, x, y, -5) };
            flag.arrows[1 - (int)side].SetActive(false);
            game.flags.Add(flag);
        }
        return game;
    }

    private static GameObject Arrow(string name, Transform flag, float x, float y, float offset)
    {
        GameObject arrow = SceneKit.Box(name, flag, x, y, 10, 0.5f, true);
        arrow.GetComponent<BoxCollider2D>().offset = new Vector2(offset, 0);
        return arrow;
    }
}
