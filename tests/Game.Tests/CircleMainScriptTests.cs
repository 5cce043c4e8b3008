using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CircleMainScriptTests
{
    // Watches the circles and presses Jump as a circle reaches x 2.4 with a number the jump should
    // take; the limits are spoken, so they are read from the game.
    private static CircleMainScript Play(int seed, Func<int, int, int, bool> jumpThrough)
    {
        var game = (CircleMainScript)Program.Start("CircleMainScript", seed);
        int Limit(string name) => (int)typeof(CircleMainScript).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        Transform circle = Player.Find("CircleNumber").transform;
        for (int frame = 0; frame < 6000 && game.dieResult == null; frame++)
        {
            float x = circle.position.x;
            if (x > 2.3f && x <= 2.4f && jumpThrough(int.Parse(Player.Shows("Number")), Limit("MinIndex"), Limit("MaxIndex")))
                Host.PressButton("Jump");
            Host.Step(Host.FrameTime);
            Host.ReleaseButton("Jump");
        }
        return game;
    }

    [Fact]
    public void JumpingThroughTheNumbersBetweenTheLimitsWins()
    {
        CircleMainScript game = Play(2, (n, min, max) => min < n && n < max);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void JumpingThroughTheLimitsLoses()
    {
        CircleMainScript game = Play(2, (n, min, max) => n == min || n == max);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
