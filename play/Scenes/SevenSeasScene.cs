using DG.Tweening;
using EduUtils.Characters;
using UnityEngine;

/// <summary>
/// Boat voyage: the sea with its rocks sails left past the boat for 20 s (the "main_mover" tween);
/// the boat changes lane (y -2, 0, 2) with the arrow keys.
/// </summary>
public static class SevenSeasScene
{
    // Rock positions on the sea; a rock reaches the boat (x -6) after (x + 6) / 2 seconds.
    private static readonly Vector2[] Rocks = { new Vector2(4, 0), new Vector2(12, 2), new Vector2(18, 0), new Vector2(24, -2), new Vector2(30, 0) };

    public static MonoBehaviour Build()
    {
        // The voyage tween is made first, so it exists when the game's Start looks for it.
        GameObject sea = SceneKit.Make("Sea");
        for (int i = 0; i < Rocks.Length; i++)
        {
            GameObject rock = SceneKit.Sprite("Rock" + i, sea.transform, Rocks[i].x, Rocks[i].y);
            SceneKit.Make("Reef", rock.transform, Rocks[i].x, Rocks[i].y).AddComponent<BoxCollider2D>().isTrigger = true;
        }
        DOTweenAnimation voyage = sea.AddComponent<DOTweenAnimation>();
        voyage.id = "main_mover";
        voyage.endValueV3 = new Vector3(-40, 0, 0);
        voyage.duration = 20;
        voyage.easeType = Ease.Linear;

        SevenSeas game = SceneKit.Make("SevenSeas").AddComponent<SevenSeas>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.badEffectPrefab = SceneKit.Effect("Splash");
        game.progressBar = SceneKit.Bar();
        GameObject boat = SceneKit.Sprite("Boat", null, -6, 0);
        boat.AddComponent<BoxCollider2D>();
        boat.AddComponent<Rigidbody2D>().isKinematic = true;
        game.boat = boat.AddComponent<ArrowKeyMover>();
        voyage.onComplete.AddListener(game.tweenDone);
        return game;
    }
}
