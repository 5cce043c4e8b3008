using System.Reflection;
using UnityEngine;
using Xunit;

public class DolphinControllsTests
{
    // The cell the voice names (it is heard, not shown).
    private static string Named(DolphinControlls game)
    {
        object Field(string name) => typeof(DolphinControlls).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        return "Cell" + Field("currentGoodI") + Field("currentGoodJ");
    }

    [Fact]
    public void SwimmingToEachNamedCellWins()
    {
        var game = (DolphinControlls)Program.Start("DolphinControlls", 4);
        Host.Step(0.1f);
        for (int round = 0; round < 5; round++)
        {
            Host.Click(Player.Find(Named(game)));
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
        Host.Step(40f);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
