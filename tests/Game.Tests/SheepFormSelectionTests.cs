/*
 * Drives the shape-sequence game by reading what objects show. Look names an object's shape. The
 * winning test plays nine rounds, recording how many slots each one shows and clicking the circle
 * whose shape matches the answer slot. The losing test clicks every circle that does not match the
 * first answer.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class SheepFormSelectionTests
{
    // The shape an object shows: the look its shape sequence shows.
    private static string Look(GameObject go)
    {
        // The object's first ObjectSequence selects a child that holds a second sequence, and that
        // sequence's current child name is the look, so two objects match when these names are
        // equal.
        return go.GetComponentInChildren<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name;
    }

    [Fact]
    public void PickingTheShapeThatCompletesEachSequenceWins()
    {
        var game = (SheepFormSelection)Program.Start("SheepFormSelection", 1);
        var slots = game.shapes.Select(s => s.gameObject).ToArray();
        var circles = Enumerable.Range(0, 4).Select(i => Player.Find("Circle" + i)).ToArray();
        int[] shown = new int[9];
        for (int round = 0; round < 9; round++)
        {
            Host.Step(1.5f);
            // n slots shown repeat every (n+1)/2, so the missing one is the one shown at (n-1)/2.
            shown[round] = slots.Count(s => s.activeSelf);
            string answer = Look(slots[(shown[round] - 1) / 2]);
            // Single throws when no circle, or more than one circle, shows the answer, so each
            // round also checks that the answer appears once.
            Host.Click(circles.Single(c => Look(c) == answer));
            Host.Step(5f);
        }
        Host.Step(0.5f);
        Assert.Equal(new[] { 3, 3, 3, 5, 5, 5, 7, 7, 7 }, shown);
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ThreeWrongCirclesLose()
    {
        var game = (SheepFormSelection)Program.Start("SheepFormSelection", 1);
        Host.Step(1f);
        // Slot1 is the answer slot of the first round, which shows three slots: (3 - 1) / 2 = 1.
        string answer = Look(Player.Find("Slot1"));
        var wrong = Enumerable.Range(0, 4).Select(i => Player.Find("Circle" + i)).Where(c => Look(c) != answer).ToArray();
        foreach (GameObject circle in wrong)
        {
            Assert.Null(game.dieResult);
            Host.Click(circle);
            Host.Step(2.1f);
        }
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
