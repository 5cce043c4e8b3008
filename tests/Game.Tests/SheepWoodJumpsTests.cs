/*
 * Count steps frame by frame, gathering every object tagged sheep until the game sets WoodClick.
 * It drops the objects tagged before it started, so only this round's newcomers are counted, by
 * their White or Black name prefix. Answer clicks a group and then the log numbered with the
 * count. The winning test answers every round right, including one replayed with Reload. The
 * losing test makes one wrong group pick and two wrong logs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SheepWoodJumpsTests
{
    // Watches the sheep that come to jump until the groups can be picked: how many white and black.
    private static (int white, int black) Count(SheepWoodJumps game)
    {
        var before = GameObject.FindGameObjectsWithTag("sheep");
        var seen = new HashSet<GameObject>();
        do
        {
            Host.Step(Host.FrameTime);
            seen.UnionWith(GameObject.FindGameObjectsWithTag("sheep"));
        }
        while (!game.WoodClick && Time.time < 200);
        seen.ExceptWith(before);
        return (seen.Count(s => s.name.StartsWith("White")), seen.Count(s => s.name.StartsWith("Black")));
    }

    private static void Answer(string group, int count)
    {
        Host.Click(Player.Find(group));
        Host.Click(Player.Find("Log" + count));
    }

    [Fact]
    public void CountingEveryRoundRightWins()
    {
        var game = (SheepWoodJumps)Program.Start("SheepWoodJumps", 2);
        (int white, int black) first = Count(game);
        Host.Click(Player.Find("Reload"));
        // Reload replays the same sheep, so a second watch must give the same counts.
        Assert.Equal(first, Count(game));
        Answer("WhiteGroup", first.white);
        // After the white answer the sheep are watched again until WoodClick, and the black group
        // gets the new black count.
        Answer("BlackGroup", Count(game).black);
        for (int round = 0; round < 3; round++)
        {
            (int white, int black) = Count(game);
            Answer("WhiteGroup", white);
            Host.Step(0.6f);
            Answer("BlackGroup", black);
        }
        Host.Step(0.5f);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void AWrongGroupAndTwoWrongLogsLose()
    {
        var game = (SheepWoodJumps)Program.Start("SheepWoodJumps", 2);
        int white = Count(game).white;
        Host.Click(Player.Find("BlackGroup"));
        Host.Step(1.2f);
        Assert.Equal("AppleOnHead", Player.Shows("SleepingSheep"));
        // white % 9 + 1 differs from white for any count 1 to 9: 4 gives 5 and 9 gives 1. The next
        // click's (white + 1) % 9 + 1 gives 6 for 4, another wrong log.
        Answer("WhiteGroup", white % 9 + 1);
        Host.Click(Player.Find("Log" + ((white + 1) % 9 + 1)));
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
