using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// A sheep with a bow on the left, four fruit boxes (Box0..3, bottom to top) on the right, a wall
/// behind them that catches a miss, and an animal that reacts. The bow aims at the pointer.
/// </summary>
public static class WilliamSheepScene
{
    // In the order of WilliamSheep.allFruits.
    private static readonly string[] Fruits = { "mar", "capsuna", "cireasa", "aluna", "nuca", "para", "piersica", "pruna", "pepene" };

    public static MonoBehaviour Build()
    {
        WilliamSheep game = SceneKit.Make("WilliamSheep").AddComponent<WilliamSheep>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.speechFX = new AudioClip[6];
        for (int i = 0; i < 6; i++)
            game.speechFX[i] = SceneKit.Clip("question" + i);
        game.goodEffectPrefab = SceneKit.Effect("GoodEffect");
        game.relistenBtn = SceneKit.Clickable("Relisten", null, -8, 3);
        SceneKit.MainCamera();

        // The animal: one of three, each with its poses idle, glad, sad.
        GameObject animals = SceneKit.Make("Animal", null, -3, 3);
        foreach (string name in new[] { "Hen", "Goat", "Pig" })
            SceneKit.Sequence(name, animals.transform, -3, 3, "Idle", "Glad", "Sad");
        game.animal = animals.AddComponent<ObjectSequence>();

        // The bow: it turns about its own origin; arrow and target lie on its x axis.
        GameObject bow = SceneKit.Sprite("Bow", null, -8, -3);
        SheepParent sheepParent = bow.AddComponent<SheepParent>();
        GameObject arrow = SceneKit.Sprite("Arrow", bow.transform, -7, -3);
        arrow.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.2f);
        sheepParent.arrow = arrow.AddComponent<Rigidbody2D>();
        sheepParent.arrow.bodyType = RigidbodyType2D.Kinematic;
        sheepParent.arrow.gravityScale = 0;
        sheepParent.arrowTarget = SceneKit.Make("ArrowTarget", bow.transform, -6, -3).transform;
        sheepParent.arrowString = SceneKit.Sprite("String", bow.transform, -8, -3).AddComponent<Animator>();
        game.sheepParentPrefab = sheepParent;
        Host.Prefab(bow);

        GameObject holder = SceneKit.Make("BoxHolder");
        BoxHolder boxHolder = holder.AddComponent<BoxHolder>();
        boxHolder.fruits = new ObjectSequence[4];
        boxHolder.boxes = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject box = SceneKit.Clickable("Box" + i, holder.transform, 6, -4 + 3 * i);
            box.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            boxHolder.fruits[i] = SceneKit.Sequence("Fruit", box.transform, 6, -4 + 3 * i, Fruits);
            boxHolder.boxes[i] = box;
        }
        game.boxHolderPrefab = boxHolder;
        Host.Prefab(holder);

        SceneKit.Make("Wall", null, 9, 0).AddComponent<BoxCollider2D>().size = new Vector2(1, 30);
        return game;
    }
}
