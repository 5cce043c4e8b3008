using System.Linq;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Cab ride: five animals waiting in a row at the bottom; the cab comes in from the top left, shows
/// the home it drives to and a voice names the animal that called it.
/// </summary>
public static class CabRideScene
{
    private static readonly string[] Kinds = { "Dog", "Cat", "Cow", "Pig", "Duck", "Horse" };

    public static MonoBehaviour Build()
    {
        CabRide game = SceneKit.Make("CabRide").AddComponent<CabRide>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.speechFX = Kinds.Select(kind => SceneKit.Clip("Say" + kind)).ToArray();
        game.relistenBtn = SceneKit.Clickable("Relisten", null, 8, 4);
        game.badEffectPrefab = SceneKit.Effect("BadEffect");
        game.animals = new ObjectSequence[5];
        for (int i = 0; i < game.animals.Length; i++)
        {
            GameObject seat = SceneKit.Make("Animal" + i, null, -8 + i * 4, -4);
            foreach (string kind in Kinds)
                SceneKit.Clickable(kind, seat.transform, -8 + i * 4, -4);
            game.animals[i] = seat.AddComponent<ObjectSequence>();
        }

        GameObject cabObject = SceneKit.Sprite("Cab");
        Cab cab = cabObject.AddComponent<Cab>();
        cabObject.transform.position = cab.topPosition;
        Vector3 p = cab.topPosition;
        cab.animals = SceneKit.Sequence("Passenger", cabObject.transform, p.x, p.y + 1, Kinds);
        cab.homes = SceneKit.Sequence("Home", cabObject.transform, p.x, p.y + 2, Kinds.Select(kind => kind + "Home").ToArray());
        cab.sadFace = SceneKit.Sprite("SadFace", cabObject.transform, p.x + 1, p.y + 1);
        cab.sadFace.SetActive(false);
        game.cab = cab;
        return game;
    }
}
