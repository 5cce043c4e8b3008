using UnityEngine;

/// <summary>
/// Two corridors, one above the other. The boy runs right along the upper one, drops down the
/// shaft at its right end onto the maze mark, which turns him left along the lower one to the End.
/// Each corridor has a hazard on the floor and one on the ceiling; the two buttons flip gravity.
/// </summary>
public static class BoyRunnScene
{
    public static MonoBehaviour Build()
    {
        // Upper corridor: floor top y = 0, ceiling y = 3; lower corridor: floor top -4, ceiling -1.
        RunnerKit.Box("UpperFloor", "Untagged", -1, -0.5f, 18, 1);
        RunnerKit.Box("UpperCeiling", "Untagged", 0, 3.5f, 22, 1);
        RunnerKit.Box("ShaftWall", "Untagged", 10.5f, -0.5f, 1, 7);
        RunnerKit.Box("LowerFloor", "Untagged", 0, -4.5f, 20, 1);
        RunnerKit.Box("FloorHazard1", "route", -4, 0.5f, 1, 1);
        RunnerKit.Box("CeilingHazard1", "route", 2, 2.5f, 1, 1);
        RunnerKit.Box("FloorHazard2", "route", 2, -3.5f, 1, 1);
        RunnerKit.Box("CeilingHazard2", "route", -3, -1.5f, 1, 1);
        GameObject[] checkPoints = { Mark("checkpoint0", -9, 1.5f, 1, 3), Mark("checkpoint1", 6, -2.5f, 1, 3) };
        Mark("maze", 9, -3.5f, 2, 1);
        Mark("End", -8, -2.5f, 1, 3);

        GameObject boy = SceneKit.Sprite("Boy", null, -9, 0.5f);
        boy.AddComponent<Animator>();
        boy.AddComponent<Rigidbody2D>();
        boy.AddComponent<BoxCollider2D>();
        BoyRunn game = boy.AddComponent<BoyRunn>();
        game.speed = 4;
        game.gravityUpIndex = -20;
        game.gravityDownIndex = 20;
        game.checkPoints = checkPoints;
        game.lifeHud = SceneKit.Lives(3);
        game.bzzEffect = SceneKit.Effect("BzzEffect");
        game.badFX = SceneKit.Clip("badFX");
        game.clickFX = SceneKit.Clip("clickFX");
        // buttons[0] puts him on the floor, buttons[1] on the ceiling; one is shown at a time.
        game.buttons = new[] { Button("FloorButton", -2), Button("CeilingButton", 2) };
        game.buttons[0].SetActive(false);

        CameraController cameraController = SceneKit.MainCamera(-6, 1, -10).gameObject.AddComponent<CameraController>();
        cameraController.player = boy.transform;
        cameraController.minX = -6;
        cameraController.maxX = 6;
        cameraController.minY = -2;
        cameraController.maxY = 1;
        return game;
    }

    // A trigger the boy passes through, found by its name.
    private static GameObject Mark(string name, float x, float y, float w, float h)
    {
        return SceneKit.Box(name, null, x, y, w, h, true);
    }

    private static GameObject Button(string name, float x)
    {
        GameObject button = SceneKit.Clickable(name, null, x, -8);
        SceneKit.Sprite("Arrow", button.transform, x, -8);
        return button;
    }
}
