/*
 * Plays ParatroopersCalc by reading the digits shown on houses and astronauts, working out each
 * house's sum or difference, and clicking houses that do or don't match the astronaut in the sky.
 * One test expects a full win with three lives left; the other expects the wrong houses to cost
 * every life and end the game.
 */
using System.Linq;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class ParatroopersCalcTests
{
    // What an object shows, its visible digits and sign in order, e.g. "27-3" on a house or "24" on an astronaut.
    private static string Reads(GameObject go)
    {
        // Only leaf renderers carry a digit or sign, and their names are joined in the order
        // GetComponentsInChildren returns them.
        return string.Concat(go.GetComponentsInChildren<SpriteRenderer>().Where(r => r.transform.childCount == 0).Select(r => r.name));
    }

    private static int Value(string house)
    {
        string s = Reads(Player.Find(house));
        // The left operand is taken as exactly two characters with the sign at index 2, so "27-3"
        // gives 27 - 3 = 24.
        int left = int.Parse(s.Substring(0, 2)), right = int.Parse(s.Substring(3));
        return s[2] == '+' ? left + right : left - right;
    }

    // The houses whose result is (or is not) the number of the astronaut in the sky, below those still waiting above.
    private static string[] Houses(bool carried)
    {
        // Single fails unless exactly one astronaut lies between y -2 and 6.9, the one in the sky.
        GameObject astronaut = Enumerable.Range(0, 3).Select(i => Player.Find("Astronaut" + i))
            .Single(a => a.transform.position.y > -2 && a.transform.position.y < 6.9f);
        int number = int.Parse(Reads(astronaut));
        return Enumerable.Range(0, 4).Select(i => "House" + i).Where(h => (Value(h) == number) == carried).ToArray();
    }

    [Fact]
    public void ClickingTheHouseOfEachAstronautsNumberWins()
    {
        var game = (ParatroopersCalc)Program.Start("ParatroopersCalc", 1);
        Host.Step(1f);
        for (int landing = 0; landing < game.toAsk * game.astronautsPerRound; landing++)
        {
            Host.Click(Player.Find(Houses(true).Single()));
            Host.Step(4.5f);
        }
        Assert.Equal(DIE_FLAGS.COMPLETE_LEVEL, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ClickingTheOtherHousesCostsEveryLife()
    {
        var game = (ParatroopersCalc)Program.Start("ParatroopersCalc", 2);
        Host.Step(1f);
        foreach (string house in Houses(false))
        {
            Assert.Null(game.dieResult);
            Host.Click(Player.Find(house));
        }
        Assert.Equal(DIE_FLAGS.END_GAME, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
