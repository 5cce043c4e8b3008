/*
 * Plays CircleMainScript by watching the CircleNumber object. Play steps one frame at a time and
 * taps Jump when the circle passes x 2.4 with a number the given rule accepts, reading the two
 * limits from the game's log. The tests check a win with all lives when the rule takes numbers
 * strictly between the limits, and a loss when it takes the limits themselves. A separate test
 * checks that the dolphin returns to its swimming pose after one jump.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CircleMainScriptTests
{
    // Watches the circles and presses Jump as a circle reaches x 2.4 with a number the jump should
    // take; the limits are spoken, so they are read from the line the game logs.
    private static CircleMainScript Play(int seed, Func<int, int, int, bool> jumpThrough)
    {
        using var log = new GameLog();
        var game = (CircleMainScript)Program.Start("CircleMainScript", seed);
        int[] Limits()
        {
            string said = log.Last("Numere mai m");
            // Splits the logged line on spaces and colons and keeps only the words that parse as
            // whole numbers, in the order they appear.
            int[] n = said.Split(' ', ':').Where(w => int.TryParse(w, out _)).Select(int.Parse).ToArray();
            // Limits()[0] is passed on as min and Limits()[1] as max. The numbers keep their
            // logged order when the rest of the line starts with "ari" and are reversed otherwise.
            return said.StartsWith("ari") ? n : n.Reverse().ToArray();
        }
        Transform circle = Player.Find("CircleNumber").transform;
        // Stops after 6000 frames or as soon as dieResult is set, whichever comes first.
        for (int frame = 0; frame < 6000 && game.dieResult == null; frame++)
        {
            float x = circle.position.x;
            // The window 2.3 < x ≤ 2.4 is 0.1 wide, so a circle moving less than 0.1 per frame
            // lands in it at least once. Limits is read again from the log at each check.
            if (x > 2.3f && x <= 2.4f && jumpThrough(int.Parse(Player.Shows("Number")), Limits()[0], Limits()[1]))
                RunnerPlayer.Tap(null);
            else
                Host.Step(Host.FrameTime);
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
    public void TheDolphinSwimsBackUprightAfterAJump()
    {
        Program.Start("CircleMainScript", 2);
        Transform circle = Player.Find("CircleNumber").transform;
        Transform dolphin = Player.Find("Delfin").transform;
        RunnerPlayer.Until(() => circle.position.x <= 2.4f);
        RunnerPlayer.Tap(null);
        Host.Step(3f);
        // This is an exact float comparison: after three seconds the dolphin must sit exactly at
        // (-2, -2.5, 0).
        Assert.Equal(new Vector3(-2, -2.5f, 0), dolphin.position);
        Assert.Equal("Swim", Player.Shows("Delfin"));
        // eulerAngles wraps into 0..360, so an upright dolphin reads 0 here, not 360.
        Assert.Equal(0f, dolphin.eulerAngles.z);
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
