using System.Linq;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Shape sequences: a row of eight slots (Slot0..Slot7) at the top shows a repeating sequence of
/// shapes (A B A, A B C A B or A B C D A B C) with the next one missing; four coloured circles
/// (Circle0..Circle3) at the bottom each carry a shape. The sheep at the right loses wool to the
/// clipper on each wrong circle.
/// </summary>
public static class SheepFormSelectionScene
{
    private static readonly string[] Kinds = { "Cauldron", "Airship", "Heart", "Cannon", "GiftBox", "Balcony" };
    private static readonly string[] Looks = { "Plain", "Striped", "Dotted", "Starry" };
    private static readonly string[] Colours = { "Lilac", "Blue", "Orange", "Green" };

    public static MonoBehaviour Build()
    {
        SheepFormSelection game = SceneKit.Make("SheepFormSelection").AddComponent<SheepFormSelection>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.Spoff = SceneKit.Effect("Spoff");
        game.ToAsk = 9;
        // The slots start hidden; each round slides them down 2 units to y 1.
        game.shapes = new ObjectSequence[8];
        for (int i = 0; i < 8; i++)
        {
            game.shapes[i] = Shapes("Slot" + i, null, -7 + 2 * i, 3);
            game.shapes[i].gameObject.SetActive(false);
        }
        // Children 0..3 of a circle are its colours (one shown a round), child 4 its shape; they
        // start at scale 0 and grow when a round starts.
        game.circles = new GameObject[4];
        game.hiddenObjects = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            float x = -4.5f + 3 * i;
            GameObject circle = SceneKit.Make("Circle" + i, null, x, -3);
            circle.AddComponent<CircleCollider2D>();
            foreach (string colour in Colours)
                SceneKit.Sprite(colour, circle.transform, x, -3).SetActive(false);
            Shapes("Shape", circle.transform, x, -3);
            circle.transform.localScale = Vector3.zero;
            game.circles[i] = circle;
            // What a right answer on this circle reveals: a picture fading in, or one of its parts.
            GameObject reveal = SceneKit.Sprite("Reveal" + i, null, x, -0.5f);
            reveal.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            for (int j = 0; i >= 2 && j < 5; j++)
                SceneKit.Sprite("Part" + j, reveal.transform, x, -0.5f).SetActive(false);
            reveal.SetActive(false);
            game.hiddenObjects[i] = reveal;
        }
        game.sheep = SceneKit.Make("Sheep", null, 7.5f, -3);
        GameObject cloud = SceneKit.Make("Cloud", game.sheep.transform, 7.5f, -2);
        SceneKit.Sprite("Calm", cloud.transform, 7.5f, -2);
        SceneKit.Sprite("Happy", cloud.transform, 7.5f, -2).SetActive(false);
        SceneKit.Sprite("Shorn", cloud.transform, 7.5f, -2).SetActive(false);
        game.sheepPieces = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game.sheepPieces[i] = SceneKit.Sprite("Wool" + i, game.sheep.transform, 7 + 0.5f * i, -3.5f);
            game.sheepPieces[i].SetActive(false);
        }
        game.Clipper = SceneKit.Sprite("Clipper", null, 8, 0);
        return game;
    }

    // A slot: one child per kind of shape, each an ObjectSequence of its looks.
    private static ObjectSequence Shapes(string name, Transform parent, float x, float y)
    {
        GameObject go = SceneKit.Make(name, parent, x, y);
        foreach (string kind in Kinds)
            SceneKit.Sequence(kind, go.transform, x, y, Looks.Select(look => look + kind).ToArray());
        return go.AddComponent<ObjectSequence>();
    }
}
