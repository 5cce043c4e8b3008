/*
 * Plays the penguin runner: one test jumps over each of the three walruses and expects a win with
 * full lives, and the other gives no input and expects three hits to lose.
 */
using UnityEngine;
using Xunit;

public class PinguControllTests
{
    [Fact]
    public void JumpingOverEveryWalrusEatsTheFishAndWins()
    {
        var game = (PinguControll)Program.Start("PinguControll", 3);
        for (int i = 0; i < 3; i++)
        {
            Transform walrus = Player.Find("morsa" + i).transform;
            // Jump is held for 0.8 seconds once the walrus is within two units ahead of the
            // penguin.
            RunnerPlayer.Until(() => walrus.position.x - game.transform.position.x <= 2);
            RunnerPlayer.Tap(null, 0.8f);
        }
        Host.Step(8);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void RunningIntoThreeWalrusesLoses()
    {
        var game = (PinguControll)Program.Start("PinguControll", 3);
        // Twenty seconds with no input is enough to run into all three walruses.
        Host.Step(20);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
