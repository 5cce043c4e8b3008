using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GatherResourceOnMarsTests
{
    private static GatherResourceOnMars Begin(int seed)
    {
        var game = (GatherResourceOnMars)Program.Start("GatherResourceOnMars", seed);
        Host.Step(0.1f);
        return game;
    }

    private static float Bar(string name)
    {
        return Player.Find(name).transform.localScale.x;
    }

    [Fact]
    public void SendingIdleRobotsToTheFullestFactoryWins()
    {
        GatherResourceOnMars game = Begin(1);
        var seen = new Dictionary<GameObject, Vector3>();
        for (int look = 0; look < 120 && game.dieResult == null; look++)
        {
            float[] bars = Enumerable.Range(0, 3).Select(i => Bar("FactoryBar" + i)).ToArray();
            foreach (GameObject robot in game.goodRobots.Where(r => r != null).ToList())
            {
                // A robot standing still, not mining at a mountain, waits for an order.
                Vector3 at = robot.transform.position;
                bool still = seen.TryGetValue(robot, out Vector3 before) && Vector3.Distance(before, at) < 0.01f;
                seen[robot] = at;
                if (!still || game.mountains.Any(m => Vector3.Distance(m.transform.position, at) < 0.01f) || bars.Max() <= 0)
                    continue;
                int fullest = System.Array.IndexOf(bars, bars.Max());
                bars[fullest] -= 0.5f;
                Host.Click(robot);
                Host.Click(Player.Find("Mountain" + fullest));
            }
            Host.Step(0.5f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(0, Bar("FactoryBar" + i)));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ARobotLostWhilePickedLeavesTheOthersFreeToPick()
    {
        Begin(3);
        Host.Step(10.2f);
        // Sent to the far mountain, the first robot crosses the road as the first bad robot comes.
        GameObject first = Player.Find("GoodRobot");
        Host.Click(first);
        Host.Click(Player.Find("Mountain2"));
        Host.Step(0.4f);
        // Picked again on its way, it meets the bad robot, and both are destroyed.
        Host.Click(first);
        Host.Step(0.8f);
        Assert.True(first == null);
        // The robot the factory parked meanwhile can still be picked and sent to mine.
        Host.Click(Player.Find("GoodRobot(Clone)"));
        Host.Click(Player.Find("Mountain0"));
        Host.Step(6f);
        Assert.Equal(0.75f, Bar("FactoryBar0"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void FiveBadRobotsReachingTheRobotFactoryLose()
    {
        GatherResourceOnMars game = Begin(2);
        Host.Step(50f);
        Assert.Null(game.dieResult);
        Host.Step(7f);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(1, Bar("RobotFactoryBar"));
        Assert.Equal(0, Host.Exceptions);
    }
}
