/*
 * Plays the fishing game by steering the hook with the mouse and dropping the line with periodic
 * clicks. The same loop wins by chasing good fish or loses by chasing bad ones, and it runs until
 * the game ends or 3000 frames pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PinguFishingTests
{
    // Drops the line whenever it is up and steers the hook, toward the next good fish above it or away
    // from the next bad one, until the game ends.
    private static PinguFishing Fish(int seed, bool good)
    {
        var game = (PinguFishing)Program.Start("PinguFishing", seed);
        Transform hook = Player.Find("Hook").transform;
        for (int frame = 0; frame < 3000 && game.dieResult == null; frame++)
        {
            // A click every 25 frames drops the line again whenever it is up; the release after
            // each frame keeps every click short.
            if (frame % 25 == 0)
                Host.MouseDown();
            Host.Step(Host.FrameTime);
            Host.MouseUp();
            // The next fish is the lowest one whose collider is enabled and which sits no more
            // than 0.3 below the hook.
            Collider2D next = GameObject.FindGameObjectsWithTag("fish").Select(f => f.GetComponentInChildren<Collider2D>())
                .Where(c => c != null && c.enabled && c.transform.position.y > hook.position.y - 0.3f)
                .OrderBy(c => c.transform.position.y).FirstOrDefault();
            if (next != null)
            {
                float x = next.transform.position.x;
                // The mouse goes to the wanted kind of fish, or three units to the far side of any
                // other fish.
                Host.MouseTo(new Vector3(next.name == (good ? "fish_good" : "fish_bad") ? x : x > hook.position.x ? x - 3 : x + 3, 0, 0));
            }
        }
        return game;
    }

    [Fact]
    public void CatchingFiveGoodFishWins()
    {
        PinguFishing game = Fish(5, true);
        Assert.Equal(1, game.dieResult);
        // Five or more caught fish are expected in the basket.
        Assert.True(game.basket.childCount >= 5);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void CatchingThreeBadFishLoses()
    {
        PinguFishing game = Fish(5, false);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
