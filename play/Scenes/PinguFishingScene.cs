using UnityEngine;

/// <summary>
/// Fishing from the ice: the line hangs from x 0, y 14 with the hook 10 below. A click drops it; on the
/// way up three fish cross at y -2, 0 and 2 and the hook, steered toward the pointer, catches them.
/// </summary>
public static class PinguFishingScene
{
    public static MonoBehaviour Build()
    {
        SceneKit.MainCamera();
        PinguFishing game = SceneKit.Make("PinguFishing").AddComponent<PinguFishing>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.clickFX = SceneKit.Clip("clickFX");
        game.goodEffectPrefab = SceneKit.Effect("GoodEffect");
        game.badEffectPrefab = SceneKit.Effect("BadEffect");
        game.fishingLine = SceneKit.Sprite("FishingLine", null, 0, 14).transform;
        game.fishingLineController = game.fishingLine.gameObject.AddComponent<FishingLineController>();
        game.fishingLineController.length = 10;
        game.hook = SceneKit.Box("Hook", game.fishingLine, 0, 4, 0.6f, 0.6f, true);
        IceKit.Body(game.hook, RigidbodyType2D.Kinematic);
        game.fishingLineBottomY = 5.64f;
        game.fishingLineMoveTime = 3;
        game.basket = SceneKit.Sprite("Basket", null, 6, 4.5f).transform;
        game.numberOfFishToAsk = 5;
        game.maxFishPositionInBasket = 0.4f;
        game.pinguHead = SceneKit.Sequence("PinguHead", null, -3, 5, "idle");
        game.spawnPoints = new Transform[6];
        for (int i = 0; i < 6; i++)
            game.spawnPoints[i] = SceneKit.Make("Spawn" + i, null, i % 2 == 0 ? -7 : 7, -2 + 2 * (i / 2)).transform;
        GameObject fish = SceneKit.Make("Fish");
        fish.tag = "fish";
        FishController controller = fish.AddComponent<FishController>();
        controller.goodFish = SceneKit.Box("fish_good", fish.transform, 0, 0, 1, 0.6f, true);
        controller.badFish = SceneKit.Box("fish_bad", fish.transform, 0, 0, 1, 0.6f, true);
        game.fishPrefab = Host.Prefab(fish);
        return game;
    }
}
