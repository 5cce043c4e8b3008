/*
 * Plays the cake game by clicking ingredients that match the recipe card and then OK. Winning
 * follows every recipe for toAsk cakes with no life lost. Losing presses OK three times without
 * adding anything.
 */
using UnityEngine;
using Xunit;

public class MakeSomeCakeTests
{
    private static MakeSomeCake Begin(int seed)
    {
        var game = (MakeSomeCake)Program.Start("MakeSomeCake", seed);
        // The 1.2 second step lets the first recipe card appear before it is read.
        Host.Step(1.2f);
        return game;
    }

    [Fact]
    public void PuttingInWhatEachRecipeSaysWins()
    {
        MakeSomeCake game = Begin(1);
        Host.Click(Player.Find("Milk"));
        // Milk is clicked, then Reload, and the run is still expected to keep all three lives.
        Host.Click(Player.Find("Reload"));
        for (int cake = 0; cake < game.toAsk; cake++)
        {
            // The card reads like "2 Flour, 1 Egg, 1 Sugar".
            foreach (string part in Player.Shows("Recipe").Split(", "))
            {
                // For the part "2 Flour", n starts at 2, so the object named Flour is clicked
                // twice.
                for (int n = int.Parse(part.Split(' ')[0]); n > 0; n--)
                    Host.Click(Player.Find(part.Split(' ')[1]));
            }
            Host.Click(Player.Find("OK"));
            Host.Step(6f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void BakingWrongCakesCostsEveryLife()
    {
        MakeSomeCake game = Begin(1);
        for (int life = 0; life < 3; life++)
        {
            Assert.Null(game.dieResult);
            // OK is pressed without any ingredient, and each press is expected to cost one life.
            Host.Click(Player.Find("OK"));
            Host.Step(1f);
        }
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
