/*
 * Showing finds which of the four circles shows a given number. The winning test throws the
 * circles from 1 to 4 and checks one landing effect per throw and the stacked heights. The losing
 * test throws circle 2 first, three times.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TheColoredCirclesTests
{
    // The circle that shows the number n.
    private static GameObject Showing(int n)
    {
        // First throws if no circle shows n.
        return Player.Find("Circle" + Enumerable.Range(0, 4).First(i => Player.Shows("Circle" + i) == n.ToString()));
    }

    [Fact]
    public void ThrowingTheCirclesInOrderWins()
    {
        var game = (TheColoredCircles)Program.Start("TheColoredCircles", 1);
        Host.Step(1.6f);
        for (int n = 1; n <= 4; n++)
        {
            Host.Click(Showing(n));
            Host.Step(2.7f);
            // One throw: one landing effect.
            Assert.Single(Host.objects, o => o.Live && o.name == "GoodEffect(Clone)");
            Host.Step(2.3f);
        }
        Assert.Equal(1, game.dieResult);
        // The circles stack on the giraffe's back.
        Assert.Equal(new[] { 0.5, 1.5, 2.5, 3.5 }, Enumerable.Range(1, 4).Select(n => System.Math.Round(Showing(n).transform.position.y, 1)));
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void CirclesOutOfOrderCostEveryLife()
    {
        var game = (TheColoredCircles)Program.Start("TheColoredCircles", 1);
        Host.Step(1.6f);
        for (int life = 0; life < 3; life++)
        {
            Assert.Null(game.dieResult);
            Host.Click(Showing(2));
            Host.Step(2f);
        }
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
