using UnityEngine;

/// <summary>
/// Counting: sheep (WhiteSheep, BlackSheep) come in at the left and jump the Fence one a second. Above
/// are the two groups (WhiteGroup, BlackGroup), below the number logs Log1..Log9 (faded out until a
/// group is picked). A wrong answer drops an apple on the sleeping sheep at the right. Reload replays
/// the jumps.
/// </summary>
public static class SheepWoodJumpsScene
{
    public static MonoBehaviour Build()
    {
        SheepWoodJumps game = SceneKit.Make("SheepWoodJumps").AddComponent<SheepWoodJumps>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.goodEffect = SceneKit.Effect("GoodEffect");
        game.badSheepEffect = SceneKit.Effect("WakeEffect");
        game.sheepWoods = new[] { SceneKit.Clickable("WhiteGroup", null, -3, 3.5f), SceneKit.Clickable("BlackGroup", null, 2, 3.5f) };
        game.NumberWoods = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            GameObject log = SceneKit.Clickable("Log" + (i + 1), null, -8 + 2 * i, -4);
            log.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            log.GetComponent<BoxCollider2D>().enabled = false;
            SceneKit.Sprite("Highlight", log.transform, -8 + 2 * i, -4).SetActive(false);
            game.NumberWoods[i] = log;
        }

        // The sleeping sheep: asleep, or woken with the apple that hit it.
        game.SleepingSheep = SceneKit.Make("SleepingSheep", null, 7, -1.5f);
        game.SleepingSheep.AddComponent<BoxCollider2D>();
        SceneKit.Sprite("Asleep", game.SleepingSheep.transform, 7, -1.5f);
        GameObject woken = SceneKit.Sprite("Woken", game.SleepingSheep.transform, 7, -1.5f);
        SceneKit.Sprite("AppleOnHead", woken.transform, 7, -1);
        woken.SetActive(false);
        // The apple falls on the sheep's edge, so it glances off and falls out of the picture.
        game.apple = SceneKit.Make("AppleTree", null, 7.95f, 2.5f);
        GameObject apple = SceneKit.Sprite("Apple");
        apple.tag = "enemy";
        apple.AddComponent<BoxCollider2D>();
        apple.AddComponent<Rigidbody2D>();
        apple.AddComponent<DestroyApple>();
        game.AppleClone = Host.Prefab(apple);

        CloudSheepJump jumps = SceneKit.Make("Meadow").AddComponent<CloudSheepJump>();
        jumps.Sheeps = new[] { JumpingSheep("WhiteSheep"), JumpingSheep("BlackSheep") };
        jumps.InstancePosition = SceneKit.Make("SheepGate", null, -9, -1.5f).transform;
        jumps.jumpBarrier = SceneKit.Box("Fence", null, -5, -1.5f, 1, 1, true);
        jumps.endJumpPosition = SceneKit.Make("Landing", null, 0, -1.5f).transform;
        jumps.nextPosition = SceneKit.Make("Pasture", null, 4, -1.5f).transform;
        jumps.sheep = game;
        game.sheep = jumps;

        ReloadBtn reload = SceneKit.Clickable("Reload", null, 8, 4).AddComponent<ReloadBtn>();
        reload.sheep = jumps;
        reload.sh = game;
        jumps.rell = reload;
        game.rell = reload;
        return game;
    }

    private static GameObject JumpingSheep(string name)
    {
        GameObject go = SceneKit.Sprite(name);
        go.tag = "sheep";
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        return Host.Prefab(go);
    }
}
