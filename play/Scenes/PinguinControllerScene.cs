using UnityEngine;

/// <summary>
/// Ice jumping: the penguin stays at x -4 while the level (six floes over the water, with letter circles)
/// slides left under it. Good circles hang over the gaps, bad ones over the floes.
/// </summary>
public static class PinguinControllerScene
{
    public static MonoBehaviour Build()
    {
        GameObject pingu = SceneKit.Box("Pingu", null, -4, 1, 1, 1);
        pingu.GetComponent<SpriteRenderer>().enabled = false;
        IceKit.Body(pingu, RigidbodyType2D.Dynamic);
        pingu.AddComponent<SmartPinguinScript>();
        PinguinController game = pingu.AddComponent<PinguinController>();
        game.head = SceneKit.Sequence("Head", pingu.transform, -4, 1.3f, "idle", "happy", "hurt");
        game.body = SceneKit.Sequence("Body", pingu.transform, -4, 1, "stand", "duck", "jump");
        game.head.setCurrentChildIndex(0);
        game.body.setCurrentChildIndex(0);
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.RangeVelocity = 6;
        game.bar = SceneKit.Bar();
        game.SplashEffect = SceneKit.Effect("Splash");
        game.whaleColl = SceneKit.Make("Whale", null, -4, -8);
        SceneKit.Sprite("Jaw0", game.whaleColl.transform, -4.5f, -8).transform.rotation = Quaternion.Euler(0, 0, -30);
        SceneKit.Sprite("Jaw1", game.whaleColl.transform, -3.5f, -8).transform.rotation = Quaternion.Euler(0, 0, 30);
        game.whiteBG = SceneKit.Sprite("WhiteBG", null, 0, 0);
        game.whiteBG.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        SceneKit.Box("whaterCollider", null, 0, -5, 40, 1);
        // The level slides 3 units a second; the floes are 6 to 14 long with gaps of 2, a good circle over each gap.
        game.platform = IceKit.Mover("Level", "MAIN_MOVE", new Vector3(-44, 0, 0), 44 / 3f, game.End_Game).transform;
        float[] floes = { -8, 2, 4, 10, 12, 18, 20, 26, 28, 34, 36, 50 };
        for (int i = 0; i < floes.Length / 2; i++)
        {
            float left = floes[2 * i], right = floes[2 * i + 1];
            SceneKit.Box("icePart" + i, game.platform, (left + right) / 2, -2.5f, right - left, 1);
            if (i > 0)
                Circle("Circle" + (2 * i - 1), game.platform, left - 1, "good_" + (char)('A' + i));
            if (i > 0 && i < 5)
                Circle("Circle" + 2 * i, game.platform, (left + right) / 2, "bad_" + (char)('P' + i));
        }
        WaterMoveScript water = SceneKit.Make("Water").AddComponent<WaterMoveScript>();
        water.waterTop = IceKit.Wave("WaterTop", 2);
        water.waterBottom = IceKit.Wave("WaterBottom", 2);
        water.instancePosition = SceneKit.Make("WaterTopStart", null, 20, -4.5f);
        water.bottomInstancePosition = SceneKit.Make("WaterBottomStart", null, 20, -5.5f);
        SceneKit.Sprite("Zzz", null, 7, 3).AddComponent<SleepyPingu>().time = 1;
        return game;
    }

    // A letter circle: a trigger whose child sequence shows the letter, named good_ or bad_.
    private static void Circle(string name, Transform level, float x, string letter)
    {
        GameObject circle = SceneKit.Make(name, level, x, 1);
        circle.AddComponent<CircleCollider2D>().isTrigger = true;
        SceneKit.Sequence("Letter" + name.Substring(6), circle.transform, x, 1, letter);
    }
}
