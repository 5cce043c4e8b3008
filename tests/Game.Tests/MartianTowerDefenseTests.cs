using UnityEngine;
using Xunit;

public class MartianTowerDefenseTests
{
    private static MartianTowerDefense Begin(int seed)
    {
        var game = (MartianTowerDefense)Program.Start("MartianTowerDefense", seed);
        Host.Step(0.1f);
        return game;
    }

    private static void Round(params string[] buys)
    {
        for (int i = 0; i < buys.Length; i += 2)
        {
            Host.Click(Player.Find(buys[i]));
            Host.Click(Player.Find(buys[i + 1]));
        }
        Host.Click(Player.Find("StartButton"));
        Host.Step(12f);
    }

    [Fact]
    public void TowersAlongThePathHoldFiveRounds()
    {
        MartianTowerDefense game = Begin(1);
        Host.Click(Player.Find("soldier1"));
        Host.Click(Player.Find("Cell_9_7"));
        Host.Click(Player.Find("soldier1"));
        Host.Click(Player.Find("Cell_9_5"));
        // A third tower beside the city would wall it in: refused, the tower stays on the pointer.
        Host.Click(Player.Find("soldier1"));
        Host.Click(Player.Find("Cell_8_6"));
        Assert.Equal(0, Player.Find("Cell_8_6").transform.childCount);
        Host.Click(Player.Find("Cell_5_7"));
        Assert.Equal(1, Player.Find("Cell_5_7").transform.childCount);
        Round("soldier1", "Cell_3_5");
        Round("soldier2", "Cell_2_7", "soldier1", "Cell_6_5", "soldier1", "Cell_1_5");
        Round("soldier2", "Cell_4_7", "soldier2", "Cell_7_5");
        Round("soldier2", "Cell_3_7", "soldier2", "Cell_7_7");
        Round("soldier2", "Cell_4_5", "soldier2", "Cell_6_7");
        Assert.Equal(1, game.dieResult);
        Assert.Equal(0, Player.Find("CityBar").transform.localScale.x);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void TenEnemiesReachingTheCityLose()
    {
        MartianTowerDefense game = Begin(2);
        Round();
        Round();
        Assert.Null(game.dieResult);
        Round();
        Assert.Equal(0, game.dieResult);
        Assert.Equal(1, Player.Find("CityBar").transform.localScale.x, 3);
        Assert.Equal(0, Host.Exceptions);
    }
}
