using EduUtils.Common;
using UnityEngine;

/// <summary>
/// Find the odd fish: each round four fish swim in to four places in a row; one differs in shape,
/// pattern or colour. The spotlight follows the pointer. A fish and a jellyfish swim in the corner.
/// </summary>
public static class FishMainScriptScene
{
    public static MonoBehaviour Build()
    {
        SceneKit.MainCamera().gameObject.AddComponent<EDUCam>();
        FishMainScript game = SceneKit.Make("FishGame").AddComponent<FishMainScript>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.ToAsk = 3;
        game.Fish = new[] { Fish("RoundFish"), Fish("LongFish"), Fish("FlatFish") };
        game.FishPositions = new Transform[4];
        for (int i = 0; i < 4; i++)
            game.FishPositions[i] = SceneKit.Make("Place" + i, null, -4.5f + 3 * i, 0).transform;
        game.instancePosition = SceneKit.Make("FishStart", null, -10, 0).transform;
        game.endPosition = SceneKit.Make("FishEnd", null, 10, 0).transform;
        game.lightOB = SceneKit.Make("Spotlight");
        SceneKit.Make("Spot", game.lightOB.transform).AddComponent<Light>().spotAngle = 0;
        game.Bag = SceneKit.Make("Bag", null, 0, -4);
        foreach (string frame in new[] { "open", "scoop", "closed" })
            SceneKit.Sprite(frame, game.Bag.transform, 0, -4);
        Decorations();
        return game;
    }

    // A fish prefab: shape body, fins, face (child 2) and its looks (child 3): three pattern groups, hidden
    // until a pattern round shows one, and the colour.
    private static GameObject Fish(string shape)
    {
        GameObject fish = SceneKit.Make(shape);
        fish.tag = "fish";
        fish.AddComponent<PolygonCollider2D>();
        SceneKit.Sprite(shape.Replace("Fish", "Body"), fish.transform);
        SceneKit.Sprite("Fins", fish.transform);
        SceneKit.Sequence("Face", fish.transform, 0, 0, "smile", "ouch").setCurrentChildIndex(0);
        Transform looks = SceneKit.Make("Looks", fish.transform).transform;
        foreach (string pattern in new[] { "Stripes", "Dots", "Waves" })
            SceneKit.Sequence(pattern, looks, 0, 0, pattern + "1", pattern + "2", pattern + "3").gameObject.SetActive(false);
        SceneKit.Sequence("Colour", looks, 0, 0, "red", "blue", "green", "yellow");
        return Host.Prefab(fish);
    }

    // In the left corner, away from the row: a jellyfish blinking, a fish of random looks swimming up and down.
    private static void Decorations()
    {
        SceneKit.Sprite("YellowFish", null, -8, 3).AddComponent<YellowFishExplodingScript>().time = 1;
        GameObject swimmer = SceneKit.Make("Swimmer", null, -8, 1);
        swimmer.transform.position = new Vector3(-8, 1, 1);
        swimmer.AddComponent<CircleCollider2D>().isTrigger = true;
        IceKit.Body(swimmer, RigidbodyType2D.Kinematic);
        swimmer.AddComponent<FishMove>().speed = 1;
        SceneKit.Sequence("SwimmerBody", swimmer.transform, -8, 1, "b0", "b1", "b2", "b3", "b4", "b5", "b6");
        SceneKit.Sequence("SwimmerTail", swimmer.transform, -8, 1, "t0", "t1", "t2", "t3", "t4", "t5", "t6");
        swimmer.AddComponent<FishScript>().fish = swimmer;
        SceneKit.Box("pointA", null, -8, 2.5f, 1, 0.2f, true).transform.position = new Vector3(-8, 2.5f, 1);
        SceneKit.Box("pointB", null, -8, -2.5f, 1, 0.2f, true).transform.position = new Vector3(-8, -2.5f, 1);
    }
}
