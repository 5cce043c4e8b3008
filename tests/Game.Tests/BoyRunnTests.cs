/*
 * Runs the BoyRunn game from fixed seeds and checks how it ends. The first test waits until the
 * boy nears each of four named hazards in turn and clicks the button for the opposite side. The
 * second test leaves him alone, so he runs into a hazard, and follows his lives down to zero. Each
 * test ends by asserting dieResult, the lives left and that Host logged no exceptions.
 */
using UnityEngine;
using Xunit;

public class BoyRunnTests
{
    [Fact]
    public void FlippingAwayFromEveryHazardReachesTheEnd()
    {
        var game = (BoyRunn)Program.Start("BoyRunn", 1);
        Transform boy = game.transform;
        foreach (string name in new[] { "FloorHazard1", "CeilingHazard1", "FloorHazard2", "CeilingHazard2" })
        {
            Vector3 hazard = Player.Find(name).transform.position;
            // The hazard position was copied once before the wait, so the check is against where
            // the hazard stood then. The boy must come within 3 units of it in x and less than 2.5
            // in y.
            RunnerPlayer.Until(() => Mathf.Abs(boy.position.x - hazard.x) <= 3 && Mathf.Abs(boy.position.y - hazard.y) < 2.5f);
            // A hazard on the floor: to the ceiling; on the ceiling: to the floor.
            Host.Click(Player.Find(name.StartsWith("Floor") ? "CeilingButton" : "FloorButton"));
        }
        // The last click is followed by three seconds of play, so the run can reach its end before
        // dieResult is read.
        Host.Step(3);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHud._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void RunningIntoTheHazardSendsHimBackUntilTheLivesRunOut()
    {
        var game = (BoyRunn)Program.Start("BoyRunn", 2);
        float start = Player.Find("checkpoint0").transform.position.x;
        // After 1.2 s the boy has already lost one life, going from 3 to 2.
        Host.Step(1.2f);
        Assert.Equal(2, game.lifeHud._currentLifes);
        // Waits until he is back within 0.5 of checkpoint0's x, the start position read before any
        // time passed.
        RunnerPlayer.Until(() => game.transform.position.x < start + 0.5f, 2);
        // Six more seconds let the remaining lives go, ending at dieResult 0 with no lives left.
        Host.Step(6);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHud._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
