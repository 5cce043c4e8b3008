using DG.Tweening;
using EduUtils.Events;
using UnityEngine;

/// <summary>
/// Runner: the sheep stands at x -6 with the wolf behind it; the track of stones (low: jump), branches
/// (high: slide) and coins (low: take) slides left past it, carried by the "MAIN_MOVE" tween whose end
/// is the end of the run.
/// </summary>
public static class SheepRunScene
{
    // s stone, b branch, c coin; one item every 5 units, the track moves 5 units a second.
    private const string Items = "scbsbcsbscbsbcs";

    public static MonoBehaviour Build()
    {
        SheepRun game = SceneKit.Make("SheepRun").AddComponent<SheepRun>();
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.goodEffectPrefab = SceneKit.Effect("CoinEffect");
        game.badEffectPrefab = SceneKit.Effect("HitEffect");
        game.bar = SceneKit.Bar();

        // Upper collider first, lower second; a jump drops the lower, a slide the upper.
        GameObject sheep = SceneKit.Sprite("Sheep", null, -6, 0);
        sheep.AddComponent<BoxCollider2D>().offset = new Vector2(0, 0.5f);
        sheep.AddComponent<BoxCollider2D>().offset = new Vector2(0, -0.5f);
        sheep.AddComponent<Rigidbody2D>().isKinematic = true;
        game.sheep = sheep.AddComponent<Animator>();
        sheep.AddComponent<ArbitraryEvent>();

        GameObject wolf = SceneKit.Sprite("Wolf", null, -11.36f, 0);
        wolf.AddComponent<Animator>();
        game.wolf = wolf.transform;

        GameObject track = SceneKit.Make("Track");
        for (int i = 0; i < Items.Length; i++)
        {
            string kind = Items[i] == 's' ? "stone" : Items[i] == 'b' ? "branch" : "coin";
            SceneKit.Box(kind + i, track.transform, 4 + 5 * i, Items[i] == 'b' ? 0.7f : -0.7f, 1, 0.6f, true);
        }
        DOTweenAnimation run = track.AddComponent<DOTweenAnimation>();
        run.id = "MAIN_MOVE";
        run.endValueV3 = new Vector3(-12 - 5 * Items.Length, 0, 0);
        run.duration = (12 + 5 * Items.Length) / 5f;
        run.easeType = Ease.Linear;
        run.onComplete.AddListener(game.doneRun);
        return game;
    }
}
