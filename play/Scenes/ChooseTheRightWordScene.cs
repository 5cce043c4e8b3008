using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// A sheep's head and arm on the left holding a dish of food (Dish), an animal that walks in from
/// the right, and four word boards (Word0..3) that slide in; one names the food on the dish.
/// </summary>
public static class ChooseTheRightWordScene
{
    // The food children, in the index order of DishFood's tables.
    private static readonly string[] Foods = { "peste", "porumb", "iarba", "cartof", "morcov", "varza", "ovaz", "mar", "fan", "os" };

    // The animals in the order of AnimalSequence's branches.
    private static readonly string[] Animals = { "pisica", "Porc", "Vaca", "Caine", "Cal", "Iepure", "Ied", "Oaie" };

    public static MonoBehaviour Build()
    {
        ChooseTheRightWord game = SceneKit.Make("ChooseTheRightWord").AddComponent<ChooseTheRightWord>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.goodEffect = SceneKit.Effect("GoodEffect");
        game.badEffect = SceneKit.Effect("BadEffect");
        game.relistenBtn = SceneKit.Clickable("Relisten", null, 0, 4);
        game.ToAsk = 3;

        GameObject head = SceneKit.Make("SheepHead", null, -8, 2);
        foreach (string face in new[] { "Calm", "Happy", "Hurt" })
            SceneKit.Sprite(face, head.transform, -8, 2).SetActive(face == "Calm");
        game.sheepHead = head;
        game.plate = SceneKit.Sprite("Plate", null, -10, -3);

        // The arm: its hand (child 0) has two fingers (children 1 and 2); it carries the food.
        game.arm = SceneKit.Make("Arm", null, -12, -1);
        GameObject hand = SceneKit.Sprite("Hand", game.arm.transform, -12, -1);
        foreach (string part in new[] { "Palm", "Thumb", "Finger" })
            SceneKit.Sprite(part, hand.transform, -11.5f, -1);
        game.food = SceneKit.Make("Food", game.arm.transform, -11, -1).transform;
        ObjectSequence dish = SceneKit.Sequence("Dish", game.food, -11, -1, Foods);
        game.dFood = dish.gameObject.AddComponent<DishFood>();
        game.dFood.food = dish;

        // Each animal has the poses eating, standing, sad and glad (children 0..3).
        GameObject animals = SceneKit.Make("Animals", null, 3, -2);
        game.speechFX = new MultiDimensionalAudioArray[Animals.Length];
        for (int a = 0; a < Animals.Length; a++)
        {
            GameObject animal = SceneKit.Make(Animals[a], animals.transform, 3, -2);
            foreach (string pose in new[] { "Eating", "Standing", "Sad", "Glad" })
                SceneKit.Sprite(pose, animal.transform, 3, -2).SetActive(pose == "Standing");
            int[] eats = (int[])typeof(DishFood).GetField(Animals[a]).GetValue(game.dFood);
            game.speechFX[a] = new MultiDimensionalAudioArray(eats.Length);
            for (int k = 0; k < eats.Length; k++)
                game.speechFX[a].elements[k] = SceneKit.Clip(Foods[eats[k]]);
        }
        animals.AddComponent<Animator>();
        game.animals = animals.AddComponent<ObjectSequence>();

        // The boards wait off to the right and slide to the Words column.
        GameObject column = SceneKit.Make("Words", null, 4, 0);
        game.words = new ObjectSequence[4];
        for (int i = 0; i < 4; i++)
        {
            game.words[i] = SceneKit.Sequence("Word" + i, column.transform, 8, 3.5f - 1.5f * i, Foods);
            game.words[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
        }
        return game;
    }
}
