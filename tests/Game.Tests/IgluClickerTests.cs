/*
 * Plays the brick sorting game by clicking a brick and then a target. The nine targets sit in
 * three groups of three, one group under each shown letter. One test puts every brick in a free
 * target under its letter, and the other keeps dropping on a target of the wrong letter until the
 * lives run out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class IgluClickerTests
{
    private static IgluClicker Begin(int seed)
    {
        var game = (IgluClicker)Program.Start("IgluClicker", seed);
        Host.Step(0.1f);
        return game;
    }

    [Fact]
    public void SortingEveryBrickUnderItsLetterWins()
    {
        IgluClicker game = Begin(3);
        // The first character of each shown letter is compared with the first character of each
        // brick's picture.
        string[] letters = Enumerable.Range(0, 3).Select(i => Player.Shows("Letter" + i)).ToArray();
        var free = new List<int>(Enumerable.Range(0, 9));
        for (int k = 0; k < 9; k++)
        {
            char letter = Player.Shows("Brick" + k)[0];
            // Target t belongs to letter t / 3, so targets 3 to 5 sit under Letter1; taking from
            // the free list keeps two bricks off the same target.
            int target = free.First(t => letters[t / 3][0] == letter);
            free.Remove(target);
            Host.Click(Player.Find("Brick" + k));
            Host.Click(Player.Find("Target" + target));
            Host.Step(1f);
        }
        Host.Step(2f);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
        Assert.True(Player.Find("Built0").activeSelf);
    }

    [Fact]
    public void WrongTargetsCostEveryLife()
    {
        IgluClicker game = Begin(5);
        string[] letters = Enumerable.Range(0, 3).Select(i => Player.Shows("Letter" + i)).ToArray();
        char letter = Player.Shows("Brick0")[0];
        // The first target whose group letter differs from Brick0's letter is chosen.
        int wrong = Enumerable.Range(0, 9).First(t => letters[t / 3][0] != letter);
        // The brick is clicked only once, so the test expects it to stay picked after each wrong
        // drop.
        Host.Click(Player.Find("Brick0"));
        for (int life = 0; life < 3; life++)
        {
            Assert.Null(game.dieResult);
            Host.Click(Player.Find("Target" + wrong));
        }
        Host.Step(0.5f);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
