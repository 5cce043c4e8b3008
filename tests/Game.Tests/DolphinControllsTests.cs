/*
 * Plays DolphinControlls from seed 4. The winning test reads the named cell from the game's log
 * each round, clicks it and waits 7.2 s, five times in all. The losing test does nothing for 40
 * seconds and expects dieResult 0.
 */
using UnityEngine;
using Xunit;

public class DolphinControllsTests
{
    [Fact]
    public void SwimmingToEachNamedCellWins()
    {
        using var log = new GameLog();
        var game = (DolphinControlls)Program.Start("DolphinControlls", 4);
        Host.Step(0.1f);
        for (int round = 0; round < 5; round++)
        {
            // The cell the voice names, as the game logs it.
            Host.Click(Player.Find("Cell" + log.Last("Good cell coords: ").Replace(", ", "")));
            Host.Step(7.2f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void StayingInTheFishesWayLoses()
    {
        var game = (DolphinControlls)Program.Start("DolphinControlls", 4);
        // Forty seconds of play with no clicks at all leaves the dolphin wherever it starts.
        Host.Step(40f);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
