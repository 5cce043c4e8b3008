using UnityEngine;

/// <summary>
/// Spot the missing items: the same picture on the left and on the right, where some of the left's
/// items are missing (invisible until found). Four marks at the top count the finds of a round.
/// </summary>
public static class SearchForMissingItemsScene
{
    private static readonly string[][] Pictures =
    {
        new[] { "Garden", "Tree", "Flower", "Bench", "Bird", "Cat", "Fence", "Swing" },
        new[] { "Kitchen", "Pot", "Cup", "Spoon", "Chair", "Clock", "Bread", "Kettle" },
        new[] { "Beach", "Shell", "Boat", "Ball", "Crab", "Bucket", "Towel", "Umbrella" },
    };

    public static MonoBehaviour Build()
    {
        SceneKit.MainCamera();
        SearchForMissingItems game = SceneKit.Make("SearchForMissingItems").AddComponent<SearchForMissingItems>();
        game.goodFX = SceneKit.Clip("goodFX");
        game.goodEffect = SceneKit.Effect("GoodEffect");
        game.LeftImageSequence = Side("Left", -5, false);
        game.RightImageSequence = Side("Right", 5, true);
        game.maxHiddenObjectsIndex = 4;
        game.circles = new GameObject[game.maxHiddenObjectsIndex];
        for (int i = 0; i < game.circles.Length; i++)
        {
            game.circles[i] = SceneKit.Make("Mark" + i, null, -1.5f + i, 4);
            SceneKit.Sprite("Empty", game.circles[i].transform, -1.5f + i, 4);
            SceneKit.Sprite("Found", game.circles[i].transform, -1.5f + i, 4).SetActive(false);
        }
        game.cursor = SceneKit.Sprite("Cursor").AddComponent<TheCursorDoubles>();
        game.ToAsk = Pictures.Length;
        return game;
    }

    // One picture a child, its items under the picture's first child "Items"; on the hiding side
    // the items are invisible and can be clicked.
    private static EduUtils.Visual.ObjectSequence Side(string name, float x, bool hiding)
    {
        GameObject side = SceneKit.Make(name, null, x, 0);
        foreach (string[] picture in Pictures)
        {
            GameObject items = SceneKit.Make("Items", SceneKit.Make(picture[0], side.transform, x, 0).transform, x, 0);
            for (int i = 1; i < picture.Length; i++)
            {
                GameObject item = SceneKit.Sprite(picture[i], items.transform, x - 3 + (i - 1) % 4 * 2, i <= 4 ? 1.5f : -1.5f);
                if (hiding)
                {
                    item.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                    item.AddComponent<PolygonCollider2D>();
                }
            }
        }
        return side.AddComponent<EduUtils.Visual.ObjectSequence>();
    }
}
