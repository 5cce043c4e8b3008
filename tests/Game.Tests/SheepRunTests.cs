using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SheepRunTests
{
    [Fact]
    public void JumpingStonesAndSlidingUnderBranchesRunsToTheEnd()
    {
        var game = (SheepRun)Program.Start("SheepRun", 1);
        Transform track = Player.Find("Track").transform;
        var seen = new HashSet<Transform>();
        while (game.dieResult == null && Time.time < 30)
        {
            // An obstacle 2.5 units ahead of the sheep: jump a stone (W), slide under a branch (S).
            KeyCode? key = null;
            for (int i = 0; i < track.childCount; i++)
            {
                Transform item = track.GetChild(i);
                if (item.position.x < -3.5f && item.position.x > -4 && !item.name.StartsWith("coin") && seen.Add(item))
                    key = item.name.StartsWith("stone") ? KeyCode.W : KeyCode.S;
            }
            if (key != null)
                RunnerPlayer.Tap(key);
            else
                Host.Step(Host.FrameTime);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(-11.36f, game.wolf.position.x, 2);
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
