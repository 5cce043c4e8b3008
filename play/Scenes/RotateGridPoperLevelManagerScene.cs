using EduUtils.GameUtil;
using UnityEngine;

/// <summary>
/// Rotating grid: each level is a 3x3 grid (Grid) of smiley faces (Face0..) that show Red, Green,
/// Blue or a Wall; RotateLeft and RotateRight turn the grid a quarter, the parrot (ParrotMouth)
/// opens its mouth, Replay starts the level again.
/// </summary>
public static class RotateGridPoperLevelManagerScene
{
    private static readonly string[] Frames = { "Wall", "Red", "Green", "Blue", "Yellow", "Purple" };

    public static MonoBehaviour Build()
    {
        RotateGridPoperLevelManager game = SceneKit.Make("RotateGridPoper").AddComponent<RotateGridPoperLevelManager>();
        game.popFX = SceneKit.Clip("popFX");
        game.clickFX = SceneKit.Clip("clickFX");
        game.replayButton = SceneKit.Clickable("Replay", null, 7, -4);
        // Faces as (row, column, frame): a group of three to pop; then one that needs a turn first,
        // under a top row of walls.
        game.levels = new[]
        {
            Level("Level0", new[,] { { 2, 0, 1 }, { 2, 1, 1 }, { 2, 2, 1 }, { 1, 0, 2 }, { 1, 2, 2 } }),
            Level("Level1", new[,] { { 2, 0, 1 }, { 2, 1, 1 }, { 2, 2, 3 }, { 1, 2, 1 }, { 0, 0, 0 }, { 0, 1, 0 }, { 0, 2, 0 } }),
        };
        return game;
    }

    private static RotateGridPoper Level(string name, int[,] faces)
    {
        GameObject root = Host.Prefab(SceneKit.Make(name));
        RotateGridPoper level = root.AddComponent<RotateGridPoper>();
        level.rotateSpeed = 0.5f;
        level.timeCalcSpeed = 0.1f;
        level.parrotMouth = SceneKit.Sequence("ParrotMouth", root.transform, -6, 3, "Idle", "Pop", "Miss");
        level.parrotMouth.setCurrentChildIndex(0);
        level.buttons = new[] { SceneKit.Clickable("RotateLeft", root.transform, -6, -3), SceneKit.Clickable("RotateRight", root.transform, 6, -3) };
        GridRep grid = SceneKit.Make("Grid", root.transform).AddComponent<GridRep>();
        grid.cells = new MultiDimensionalGameObjectArray[3];
        for (int x = 0; x < 3; x++)
        {
            grid.cells[x] = new MultiDimensionalGameObjectArray(3);
            for (int y = 0; y < 3; y++)
                grid.cells[x].elements[y] = SceneKit.Make("Cell" + x + y, grid.transform, -1.5f + y * 1.5f, 1.5f - x * 1.5f);
        }
        level.grid = grid;
        level.smileyFaces = new EduUtils.Visual.ObjectSequence[faces.GetLength(0)];
        for (int i = 0; i < faces.GetLength(0); i++)
        {
            int x = faces[i, 0], y = faces[i, 1];
            EduUtils.Visual.ObjectSequence face = SceneKit.Sequence("Face" + i, root.transform, -1.5f + y * 1.5f, 1.5f - x * 1.5f, Frames);
            face.setCurrentChildIndex(faces[i, 2]);
            face.gameObject.AddComponent<BoxCollider2D>();
            ObjectController controller = face.gameObject.AddComponent<ObjectController>();
            controller.x = x;
            controller.y = y;
            controller.isWall = faces[i, 2] == 0;
            level.smileyFaces[i] = face;
        }
        return level;
    }
}
