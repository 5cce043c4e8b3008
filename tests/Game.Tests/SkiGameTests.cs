/*
 * Steers the skier with a held arrow key to 2 units on the side each of six flags shows. After
 * each flag it waits until that flag is level with or above the skier, then checks for a win with
 * full lives. Skiing straight on for 15 s must lose.
 */
using UnityEngine;
using Xunit;

public class SkiGameTests
{
    [Fact]
    public void PassingEveryFlagOnItsArrowSideWins()
    {
        var game = (SkiGame)Program.Start("SkiGame", 1);
        Transform skier = Player.Find("Skier").transform;
        for (int i = 0; i < 6; i++)
        {
            Transform flag = Player.Find("Flag" + i).transform;
            // For example, a flag at x 1 showing Left gives a goal of -1.
            float goal = flag.position.x + (Player.Shows("Flag" + i) == "Left" ? -2 : 2);
            KeyCode key = goal < skier.position.x ? KeyCode.LeftArrow : KeyCode.RightArrow;
            Host.Press(key);
            RunnerPlayer.Until(() => key == KeyCode.LeftArrow ? skier.position.x <= goal : skier.position.x >= goal);
            Host.Release(key);
            RunnerPlayer.Until(() => flag.position.y >= skier.position.y);
        }
        Host.Step(3);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void SkiingStraightIntoThreeFlagsLoses()
    {
        var game = (SkiGame)Program.Start("SkiGame", 1);
        Host.Step(15);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
