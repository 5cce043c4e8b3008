using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Diagrams: a picture on the board, three diagram slots under it and the fire at the side.
/// The slot whose diagram matches the picture goes into the fire.
/// </summary>
public static class SchemeScriptScene
{
    private static readonly string[] Things =
    {
        "Battery", "Bulb", "Switch", "Bell", "Motor", "Fan", "Heater", "Kettle",
        "Radio", "Lamp", "Fridge", "Toaster", "Drill", "Clock", "Iron",
    };

    public static MonoBehaviour Build()
    {
        SchemeScript game = SceneKit.Make("SchemeScript").AddComponent<SchemeScript>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.goodEffect = SceneKit.Effect("GoodEffect").gameObject;
        GameObject board = SceneKit.Sprite("Board", null, 0, 3);
        game.Images = SceneKit.Sequence("Picture", board.transform, 0, 3, Things);
        game.fire = SceneKit.Make("Fire", null, 7, 2).AddComponent<ParticleSystem>();
        game.graphicSchemes = new GameObject[3];
        game.Capsule = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            game.graphicSchemes[i] = SceneKit.Clickable("Slot" + i, null, -4 + i * 4, -2);
            game.Capsule[i] = SceneKit.Sequence("Diagram", game.graphicSchemes[i].transform, -4 + i * 4, -2, Things);
        }
        game.ToAsk = 5;
        return game;
    }
}
