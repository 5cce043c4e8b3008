using UnityEngine;
using Xunit;

public class RotateGridPoperLevelManagerTests
{
    [Fact]
    public void PoppingAndTurningClearsBothLevelsAndWins()
    {
        var game = (RotateGridPoperLevelManager)Program.Start("RotateGridPoperLevelManager", 1);
        Host.Step(0.1f);
        // Level 0: a row of three reds at the bottom.
        Assert.Equal(new[] { "Red", "Red", "Red" }, new[] { Player.Shows("Face0"), Player.Shows("Face1"), Player.Shows("Face2") });
        Host.Click(Player.Find("Face0"));
        Assert.Null(GameObject.Find("Face1"));
        Host.Step(3f);
        // Level 1: the top row of walls (Face4..Face6) does not pop.
        Host.Click(Player.Find("Face4"));
        Assert.Equal("Miss", Player.Shows("ParrotMouth"));
        Assert.Equal("Wall", Player.Shows("Face6"));
        Host.Step(0.6f);
        // Two reds at the bottom and one red up on the right; a pair does not pop.
        Host.Click(Player.Find("Face0"));
        Assert.Equal("Miss", Player.Shows("ParrotMouth"));
        Host.Step(0.6f);
        // A quarter turn to the left drops the third red next to the others.
        Host.Click(Player.Find("RotateLeft"));
        Host.Step(1f);
        Host.Click(Player.Find("Face0"));
        Assert.Equal("Pop", Player.Shows("ParrotMouth"));
        Host.Step(3f);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
