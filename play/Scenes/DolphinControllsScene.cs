using EduUtils.GameUtil;
using UnityEngine;

/// <summary>
/// Dolphin grid: a 3x3 grid of cells centred on the origin, where the dolphin starts. A voice names
/// a cell (the log says "Good cell coords: row, column"); fish then sweep every other row and column.
/// </summary>
public static class DolphinControllsScene
{
    public static MonoBehaviour Build()
    {
        DolphinControlls game = SceneKit.Make("DolphinControlls").AddComponent<DolphinControlls>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.badEffectPrefab = SceneKit.Effect("BadEffect");
        game.relistenBtn = SceneKit.Clickable("Relisten", null, 7, -4);
        game.speechFX = new AudioClip[9];
        game.cells = new MultiDimensionalGameObjectArray[3];
        for (int i = 0; i < 3; i++)
        {
            game.cells[i] = new MultiDimensionalGameObjectArray(3);
            for (int j = 0; j < 3; j++)
            {
                game.speechFX[i * 3 + j] = SceneKit.Clip("row" + i + "column" + j);
                // Triggers, so the dolphin's body swims over them.
                game.cells[i].elements[j] = SceneKit.Box("Cell" + i + j, null, -3 + j * 3, 3 - i * 3, 1, 1, true);
            }
        }
        GameObject fish = SceneKit.Clickable("Fish");
        fish.tag = "bb";
        game.badFishPrefabs = new[] { Host.Prefab(fish) };
        game.dolphin = SceneKit.Sequence("Dolphin", null, 0, 0, "Idle", "Swim", "Hit");
        game.dolphin.gameObject.AddComponent<BoxCollider2D>();
        game.dolphinRigidbody2D = game.dolphin.gameObject.AddComponent<Rigidbody2D>();
        game.dolphinRigidbody2D.gravityScale = 0;
        game.dolphin.setCurrentChildIndex(0);
        return game;
    }
}
