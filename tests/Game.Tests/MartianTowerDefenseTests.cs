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

    // Each pair is a tower to buy and the cell to put it on.
    private static void Buy(params string[] buys)
    {
        for (int i = 0; i < buys.Length; i += 2)
        {
            Host.Click(Player.Find(buys[i]));
            Host.Click(Player.Find(buys[i + 1]));
        }
    }

    private static void Round(params string[] buys)
    {
        Buy(buys);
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

    // Buys and places towers, presses start and plays on until the next round opens (the budget
    // bar is emptied): by then no enemy of the wave may be left on the field, nor come after.
    private static void RoundEndsWithTheFieldClear(params string[] buys)
    {
        Buy(buys);
        Host.Click(Player.Find("StartButton"));
        Transform budget = Player.Find("ResourceBar").transform;
        for (int i = 0; i < 1000 && budget.localScale.y > 0; i++)
            Host.Step(Host.FrameTime);
        for (int i = 0; i < 100; i++)
        {
            Assert.Empty(GameObject.FindGameObjectsWithTag("enemy"));
            Host.Step(Host.FrameTime);
        }
        Assert.Equal(0, budget.localScale.y);
    }

    [Fact]
    public void ARoundEndsOnlyOnceItsWholeWaveHasComeAndGone()
    {
        MartianTowerDefense game = Begin(3);
        // Four towers around the start shoot each enemy down before the next one comes.
        RoundEndsWithTheFieldClear("soldier1", "Cell_0_7", "soldier1", "Cell_0_5", "soldier1", "Cell_1_7", "soldier1", "Cell_1_5");
        RoundEndsWithTheFieldClear("soldier1", "Cell_0_13");
        Assert.Null(game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void AnEnemyHitByTwoBulletsAtOnceDiesOnce()
    {
        MartianTowerDefense game = Begin(4);
        // Two towers bought half a second apart fire in step, so two bullets hit an enemy at once.
        Buy("soldier1", "Cell_3_7");
        Host.Step(0.42f);
        RoundEndsWithTheFieldClear("soldier1", "Cell_3_5", "soldier1", "Cell_0_13");
        RoundEndsWithTheFieldClear("soldier1", "Cell_1_13");
        Assert.Null(game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ARefusedTowerLeavesTheEnemiesTheirWayToTheCity()
    {
        MartianTowerDefense game = Begin(5);
        // A third tower in front of the start would wall it in: refused, it stays on the pointer.
        Buy("soldier1", "Cell_0_7", "soldier1", "Cell_0_5", "soldier1", "Cell_1_6");
        Assert.Equal(0, Player.Find("Cell_1_6").transform.childCount);
        Host.Click(Player.Find("StartButton"));
        // Ten cells at half a second each: in three seconds no enemy can have reached the city.
        Host.Step(3f);
        Assert.Equal(0, Player.Find("CityBar").transform.localScale.x);
        Assert.Null(game.dieResult);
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
