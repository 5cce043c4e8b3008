/*
 * Plays CabRide from a fixed seed. Begin starts the game and waits 4.5 s, and Seat then reads the
 * home the cab shows and picks a seat by whether its animal matches that home. One test clicks a
 * matching seat five times, stepping six seconds after each, and expects dieResult 1 with all
 * three lives. The other clicks wrong seats until the lives run out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CabRideTests
{
    private static CabRide Begin(int seed)
    {
        var game = (CabRide)Program.Start("CabRide", seed);
        Host.Step(4.5f);
        return game;
    }

    // The first seat whose animal does (right) or does not live in the home the parked cab shows.
    private static GameObject Seat(bool right)
    {
        // Removes "Home" from the shown name to get the animal kind, so a home shown as "XHome" is
        // matched against animals shown as "X".
        string kind = Player.Shows("Home").Replace("Home", "");
        // Checks the seats Animal0 to Animal4 in order; First throws if none of them fits, which
        // fails the test.
        return Enumerable.Range(0, 5).Select(i => Player.Find("Animal" + i)).First(seat => (Player.Shows(seat.name) == kind) == right);
    }

    [Fact]
    public void TakingEveryCalledAnimalHomeWins()
    {
        CabRide game = Begin(1);
        for (int question = 0; question < 5; question++)
        {
            Assert.Null(game.dieResult);
            Host.Click(Seat(true));
            Host.Step(6f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void WrongAnimalsCostEveryLife()
    {
        CabRide game = Begin(2);
        GameObject wrong = Seat(false);
        Host.Click(wrong);
        // A second click on the same wrong seat costs no extra life, as the following assertion of
        // 2 lives shows.
        Host.Click(wrong);
        Assert.Equal(2, game.lifeHUD._currentLifes);
        // Seat(true) is read again for each candidate. Take(2) picks two further wrong seats, and
        // together with the first wrong seat they take all three lives.
        foreach (GameObject seat in Enumerable.Range(0, 5).Select(i => Player.Find("Animal" + i)).Where(s => s != wrong && s != Seat(true)).Take(2))
            Host.Click(seat);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
