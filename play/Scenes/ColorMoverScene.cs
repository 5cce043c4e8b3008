/*
 * Builds a 2-row by 6-column ColorMover grid. Each cell is clickable, uses its own sprite as the
 * highlight, and stacks one sprite per colour, with only Empty shown at first.
 */
using UnityEngine;

/// <summary>
/// Colour lines: two rows of six cells (Cell00..Cell05 on top, Cell10..Cell15 below). A cell shows
/// Empty or its tile (Red, Green, Blue, Yellow); a cleared cell shows nothing.
/// </summary>
public static class ColorMoverScene
{
    /// <summary>
    /// Index 0 is the empty state, and indices 1 to 4 are the tiles.
    /// </summary>
    private static readonly string[] Colors = { "Empty", "Red", "Green", "Blue", "Yellow" };

    public static MonoBehaviour Build()
    {
        const int rows = 2, cols = 6;
        ColorMover game = SceneKit.Make("ColorMover").AddComponent<ColorMover>();
        game.startTileCount = 4;
        game.endGameGoodAt = 5;
        game.clickFX = SceneKit.Clip("clickFX");
        game.poofFX = SceneKit.Clip("poofFX");
        game.goodEffect = SceneKit.Effect("GoodEffect");
        ColorMoverGrid grid = SceneKit.Make("Grid").AddComponent<ColorMoverGrid>();
        grid.cells = new ColorMoverMultiDimonsionalArray[rows];
        // Here x counts rows and y counts columns. For x=1, y=3 the cell is "Cell13" at px = -5 +
        // 6 = 1 and py = 1 - 2 = -1.
        for (int x = 0; x < rows; x++)
        {
            grid.cells[x] = new ColorMoverMultiDimonsionalArray(cols);
            for (int y = 0; y < cols; y++)
            {
                float px = -5 + y * 2, py = 1 - x * 2;
                GameObject go = SceneKit.Clickable("Cell" + x + y, grid.transform, px, py);
                ColorMoverCell cell = go.AddComponent<ColorMoverCell>();
                cell.highlight = go.GetComponent<SpriteRenderer>();
                cell.colors = new SpriteRenderer[Colors.Length];
                for (int c = 0; c < Colors.Length; c++)
                {
                    cell.colors[c] = SceneKit.Sprite(Colors[c], go.transform, px, py).GetComponent<SpriteRenderer>();
                    // Only the Empty sprite starts active.
                    cell.colors[c].gameObject.SetActive(c == 0);
                }
                grid.cells[x].elements[y] = cell;
            }
        }
        game.grid = grid;
        return game;
    }
}
