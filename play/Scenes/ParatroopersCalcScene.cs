using System.Linq;
using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Four houses (House0..3) along the ground, each showing a sum or difference such as 23 - 3, and
/// three astronauts (Astronaut0..2) waiting above the screen; one at a time floats down carrying a
/// number.
/// </summary>
public static class ParatroopersCalcScene
{
    private static readonly string[] Digits = Enumerable.Range(0, 10).Select(d => d.ToString()).ToArray();

    public static MonoBehaviour Build()
    {
        ParatroopersCalc game = SceneKit.Make("ParatroopersCalc").AddComponent<ParatroopersCalc>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.goodEffectPrefab = SceneKit.Effect("GoodEffect");
        game.bgRenderer = SceneKit.Sprite("Background", null, 0, 0).GetComponent<SpriteRenderer>();
        game.bgRenderer.color = new Color(1, 1, 1, 0);

        // A house reads left to right: tens, units, sign, the number added or taken away.
        game.houses = new GameObject[4];
        game.leftNumbers = new MultiDimensionalSpriteArray[4];
        game.operators = new ObjectSequence[4];
        game.rightNumbers = new ObjectSequence[4];
        for (int i = 0; i < 4; i++)
        {
            float x = -6 + 4 * i;
            GameObject house = SceneKit.Clickable("House" + i, null, x, -3);
            house.GetComponent<BoxCollider2D>().size = new Vector2(3, 2);
            game.houses[i] = house;
            game.leftNumbers[i] = Number(house.transform, x - 1, -3);
            game.operators[i] = SceneKit.Sequence("Sign", house.transform, x, -3, "+", "-");
            game.rightNumbers[i] = SceneKit.Sequence("Right", house.transform, x + 0.5f, -3, Digits.Take(6).ToArray());
        }

        game.astronauts = new Transform[3];
        game.astronautNumbers = new MultiDimensionalSpriteArray[3];
        for (int i = 0; i < 3; i++)
        {
            game.astronauts[i] = SceneKit.Sprite("Astronaut" + i, null, 0, 7).transform;
            game.astronautNumbers[i] = Number(game.astronauts[i], -0.2f, 6.5f);
        }
        return game;
    }

    // A number from 10 to 29: its tens (0 to 2) and units sequences.
    private static MultiDimensionalSpriteArray Number(Transform parent, float x, float y)
    {
        var number = new MultiDimensionalSpriteArray(2);
        number.elements[0] = SceneKit.Sequence("Tens", parent, x, y, Digits.Take(3).ToArray());
        number.elements[1] = SceneKit.Sequence("Units", parent, x + 0.4f, y, Digits);
        return number;
    }
}
