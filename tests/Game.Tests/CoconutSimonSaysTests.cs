/*
 * Plays CoconutSimonSays. Knocked tells whether a coconut currently shows a sprite named Knock….
 * Watch waits for the Replay object to go away, then records each coconut whose knock appears
 * until Replay is back. That recorded sequence is then replayed by clicks, or deliberately got
 * wrong.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoconutSimonSaysTests
{
    private static bool Knocked(int i)
    {
        return Player.Find("Coconut" + i).GetComponentsInChildren<SpriteRenderer>().Any(r => r.name.StartsWith("Knock"));
    }

    // Watches the birds frame by frame from when the replay button goes until it is back; returns
    // the coconuts knocked.
    private static List<int> Watch()
    {
        // First waits, for up to 100 frames, for Replay to disappear, so that watching starts with
        // the birds' turn.
        for (int frame = 0; frame < 100 && GameObject.Find("Replay") != null; frame++)
            Host.Step(Host.FrameTime);
        var seen = new List<int>();
        // Takes a snapshot of all ten coconuts first, so a knock already showing is not counted as
        // new.
        bool[] was = Enumerable.Range(0, 10).Select(Knocked).ToArray();
        // Gives up after 1000 frames even if Replay never comes back.
        for (int frame = 0; frame < 1000 && GameObject.Find("Replay") == null; frame++)
        {
            Host.Step(Host.FrameTime);
            for (int i = 0; i < 10; i++)
            {
                bool now = Knocked(i);
                // Only the change from not knocked to knocked counts. A coconut that stays knocked
                // for several frames is recorded once, and if it is knocked again later it is
                // recorded again.
                if (now && !was[i])
                    seen.Add(i);
                was[i] = now;
            }
        }
        return seen;
    }

    [Fact]
    public void RepeatingEverySequenceWins()
    {
        var game = (CoconutSimonSays)Program.Start("CoconutSimonSays", 1);
        // The sequence lengths expected for the five rounds, checked against what Watch saw before
        // each replay.
        int[] lengths = { 2, 2, 3, 3, 3 };
        foreach (int length in lengths)
        {
            List<int> sequence = Watch();
            Assert.Equal(length, sequence.Count);
            foreach (int i in sequence)
                Host.Click(Player.Find("Coconut" + i));
        }
        // Waits 1.5 s after the last click before reading the result.
        Host.Step(1.5f);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHud._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void WrongCoconutsCostEveryLife()
    {
        var game = (CoconutSimonSays)Program.Start("CoconutSimonSays", 2);
        List<int> sequence = Watch();
        // Clicks the first three coconuts that are not the first one shown, and expects these
        // three wrong clicks to end the game with dieResult 0.
        foreach (int i in Enumerable.Range(0, 10).Where(i => i != sequence[0]).Take(3))
            Host.Click(Player.Find("Coconut" + i));
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
