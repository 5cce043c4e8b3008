/*
 * Plays the wolf-shooting game with simulated input. A shot means clicking a Shooter, moving the
 * pointer, then pressing and releasing over one frame. The winning test fires once per wolf pass,
 * and the reload test counts the objects tagged "ac" after repeated presses. The losing test never
 * shoots and lets the wolf take the whole flock.
 */
using UnityEngine;
using Xunit;

public class SheepShootTheWolfTests
{
    [Fact]
    public void HittingTheWolfOnEveryRunKeepsTheFlockUntilTheBarFills()
    {
        var game = (SheepShootTheWolf)Program.Start("SheepShootTheWolf", 1);
        Transform wolf = Player.Find("Wolf").transform;
        int shots = 0;
        // ready is set again only once the wolf is back beyond x 10. This gives each pass exactly
        // one shot, fired when the wolf first crosses below x 4.2.
        bool ready = true;
        while (game.dieResult == null && Time.time < 40)
        {
            if (wolf.position.x > 10)
                ready = true;
            if (ready && wolf.position.x < 4.2f)
            {
                // Shooters take turns, so each one's reload bar is full again; aim ahead of the wolf.
                ready = false;
                Host.Click(Player.Find("Shooter" + shots++ % 2));
                Host.MouseTo(new Vector3(wolf.position.x - 1.3f, 0, 0));
                Host.MouseDown();
                Host.Step(Host.FrameTime);
                Host.MouseUp();
            }
            Host.Step(Host.FrameTime);
        }
        Assert.Equal(1, game.dieResult);
        // Six shots means one per wolf pass until the bar fills; the flock keeps three sheep.
        Assert.Equal(6, shots);
        Assert.Equal(3, Player.Find("Flock").transform.childCount);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void AShooterThrowsAgainOnlyWhenItsBarHasReloaded()
    {
        Program.Start("SheepShootTheWolf", 1);
        Host.Step(1);
        for (int sheep = 0; sheep < 2; sheep++)
        {
            // Three presses 0.3 s apart, aimed straight ahead, away from the wolf.
            Host.Click(Player.Find("Shooter" + sheep));
            Host.MouseTo(new Vector3(-3, sheep == 0 ? -3 : 3, 0));
            for (int press = 0; press < 3; press++)
            {
                Host.MouseDown();
                Host.Step(Host.FrameTime);
                Host.MouseUp();
                Host.Step(0.3f);
            }
            // A single live "ac" object after three presses 0.3 s apart shows that only one throw
            // got through before the bar reloaded. The 1.5 s pause lets it reload before the next
            // sheep.
            Assert.Single(GameObject.FindGameObjectsWithTag("ac"));
            Host.Step(1.5f);
        }
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void AWolfNeverShotStealsTheWholeFlock()
    {
        var game = (SheepShootTheWolf)Program.Start("SheepShootTheWolf", 1);
        Host.Step(27);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Player.Find("Flock").transform.childCount);
        Assert.Equal(0, Host.Exceptions);
    }
}
