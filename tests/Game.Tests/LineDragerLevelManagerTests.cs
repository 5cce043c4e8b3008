/*
 * Plays the path drawing game by dragging two handles with the mouse onto the level's coins and
 * then pressing start. Winning does this on both levels and keeps three lives; losing presses
 * start three times with the paths left as they are.
 */
using UnityEngine;
using Xunit;

public class LineDragerLevelManagerTests
{
    // Drags a handle onto a point with the mouse.
    private static void Drag(string handle, Vector3 to)
    {
        Host.MouseTo(Player.Find(handle).transform.position);
        // The mouse goes down over the handle and is held for one frame so the press registers
        // before it moves.
        Host.MouseDown();
        Host.Step(Host.FrameTime);
        Host.MouseTo(to);
        // A tenth of a second at the target lets the handle follow before the button is released.
        Host.Step(0.1f);
        Host.MouseUp();
        Host.Step(Host.FrameTime);
    }

    [Fact]
    public void PathsThroughTheCoinsWinBothLevels()
    {
        var game = (LineDragerLevelManager)Program.Start("LineDragerLevelManager", 1);
        Host.Step(0.1f);
        for (int level = 0; level < 2; level++)
        {
            Drag("Handle0", Player.Find("Coin0").transform.position);
            Drag("Handle1", Player.Find("Coin1").transform.position);
            Host.Click(Player.Find("StartButton"));
            // The 9.5 seconds give the run time to end before the next level's handles are used.
            Host.Step(9.5f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void StraightPathsIntoTheRockLose()
    {
        var game = (LineDragerLevelManager)Program.Start("LineDragerLevelManager", 1);
        Host.Step(0.1f);
        for (int life = 0; life < 3; life++)
        {
            Assert.Null(game.dieResult);
            Host.Click(Player.Find("StartButton"));
            // Each start without dragging costs a life within six seconds; three starts lose the
            // game.
            Host.Step(6f);
        }
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
