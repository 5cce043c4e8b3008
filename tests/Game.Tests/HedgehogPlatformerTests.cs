/*
 * Plays the hedgehog runner through the Host, holding right and jumping with RunnerPlayer whenever
 * the hedgehog comes within two units of a hazard edge. The edges are read from the colliders in
 * the scene, so the tests follow the level layout instead of fixed coordinates. The tests cover
 * three cases: a clean run to the last checkpoint, repeated deaths after the checkpoint until all
 * lives are gone, and a walk off a ledge where jumping in mid-air does nothing.
 */
using UnityEngine;
using Xunit;

public class HedgehogPlatformerTests
{
    private static HedgehogPlatformer Begin(int seed)
    {
        var game = (HedgehogPlatformer)Program.Start("HedgehogPlatformer", seed);
        // Half a second lets the scene load and the hedgehog settle before any input.
        Host.Step(0.5f);
        return game;
    }

    // Where a box shown on the screen begins (side -1) or ends (side 1).
    private static float Edge(string name, int side)
    {
        GameObject go = Player.Find(name);
        // Half the collider width is added to or taken from the centre; a box at x 10 with width 4
        // gives 8 for side -1 and 12 for side 1.
        return go.transform.position.x + side * go.GetComponent<BoxCollider2D>().size.x / 2;
    }

    [Fact]
    public void JumpingTheSpikesAndGapsReachesTheLastCheckpoint()
    {
        HedgehogPlatformer game = Begin(1);
        Transform hedgehog = Player.Find("Hedgehog").transform;
        // These are the start of each spike and the end of each platform, where a gap begins, in
        // the order the hedgehog reaches them.
        float[] hazards = { Edge("Spike1", -1), Edge("Platform1", 1), Edge("Platform2", 1), Edge("Spike2", -1) };
        RunnerPlayer.Tap(KeyCode.RightArrow, 0.1f);
        foreach (float edge in hazards)
        {
            // The jump starts two units before the edge, which gives it room to clear the hazard.
            RunnerPlayer.Until(() => hedgehog.position.x >= edge - 2);
            RunnerPlayer.Tap(null);
        }
        Host.Step(2);
        Assert.Equal(1, game.dieResult);
        // All three lives are left, so no hazard was touched on the way.
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void FallingAfterTheCheckpointRevivesThereUntilTheLivesRunOut()
    {
        HedgehogPlatformer game = Begin(2);
        GameObject hedgehog = Player.Find("Hedgehog");
        float checkpoint = Player.Find("Checkpoint1").transform.position.x;
        RunnerPlayer.Tap(KeyCode.RightArrow, 0.1f);
        // Only the first two hazards are jumped, so the run is lost somewhere past the checkpoint.
        foreach (float edge in new[] { Edge("Spike1", -1), Edge("Platform1", 1) })
        {
            RunnerPlayer.Until(() => hedgehog.transform.position.x >= edge - 2);
            RunnerPlayer.Tap(null);
        }
        // Each pass waits for the hedgehog to be deactivated and checks that one more life is
        // gone; at zero no revival follows.
        for (int life = 2; life >= 0; life--)
        {
            RunnerPlayer.Until(() => !hedgehog.activeSelf);
            Assert.Equal(life, game.lifeHUD._currentLifes);
            if (life == 0)
                break;
            RunnerPlayer.Until(() => hedgehog.activeSelf);
            // The revival places him exactly at the checkpoint's x, not back at the start.
            Assert.Equal(checkpoint, hedgehog.transform.position.x);
            // Right is tapped again after each revival so that he runs on into the next loss.
            RunnerPlayer.Tap(KeyCode.RightArrow, 0.1f);
        }
        Host.Step(0.5f);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void WalkingOffALedgeGivesNoJumpInTheAir()
    {
        HedgehogPlatformer game = Begin(1);
        GameObject hedgehog = Player.Find("Hedgehog");
        RunnerPlayer.Tap(KeyCode.RightArrow, 0.1f);
        RunnerPlayer.Until(() => hedgehog.transform.position.x >= Edge("Spike1", -1) - 2);
        RunnerPlayer.Tap(null);
        // No jump at the end of the first platform: he drops off it, and Jump while falling does nothing.
        RunnerPlayer.Until(() => hedgehog.transform.position.y < -1.6f);
        // Jump is pressed while he is falling, below y -1.6, where it is expected to have no
        // effect.
        RunnerPlayer.Tap(null);
        RunnerPlayer.Until(() => !hedgehog.activeSelf);
        // He is still short of where Platform2 starts, so nothing lifted him out of the gap.
        Assert.True(hedgehog.transform.position.x < Edge("Platform2", -1), "jumped out of the gap");
        Assert.Equal(2, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
