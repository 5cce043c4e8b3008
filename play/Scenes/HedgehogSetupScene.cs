/*
 * Builds the season-runner scene: a road, a hedgehog with physics and child pose sprites, a
 * HedgehogSetup holding the HUD, sounds and effects, and a SetSeasonObjects wired to the same
 * hedgehog, black background and season sequences. Each of the four season tracks gets a linear
 * DOTweenAnimation whose completion calls setup.TweenComplete. Spring's track carries four slots,
 * and each slot holds one item set per season with its colliders disabled. The other tracks carry
 * a rock, a log and a rock. Build returns the HedgehogSetup.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Season runner: the hedgehog stays at x = -5 on the road while each season's track moves left
/// under it. Spring brings four item slots (Slot0..3); Summer a rock, Autumn a log, Winter a rock.
/// </summary>
public static class HedgehogSetupScene
{
    /// <summary>
    /// Index i here matches Items[i], tracks[i], lengths[i] and child i of the SeasonsBg sequence,
    /// so the order must stay the same in all of them.
    /// </summary>
    public static readonly string[] Seasons = { "Spring", "Summer", "Autumn", "Winter" };

    // The items of each season, in the order of Seasons.
    public static readonly string[][] Items =
    {
        new[] { "Tulip", "Snowdrop", "Bee", "Nest" },
        new[] { "Sun", "Watermelon", "Cherries", "IceCream" },
        new[] { "Leaf", "Acorn", "Mushroom", "Chestnut" },
        new[] { "Snowflake", "Snowman", "Mitten", "Sled" },
    };

    public static MonoBehaviour Build()
    {
        RunnerKit.Box("Road", "road", 0, -2.5f, 30, 1);
        GameObject blackBG = SceneKit.Sprite("BlackBG");
        // Alpha 0 hides the black background at the start; the same object is handed to both hog
        // and setup.
        blackBG.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        GameObject hedgehog = SceneKit.Make("Hedgehog", null, -5, 0);
        hedgehog.AddComponent<Rigidbody2D>();
        hedgehog.AddComponent<BoxCollider2D>();
        GameObject running = SceneKit.Sprite("Running", hedgehog.transform, -5, 0);
        running.AddComponent<Animator>();
        running.AddComponent<BoxCollider2D>().isTrigger = true;
        SceneKit.Sprite("Shadow", hedgehog.transform, -5, 0);
        SceneKit.Sprite("Ducking", hedgehog.transform, -5, 0).SetActive(false);
        SceneKit.Sprite("Crashed", hedgehog.transform, -5, 0).SetActive(false);

        HedgehogSetup hog = hedgehog.AddComponent<HedgehogSetup>();
        hog.lifeHUD = SceneKit.Lives(3);
        hog.goodFX = SceneKit.Clip("goodFX");
        hog.badFX = SceneKit.Clip("badFX");
        hog.RangeVelocity = 6;
        hog.rotationAngle = 20;
        hog.blackBG = blackBG;
        hog.goodEffect = SceneKit.Effect("GoodEffect");
        hog.badEffect = SceneKit.Effect("BadEffect");

        SetSeasonObjects setup = SceneKit.Make("SeasonSetup").AddComponent<SetSeasonObjects>();
        setup.hog = hog;
        setup.hedgehog = hedgehog;
        setup.BlackBG = blackBG;
        setup.delay = 1;
        setup.Map = SceneKit.Make("Map").AddComponent<IndexMap>();
        setup.bar = SceneKit.Bar();
        setup.SeasonsBg = SceneKit.Sequence("SeasonsBg", null, 0, 0, Seasons);
        // The background starts on child 0, Spring, the first entry of Seasons.
        setup.SeasonsBg.setCurrentChildIndex(0);

        // Each season's track moves left by its length; its end starts the next season.
        GameObject seasons = SceneKit.Make("Seasons");
        // Durations are length / 4, so every track moves at 4 units per second: Spring's 28 units
        // take 7 s, and each 12-unit track takes 3 s.
        float[] lengths = { 28, 12, 12, 12 };
        Transform[] tracks = new Transform[Seasons.Length];
        for (int i = 0; i < Seasons.Length; i++)
        {
            tracks[i] = SceneKit.Make(Seasons[i] + "Track", seasons.transform).transform;
            DOTweenAnimation move = tracks[i].gameObject.AddComponent<DOTweenAnimation>();
            // All four tweens share the id "MAIN_MOVE", and every one of them calls the same
            // TweenComplete, so setup has to work out which season comes next.
            move.id = "MAIN_MOVE";
            move.endValueV3 = new Vector3(-lengths[i], 0, 0);
            move.duration = lengths[i] / 4;
            move.easeType = Ease.Linear;
            move.onComplete.AddListener(setup.TweenComplete);
        }
        // This chained assignment makes setup.Seasons and hog.Season one ObjectSequence on the
        // root whose children are the four tracks.
        setup.Seasons = hog.Season = seasons.AddComponent<ObjectSequence>();
        hog.Season.setCurrentChildIndex(0);

        // The slot count is a fixed 4 and does not depend on Seasons.Length.
        setup.seasonObjects = new ObjectSequence[4];
        for (int i = 0; i < 4; i++)
        {
            // Slots hang only under Spring's track, 6 apart: Slot0 at x 0, Slot3 at x 18, all at y
            // -1.5.
            GameObject slot = SceneKit.Make("Slot" + i, tracks[0], i * 6, -1.5f);
            for (int s = 0; s < Seasons.Length; s++)
            {
                // Each slot gets Set0..Set3, one per season, and each set holds that season's four
                // items; every item gets a trigger circle that starts disabled.
                ObjectSequence set = SceneKit.Sequence("Set" + s, slot.transform, i * 6, -1.5f, Items[s]);
                foreach (GameObject item in set.children)
                {
                    CircleCollider2D circle = item.AddComponent<CircleCollider2D>();
                    circle.isTrigger = true;
                    circle.enabled = false;
                }
            }
            // The slot's ObjectSequence is added only after its four sets exist.
            setup.seasonObjects[i] = slot.AddComponent<ObjectSequence>();
        }
        // rock1 goes on Summer's track and rock2 on Winter's, and only these two are made triggers
        // and handed to setup; the Log on Autumn's track is tagged "obstacles" and is kept by
        // nothing here.
        setup.rocks = new[] { Obstacle("rock1", "Untagged", tracks[1]), Obstacle("rock2", "Untagged", tracks[3]) };
        setup.rocks[0].GetComponent<BoxCollider2D>().isTrigger = setup.rocks[1].GetComponent<BoxCollider2D>().isTrigger = true;
        Obstacle("Log", "obstacles", tracks[2]);
        return hog;
    }

    private static Transform Obstacle(string name, string tag, Transform track)
    {
        // Every obstacle is a 1x1 box at x 4, y -1.5 under its track.
        return RunnerKit.Box(name, tag, 4, -1.5f, 1, 1, track).transform;
    }
}
