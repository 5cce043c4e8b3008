using UnityEngine;
using Xunit;

public class RainingOnParrotLevelManagerTests
{
    // Picks every icon's item in turn and drops it at x over the sky, then lets the cloud pass.
    private static void Shelter(int icons, float x)
    {
        for (int i = 0; i < icons; i++)
        {
            Host.Click(Player.Find("Icon" + i));
            Host.MouseTo(new Vector3(x, 1, 0));
            Host.Step(0.1f);
            Host.MouseDown();
            Host.Step(Host.FrameTime);
            Host.MouseUp();
            Host.Step(Host.FrameTime);
        }
        Host.Step(7f);
    }

    [Fact]
    public void ShelteringTheParrotInEveryLevelWins()
    {
        var game = (RainingOnParrotLevelManager)Program.Start("RainingOnParrotLevelManager", 1);
        Host.Step(0.1f);
        Shelter(2, 0);
        Assert.Equal(1, game.currentLevelIndex);
        Shelter(3, 0);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void LeavingTheParrotInTheRainLoses()
    {
        var game = (RainingOnParrotLevelManager)Program.Start("RainingOnParrotLevelManager", 1);
        Host.Step(0.1f);
        for (int attempt = 0; attempt < 3; attempt++)
        {
            Assert.Null(game.dieResult);
            Shelter(2, -5);
        }
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.currentLevelIndex);
        // The lost level is gone and no new one comes after it.
        Assert.Null(GameObject.Find("Parrot"));
        Assert.Equal(0, Host.Exceptions);
    }
}
