using UnityEngine;
using Xunit;

public class SheepRunTests
{
    [Fact]
    public void JumpingStonesAndSlidingUnderBranchesRunsToTheEnd()
    {
        var game = (SheepRun)Program.Start("SheepRun", 1);
        Transform track = Player.Find("Track").transform;
        while (game.dieResult == null && Time.time < 30)
        {
            // An obstacle 1.5 to 2.5 units ahead of the sheep: jump a stone (W), slide under a branch
            // (S); the key is pressed again until the sheep, done with its last move, takes it.
            KeyCode? key = null;
            for (int i = 0; i < track.childCount; i++)
            {
                Transform item = track.GetChild(i);
                if (item.position.x < -3.5f && item.position.x > -4.5f && !item.name.StartsWith("coin"))
                    key = item.name.StartsWith("stone") ? KeyCode.W : KeyCode.S;
            }
            if (key != null)
                RunnerPlayer.Tap(key);
            Host.Step(Host.FrameTime);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(-11.36f, game.wolf.position.x, 2);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void PressingDownWhileStillJumpingDoesNotLetAStonePassUnhit()
    {
        var game = (SheepRun)Program.Start("SheepRun", 1);
        GameObject stone = Player.Find("stone0");
        // Jump too early: the jump is over before the stone comes; S in the air must not take the
        // sheep off the ground as well.
        RunnerPlayer.Until(() => stone.transform.position.x < 1.5f);
        RunnerPlayer.Tap(KeyCode.W);
        Host.Step(0.8f);
        RunnerPlayer.Tap(KeyCode.S);
        RunnerPlayer.Until(() => stone.transform.position.x < -7.5f);
        Assert.False(stone.activeSelf);
        Assert.Equal(-11.36f + 3.41f / 7, game.wolf.position.x, 2);
        Assert.Null(game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void RunningIntoTheObstaclesLetsTheWolfCatchTheSheep()
    {
        var game = (SheepRun)Program.Start("SheepRun", 1);
        Host.Step(20);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(-7.95f, game.wolf.position.x, 2);
        Assert.Equal(0, Host.Exceptions);
    }
}
