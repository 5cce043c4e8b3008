using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// A sheep on a half-pipe and two word boards, Word0 on the left and Word1 on the right. Each
/// board shows one group (a set of syllables, later of words); the spoken item is on one side.
/// </summary>
public static class SkateboarderSheepScene
{
    private static readonly string[][] Groups =
    {
        new[] { "ma", "pa", "ta" },
        new[] { "la", "lo", "lu" },
        new[] { "ca", "co", "cu" },
        new[] { "sa", "se", "si" },
        new[] { "mama", "tata", "casa" },
        new[] { "oaie", "lana", "iarba" },
        new[] { "soare", "nor", "ploaie" },
    };

    public static MonoBehaviour Build()
    {
        SkateboarderSheep game = SceneKit.Make("SkateboarderSheep").AddComponent<SkateboarderSheep>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.toAsk = 6;
        game.silabesEndWordsStartIndex = 4;
        game.goodEffectPrefab = SceneKit.Effect("GoodEffect");
        game.badEffectPrefab = SceneKit.Effect("BadEffect");
        game.relistenBtn = SceneKit.Clickable("Relisten", null, -7, 3);
        game.speechFX = new MultiDimensionalAudioArray[Groups.Length];
        for (int g = 0; g < Groups.Length; g++)
        {
            game.speechFX[g] = new MultiDimensionalAudioArray(Groups[g].Length);
            for (int w = 0; w < Groups[g].Length; w++)
                game.speechFX[g].elements[w] = SceneKit.Clip(Groups[g][w]);
        }
        // A board per side; its children are the groups, each a sequence of that group's items.
        game.words = new ObjectSequence[2];
        game.wordGroups = new MultiDimensionalSpriteArray[2];
        for (int side = 0; side < 2; side++)
        {
            float x = side == 0 ? -4 : 4;
            GameObject board = SceneKit.Clickable("Word" + side, null, x, -3);
            board.GetComponent<BoxCollider2D>().size = new Vector2(3, 1.5f);
            game.wordGroups[side] = new MultiDimensionalSpriteArray(Groups.Length);
            for (int g = 0; g < Groups.Length; g++)
                game.wordGroups[side].elements[g] = SceneKit.Sequence("Group" + g, board.transform, x, -3, Groups[g]);
            game.words[side] = board.AddComponent<ObjectSequence>();
        }
        game.sheepTransformForCamera = SceneKit.Make("SheepCamera", null, 0, 1).transform;
        game.sheepParent = SceneKit.Make("SheepParent", game.sheepTransformForCamera, 0, 1).transform;
        game.sheepTransform = SceneKit.Make("SheepBody", game.sheepParent, 0, 1).transform;
        game.sheep = SceneKit.Sequence("Sheep", game.sheepTransform, 0, 1, "Ride", "Crouch", "Wave", "Spin");
        return game;
    }
}
