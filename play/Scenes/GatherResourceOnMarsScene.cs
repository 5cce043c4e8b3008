/*
 * Builds the Mars mining game. For each of three lanes it makes a clickable mountain with a mine
 * controller, a middle point and a factory with its bar. It also creates a bad-robot prefab with a
 * spawn point on the right, and a robot factory on the left that holds the good-robot prefab and
 * three parking spots. One good robot is placed ready at the start.
 */
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Mining on Mars: three mountains at the top, three factories with their bars at the bottom, the
/// road between them where the bad robots drive from the right to the robot factory on the left.
/// </summary>
public static class GatherResourceOnMarsScene
{
    public static MonoBehaviour Build()
    {
        const int count = 3;
        GatherResourceOnMars game = SceneKit.Make("GatherResourceOnMars").AddComponent<GatherResourceOnMars>();
        game.goodEffectPrefab = SceneKit.Effect("GoodEffect");
        game.explodeEffectPrefab = SceneKit.Effect("Explosion");
        game.mountains = new GameObject[count];
        game.mountainMineControllers = new MartianMountainController[count];
        game.middlePoints = new Transform[count];
        game.factoryTransforms = new Transform[count];
        game.factoryBarTransforms = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            // The lanes sit at x = -4, 0 and 4.
            float x = -4 + i * 4;
            game.mountains[i] = SceneKit.Clickable("Mountain" + i, null, x, 3.5f);
            game.mountainMineControllers[i] = game.mountains[i].AddComponent<MartianMountainController>();
            game.middlePoints[i] = SceneKit.Make("MiddlePoint" + i, null, x, 0).transform;
            game.factoryTransforms[i] = SceneKit.Sprite("Factory" + i, null, x, -3.5f).transform;
            // Each bar is a child of its factory and sits one unit below it.
            game.factoryBarTransforms[i] = SceneKit.Sprite("FactoryBar" + i, game.factoryTransforms[i], x, -4.5f).transform;
        }
        // The tower is a sequence with a single frame, TowerTop.
        game.tower = SceneKit.Sequence("Tower", null, -8, 3.5f, "TowerTop");
        game.tower.gameObject.AddComponent<BoxCollider2D>();

        GameObject badRobot = SceneKit.Sprite("BadRobot");
        // The wheel child spins at 180 degrees per second.
        SceneKit.Sprite("Wheel", badRobot.transform).AddComponent<EnemyRotator>().degeesPerSecond = 180;
        badRobot.AddComponent<BadRobotController>().lifeBar = SceneKit.Sprite("LifeBar", badRobot.transform, 0, 0.6f).transform;
        // The object passed through Host.Prefab is what gets stored as the prefab.
        game.badRobotPrefab = Host.Prefab(badRobot);
        game.badRobotSpawnPoint = SceneKit.Make("BadRobotSpawn", null, 9, 0).transform;

        FactoryController factory = SceneKit.Sprite("RobotFactory", null, -8, 0).AddComponent<FactoryController>();
        factory.mainScript = game;
        factory.goodRobotPositions = new Transform[count];
        for (int i = 0; i < count; i++)
            factory.goodRobotPositions[i] = SceneKit.Make("Parking" + i, null, -8 + i * 1.5f, -2).transform;
        game.goodRobotFactory = factory.transform;
        game.goodRobotFactoryLifeBar = SceneKit.Sprite("RobotFactoryBar", factory.transform, -8, 1).transform;
        // The factory's life bar starts at zero width.
        game.goodRobotFactoryLifeBar.localScale = new Vector3(0, 1, 1);
        factory.goodRobotPrefab = Host.Prefab(Robot("GoodRobot", -8, 0));
        // The first good robot stands at (-6.5, -2), the position of Parking1.
        game.firstGoodRobot = Robot("GoodRobot", -6.5f, -2);
        return game;
    }

    // A good robot that can be picked, with the load it carries: nothing, or the ore of mountain 0..2.
    private static GameObject Robot(string name, float x, float y)
    {
        GameObject robot = SceneKit.Clickable(name, null, x, y);
        // Cargo index 0 means empty, and indices 1 to 3 hold the ore of mountains 0 to 2.
        ObjectSequence cargo = SceneKit.Sequence("Cargo", robot.transform, x, y + 0.5f, "Nothing", "Ore0", "Ore1", "Ore2");
        // Every robot starts with no cargo.
        cargo.setCurrentChildIndex(0);
        robot.AddComponent<GoodRobotController>().cargo = cargo;
        return robot;
    }
}
