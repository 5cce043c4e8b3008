using System;
using UnityEngine;
using Xunit;

/// <summary>
/// What a player of the games steered by keys does: taps keys and waits for the moment to act.
/// </summary>
public static class RunnerPlayer
{
    // Runs the game frame by frame until the condition holds; fails if it does not within the time.
    public static void Until(Func<bool> condition, float seconds = 30)
    {
        for (float t = 0; !condition(); t += Host.FrameTime)
        {
            Assert.True(t < seconds, "waited too long");
            Host.Step(Host.FrameTime);
        }
    }

    // Holds a key (or the Jump button, as null) for the given time, then lets go.
    public static void Tap(KeyCode? key, float seconds = Host.FrameTime)
    {
        if (key == null) Host.PressButton("Jump"); else Host.Press(key.Value);
        Host.Step(seconds);
        if (key == null) Host.ReleaseButton("Jump"); else Host.Release(key.Value);
    }
}
