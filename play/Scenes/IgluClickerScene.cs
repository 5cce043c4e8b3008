/*
 * Builds the letter-sorting scene for IgluClicker: three columns, each with a letter sequence and
 * a sample image, nine click targets each paired with a hidden built brick, and nine clickable
 * bricks along the bottom. Every picture holder comes from Image, which gives it all 36 picture
 * sprites grouped by letter. The target and built-brick arrays are filled at k = i * 3 + j, so
 * target k and built brick k share a place. Build returns the IgluClicker.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Letter sorting: three letter columns at the top, three targets under each, nine picture bricks
/// at the bottom. A brick belongs under the letter its picture starts with.
/// </summary>
public static class IgluClickerScene
{
    /// <summary>
    /// There are nine rows of four words, in the letter order A B C F G L M P S that each column's
    /// sequence uses. Image maps row 0 to A_Images through row 8 to S_Images, so moving a row here
    /// means changing both places.
    /// </summary>
    private static readonly string[][] Pictures =
    {
        new[] { "Apple", "Ant", "Arrow", "Anchor" },
        new[] { "Ball", "Bear", "Boat", "Bell" },
        new[] { "Cat", "Cake", "Car", "Cup" },
        new[] { "Fish", "Fox", "Frog", "Flower" },
        new[] { "Goat", "Grapes", "Guitar", "Gift" },
        new[] { "Lion", "Lamp", "Leaf", "Lemon" },
        new[] { "Moon", "Mouse", "Milk", "Map" },
        new[] { "Pig", "Pear", "Pen", "Pizza" },
        new[] { "Sun", "Star", "Snake", "Sock" },
    };

    public static MonoBehaviour Build()
    {
        const int columns = 3;
        IgluClicker game = SceneKit.Make("IgluClicker").AddComponent<IgluClicker>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.goodEffectPrefab = SceneKit.Effect("GoodEffect");
        game.letters = new EduUtils.Visual.ObjectSequence[columns];
        game.sampleImages = new IgluImage[columns];
        game.clickTargets = new GameObject[columns * 3];
        game.igluBiultBricks = new GameObject[columns * 3];
        game.igluBricks = new IgluBrick[columns * 3];
        for (int i = 0; i < columns; i++)
        {
            // The columns sit at x -6, 0 and 6.
            float x = -6 + i * 6;
            game.letters[i] = SceneKit.Sequence("Letter" + i, null, x, 4, "A", "B", "C", "F", "G", "L", "M", "P", "S");
            game.sampleImages[i] = Image("Sample" + i, null, x, 3);
            for (int j = 0; j < 3; j++)
            {
                // For example, column 1 (x 0) with j 2 gives k 5 at x 1.5; the three targets of a
                // column sit at x - 1.5, x and x + 1.5.
                int k = i * 3 + j;
                game.clickTargets[k] = SceneKit.Clickable("Target" + k, null, x - 1.5f + j * 1.5f, 1);
                GameObject built = SceneKit.Make("Built" + k, null, x - 1.5f + j * 1.5f, 1);
                Image("Picture", built.transform, x - 1.5f + j * 1.5f, 1);
                // Built brick k starts hidden on the same spot as target k.
                built.SetActive(false);
                game.igluBiultBricks[k] = built;
            }
        }
        for (int k = 0; k < columns * 3; k++)
        {
            // The bricks run along y -3 from x -8 in steps of 2: Brick0 is at -8 and Brick8 at 8.
            GameObject brick = SceneKit.Clickable("Brick" + k, null, -8 + k * 2, -3);
            IgluBrick igluBrick = brick.AddComponent<IgluBrick>();
            igluBrick.outline = SceneKit.Sprite("outline", brick.transform, -8 + k * 2, -3);
            igluBrick.outline.SetActive(false);
            igluBrick.image = Image("Picture", brick.transform, -8 + k * 2, -3);
            game.igluBricks[k] = igluBrick;
        }
        return game;
    }

    // A picture holder with every picture of every letter as a child, all but one hidden by the game.
    private static IgluImage Image(string name, Transform parent, float x, float y)
    {
        GameObject holder = SceneKit.Make(name, parent, x, y);
        // For each row, one sprite is made per word, all at the holder's place, which gives 36
        // children per holder; groups[r] holds row r's four sprites in word order.
        GameObject[][] groups = Pictures.Select(words => words.Select(w => SceneKit.Sprite(w, holder.transform, x, y)).ToArray()).ToArray();
        IgluImage image = holder.AddComponent<IgluImage>();
        image.A_Images = groups[0];
        image.B_Images = groups[1];
        image.C_Images = groups[2];
        image.F_Images = groups[3];
        image.G_Images = groups[4];
        image.L_Images = groups[5];
        image.M_Images = groups[6];
        image.P_Images = groups[7];
        image.S_Images = groups[8];
        return image;
    }
}
