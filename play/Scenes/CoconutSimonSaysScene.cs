using UnityEngine;

/// <summary>
/// Simon says: ten coconuts in a row (Coconut0..9), a big bird at each end that knocks on them
/// (the left one on Coconut0..4, the right one on Coconut5..9) and the replay button (Replay).
/// A knocked or tapped coconut shows a Knock overlay.
/// </summary>
public static class CoconutSimonSaysScene
{
    public static MonoBehaviour Build()
    {
        CoconutSimonSays game = SceneKit.Make("CoconutSimonSays").AddComponent<CoconutSimonSays>();
        game.maxDificulty = 3;
        game.currentCount = 2;
        game.stepDificultyAfter = 3;
        game.lifeHud = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.clickFX = SceneKit.Clip("clickFX");
        game.allCoconuts = new Coconut[10];
        for (int i = 0; i < game.allCoconuts.Length; i++)
        {
            float x = i < 5 ? -7 + i * 1.5f : 1 + (i - 5) * 1.5f;
            GameObject go = SceneKit.Clickable("Coconut" + i, null, x, 0);
            Coconut coconut = go.AddComponent<Coconut>();
            coconut.overlays = new[] { SceneKit.Sprite("Knock0", go.transform, x, 0), SceneKit.Sprite("Knock1", go.transform, x, 0) };
            foreach (GameObject overlay in coconut.overlays)
                overlay.SetActive(false);
            game.allCoconuts[i] = coconut;
        }
        game.leftBigBird = SceneKit.Sprite("LeftBird", null, -8, 3);
        game.leftBigBirdRotator = SceneKit.Make("LeftRotator", game.leftBigBird.transform, -8, 2.5f);
        game.rightBigBird = SceneKit.Sprite("RightBird", null, 8, 3);
        game.rightBigBirdRotator = SceneKit.Make("RightRotator", game.rightBigBird.transform, 8, 2.5f);
        game.replayButton = SceneKit.Clickable("Replay", null, 0, -3);
        return game;
    }
}
