/*
 * Plays FishMainScript from seed 4. Looks describes each fish by the names of its sprites, leaving
 * out the face sprites "smile" and "ouch". The winning test clicks, in each of three rounds, the
 * one fish whose looks no other fish shares. The losing test clicks every fish that shares its
 * looks with another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FishMainScriptTests
{
    // What a fish looks like: its shape, pattern and colour, without its face.
    private static string Looks(GameObject fish)
    {
        // Without the face sprites left out, two matching fish showing different expressions would
        // look different to this comparison.
        return string.Join(" ", fish.GetComponentsInChildren<SpriteRenderer>().Select(r => r.name).Where(n => n != "smile" && n != "ouch"));
    }

    [Fact]
    public void ClickingTheOddFishEveryRoundWins()
    {
        var game = (FishMainScript)Program.Start("FishMainScript", 4);
        for (int round = 0; round < 3; round++)
        {
            Host.Step(2.6f);
            GameObject[] fish = GameObject.FindGameObjectsWithTag("fish");
            Assert.Equal(4, fish.Length);
            // Single also asserts that exactly one of the four fish is unique.
            Host.Click(fish.Single(f => fish.Count(g => Looks(g) == Looks(f)) == 1));
            Host.Step(5f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ClickingThreeOrdinaryFishLoses()
    {
        var game = (FishMainScript)Program.Start("FishMainScript", 4);
        Host.Step(2.6f);
        GameObject[] fish = GameObject.FindGameObjectsWithTag("fish");
        // With the same seed and the same 2.6 s wait as the winning test, this clicks every fish
        // except the odd one.
        foreach (GameObject same in fish.Where(f => fish.Count(g => Looks(g) == Looks(f)) > 1))
            Host.Click(same);
        Host.Step(1f);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
