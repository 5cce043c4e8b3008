/*
 * Plays the penguin circle game: one test jumps into each circle whose letter begins with "good"
 * and expects the gaps crossed with full lives, and the other stands still and expects three falls
 * into the water.
 */
using UnityEngine;
using Xunit;

public class PinguinControllerTests
{
    [Fact]
    public void JumpingIntoEveryGoodCircleCrossesTheGapsAndWins()
    {
        var game = (PinguinController)Program.Start("PinguinController", 2);
        for (int i = 1; i < 10; i++)
        {
            // Only circles 1 to 9 with a letter starting "good" are jumped into; any others are
            // passed over.
            if (!Player.Shows("Letter" + i).StartsWith("good"))
                continue;
            Transform circle = Player.Find("Circle" + i).transform;
            RunnerPlayer.Until(() => circle.position.x - game.transform.position.x <= 2);
            // Half a second of Jump lands him in the circle, which is expected to be switched off.
            RunnerPlayer.Tap(null, 0.5f);
            Assert.False(circle.gameObject.activeSelf);
        }
        Host.Step(4);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void StandingStillFallsIntoTheWaterThreeTimesAndLoses()
    {
        var game = (PinguinController)Program.Start("PinguinController", 2);
        // Thirty seconds with no input gives three falls into the water.
        Host.Step(30);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
