using UnityEngine;
using Xunit;

public class SevenSeasTests
{
    // Holds an arrow key for the given time, as the arrow keys steer the boat.
    private static void Steer(KeyCode key, float seconds)
    {
        RunnerPlayer.Tap(key, seconds);
        Host.Step(Host.FrameTime);
    }

    [Fact]
    public void DodgingEveryRockToTheEndOfTheVoyageWins()
    {
        var game = (SevenSeas)Program.Start("SevenSeas", 1);
        Host.Step(2f);
        Steer(KeyCode.UpArrow, 0.4f);     // out of the way of Rock0 (lane 0)
        Host.Step(4.6f);
        Steer(KeyCode.DownArrow, 0.8f);   // past Rock1 (lane 2) and Rock2 (lane 0) in lane -2
        Host.Step(5.7f);
        Steer(KeyCode.UpArrow, 0.4f);     // Rock3 comes in lane -2
        Host.Step(2.1f);
        Steer(KeyCode.UpArrow, 0.4f);     // Rock4 comes in lane 0
        Assert.Null(game.dieResult);
        Host.Step(6f);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(100f, game.progressBar.precentage);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void StayingInTheMiddleLaneLoses()
    {
        var game = (SevenSeas)Program.Start("SevenSeas", 1);
        Host.Step(25f);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
