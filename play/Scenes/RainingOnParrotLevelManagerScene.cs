using System.Linq;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Parrot shelter, two levels (rain, then snow): the parrot sits at (0, -3) under the sky, the icons
/// at the bottom right give the items, the cloud crosses from x -8 to 8 at y 4.5.
/// </summary>
public static class RainingOnParrotLevelManagerScene
{
    private static readonly string[] Items = { "Plank", "Umbrella", "Leaf" };

    public static MonoBehaviour Build()
    {
        SceneKit.MainCamera();
        RainingOnParrotLevelManager game = SceneKit.Make("RainingOnParrotLevelManager").AddComponent<RainingOnParrotLevelManager>();
        game.lifeHUD = SceneKit.Lives(3);
        game.clickFX = SceneKit.Clip("clickFX");
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.replayButton = SceneKit.Clickable("Replay", null, 7, 4.5f);
        // Items are boards the falling bullets stop on; they hang on the pointer until dropped.
        GameObject[] items = Items.Select(name => Host.Prefab(Body(SceneKit.Sprite(name), new Vector2(3, 0.3f), true))).ToArray();
        GameObject rain = Body(SceneKit.Sprite("Raindrop"), new Vector2(0.3f, 0.3f), false);
        GameObject snow = Body(SceneKit.Sequence("Drop", null, 0, 0, "Raindrop", "Snowflake").gameObject, new Vector2(0.3f, 0.3f), false);
        rain.tag = snow.tag = "bullet";
        game.levels = new[] { Level("Level1", 2, items, Host.Prefab(rain), false), Level("Level2", 3, items, Host.Prefab(snow), true) };
        return game;
    }

    private static GameObject Body(GameObject go, Vector2 size, bool kinematic)
    {
        go.AddComponent<BoxCollider2D>().size = size;
        go.AddComponent<Rigidbody2D>().isKinematic = kinematic;
        return go;
    }

    private static RainingOnParrot Level(string name, int icons, GameObject[] items, GameObject bullet, bool snow)
    {
        GameObject root = SceneKit.Make(name);
        RainingOnParrot level = root.AddComponent<RainingOnParrot>();
        // The sky is in front (z -1), so the pointer finds it and not the item it carries; a trigger,
        // so the items fall through it.
        level.clickableBG = SceneKit.Make("Sky", root.transform, 0, 1);
        level.clickableBG.transform.position = new Vector3(0, 1, -1);
        BoxCollider2D sky = level.clickableBG.AddComponent<BoxCollider2D>();
        sky.size = new Vector2(12, 6);
        sky.isTrigger = true;
        level.clickableBGController = level.clickableBG.AddComponent<ClickableBGController>();
        level.iconsToClick = new ObjectSequence[icons];
        level.iconControllers = new IconController[icons];
        for (int i = 0; i < icons; i++)
        {
            ObjectSequence icon = SceneKit.Sequence("Icon" + i, root.transform, 3 + 2 * i, -4.5f, Items);
            icon.gameObject.AddComponent<BoxCollider2D>();
            icon.setCurrentChildIndex(i);
            level.iconsToClick[i] = icon;
            level.iconControllers[i] = icon.gameObject.AddComponent<IconController>();
            level.iconControllers[i].thisObjectSequence = icon;
        }
        BlinkingArrow arrow = SceneKit.Make("Arrow", root.transform, 1, -4.5f).AddComponent<BlinkingArrow>();
        arrow.arrowSequence = SceneKit.Sequence("ArrowBlink", arrow.transform, 1, -4.5f, "ArrowOn", "ArrowOff");
        arrow.blinkInterval = 0.5f;
        level.itemPrefabs = items;
        level.parrot = SceneKit.Sprite("Parrot", root.transform, 0, -3);
        level.parrot.AddComponent<BoxCollider2D>();
        level.parrotSpriteRenderer = level.parrot.GetComponent<SpriteRenderer>();
        level.cloudTransform = SceneKit.Sprite("Cloud", root.transform, -8, 4.5f).transform;
        level.bulletPrefab = bullet;
        level.cloudXToMoveTo = 8;
        level.cloudMoveSpeed = 4;
        level.isSnowBullet = snow;
        Host.Prefab(root);
        return level;
    }
}
