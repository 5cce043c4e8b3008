using EduUtils.GameUtil;
using UnityEngine;

/// <summary>
/// Tower defence: a 10x14 grid of cells Cell_x_y (x to the right, y up), the enemies' start at
/// Cell_0_6, the city at Cell_9_6; two tower buttons, a start button, the budget and city bars.
/// </summary>
public static class MartianTowerDefenseScene
{
    public static MonoBehaviour Build()
    {
        const int width = 10, height = 14;
        SceneKit.MainCamera();

        MartianTowerDefense game = SceneKit.Make("SCRIPT").AddComponent<MartianTowerDefense>();
        game.goodFX = SceneKit.Clip("goodFX");
        game.clickFX = SceneKit.Clip("clickFX");
        game.badFX = SceneKit.Clip("badFX");
        game.cityExplodeEffectPrefab = SceneKit.Effect("CityExplosion");
        game.enemyStartX = 0;
        game.enemyStartY = 6;
        game.cityEndX = 9;
        game.cityEndY = 6;

        game.grid = SceneKit.Make("Grid").AddComponent<GridRep>();
        game.grid.cells = new MultiDimensionalGameObjectArray[width];
        for (int x = 0; x < width; x++)
        {
            game.grid.cells[x] = new MultiDimensionalGameObjectArray(height);
            for (int y = 0; y < height; y++)
            {
                GameObject cell = SceneKit.Clickable("Cell_" + x + "_" + y, game.grid.transform, x - 5, y - 7);
                cell.AddComponent<CellController>();
                game.grid.cells[x].elements[y] = cell;
            }
        }

        game.cityTransform = SceneKit.Sprite("City", null, 5, -1).transform;
        game.cityBarTransform = Bar("CityBar", 7, 6, 0);
        game.resourceTransform = Bar("ResourceBar", 7, 5, 1);
        game.startButton = SceneKit.Clickable("StartButton", null, 7, -3);
        game.towers = new[] { SceneKit.Clickable("soldier1", null, 7, 2), SceneKit.Clickable("soldier2", null, 7, 0) };
        game.towerPrefabs = new[] { Tower("Soldier1Tower", 0.25f, 0.4f, 2.5f), Tower("Soldier2Tower", 0.5f, 0.6f, 3f) };

        GameObject enemy = SceneKit.Make("Enemy");
        enemy.tag = "enemy";
        SceneKit.Sprite("Body", enemy.transform).AddComponent<EnemyRotator>().degeesPerSecond = 90;
        MartianEnemyController enemyController = enemy.AddComponent<MartianEnemyController>();
        enemyController.lifeBarTransform = SceneKit.Sprite("LifeBar", enemy.transform, 0, 0.6f).transform;
        enemyController.lifeBarTransform.localScale = new Vector3(0, 1, 1);
        enemyController.explodeEffectPrefab = SceneKit.Effect("EnemyExplosion");
        game.enemyPrefab = Host.Prefab(enemy);
        return game;
    }

    // A bar that grows along one axis (0 = x, 1 = y) from empty.
    private static Transform Bar(string name, float x, float y, int axis)
    {
        Transform bar = SceneKit.Sprite(name, null, x, y).transform;
        bar.localScale = axis == 0 ? new Vector3(0, 1, 1) : new Vector3(1, 0, 1);
        return bar;
    }

    // A tower prefab: no collider, so it does not catch the cell clicks while it follows the pointer.
    private static GameObject Tower(string name, float cost, float damage, float range)
    {
        TowerController tower = SceneKit.Sprite(name).AddComponent<TowerController>();
        tower.cost = cost;
        tower.damage = damage;
        tower.shotRange = range;
        tower.bulletPrefab = Host.Prefab(SceneKit.Sprite("Bullet"));
        return Host.Prefab(tower.gameObject);
    }
}
