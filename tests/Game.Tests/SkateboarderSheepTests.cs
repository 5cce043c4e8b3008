/*
 * Plays the two-word choice game using the index of the right word, read from the last "Good word
 * index: " entry in GameLog. The winning test clicks that Word for every question. The losing test
 * clicks the other word first and then the right one, for three questions.
 */
using UnityEngine;
using Xunit;

public class SkateboarderSheepTests
{
    [Fact]
    public void ClickingTheSpokenSideEveryTimeWins()
    {
        using var log = new GameLog();
        var game = (SkateboarderSheep)Program.Start("SkateboarderSheep", 1);
        Host.Step(0.1f);
        for (int q = 0; q < game.toAsk; q++)
        {
            Host.Click(Player.Find("Word" + log.Last("Good word index: ")));
            Host.Step(1f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.NotEqual(0f, game.sheepAngle);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void OneWrongSidePerQuestionCostsEveryLife()
    {
        using var log = new GameLog();
        var game = (SkateboarderSheep)Program.Start("SkateboarderSheep", 2);
        Host.Step(0.1f);
        for (int life = 0; life < 3; life++)
        {
            Assert.Null(game.dieResult);
            int good = int.Parse(log.Last("Good word index: "));
            // With two words the wrong index is 1 - good: 0 gives 1 and 1 gives 0.
            Host.Click(Player.Find("Word" + (1 - good)));
            Host.Click(Player.Find("Word" + good));
            Host.Step(1f);
        }
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
