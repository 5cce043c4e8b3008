/*
 * Runs the season runner, in which each slot shows an item and the season background decides which
 * items belong. The winning test jumps the rocks and log and ducks with S under any slot whose
 * item is not in the season's list. The losing test gives no input and expects every life to be
 * lost.
 */
using System;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class HedgehogSetupTests
{
    // The picture a slot shows: the item of the item set it shows.
    private static string Item(GameObject slot)
    {
        // A slot's sequence shows an item set, and that set's own sequence shows the item, so the
        // name is read two levels down.
        return slot.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name;
    }

    [Fact]
    public void DuckingTheOddItemAndJumpingTheRocksAndLogWins()
    {
        var game = (HedgehogSetup)Program.Start("HedgehogSetup", 1);
        Host.Step(0.6f);
        // The name of the background picture is found in Seasons, and its index picks the list of
        // items that fit that season.
        string[] seasonItems = HedgehogSetupScene.Items[Array.IndexOf(HedgehogSetupScene.Seasons, Player.Shows("SeasonsBg"))];
        foreach (string name in new[] { "Slot0", "Slot1", "Slot2", "Slot3", "rock1", "Log", "rock2" })
        {
            GameObject thing = null;
            // thing is assigned inside the condition, so it holds the object found once it comes
            // within 2.5 units ahead of the runner.
            RunnerPlayer.Until(() => (thing = GameObject.Find(name)) != null && thing.transform.position.x - game.transform.position.x <= 2.5f);
            // Obstacles are jumped; slots are ducked only when their item does not fit the season,
            // and fitting ones are run through.
            if (!name.StartsWith("Slot"))
                RunnerPlayer.Tap(null);
            else if (!seasonItems.Contains(Item(thing)))
                RunnerPlayer.Tap(KeyCode.S);
        }
        Host.Step(3);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void RunningIntoTheOddItemAndTheRocksCostsEveryLife()
    {
        var game = (HedgehogSetup)Program.Start("HedgehogSetup", 2);
        // After 6.5 seconds one obstacle has cost a life; fifteen more seconds use up the rest.
        Host.Step(6.5f);
        Assert.Equal(2, game.lifeHUD._currentLifes);
        Host.Step(15);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
