/*
 * Checks four framework rules on their own, each test first resetting the shared Host. A
 * Randomizer hands out every value of its range once before it refills. A LifeHUD counts down to
 * zero and hides every heart. A game keeps only its first die result. An ObjectSequence activates
 * only the chosen child.
 */
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

/// <summary>
/// The framework rules the games rest on.
/// </summary>
public class FrameworkRulesTests
{
    [Fact]
    public void RandomizerDrawsEveryValueOnceThenStartsOver()
    {
        Host.Reset(7);
        // The bounds are inclusive: the range 1 to 4 gives four values, so four draws empty the
        // pool.
        var randomizer = new Randomizer(1, 4);
        int[] first = Enumerable.Range(0, 4).Select(_ => randomizer.getRandom()).ToArray();
        Assert.Equal(new[] { 1, 2, 3, 4 }, first.OrderBy(v => v));
        Assert.False(randomizer.randomRule.hasNumbersLeft());
        // After the pool is empty, four more draws with false are again a shuffle of 1 to 4.
        int[] second = Enumerable.Range(0, 4).Select(_ => randomizer.getRandom(false)).ToArray();
        Assert.Equal(new[] { 1, 2, 3, 4 }, second.OrderBy(v => v));
        randomizer.getRandom();
        // One value is drawn and then Reset is called, yet the next four draws still cover all of
        // 1 to 4, so Reset refills the whole pool.
        randomizer.randomRule.Reset();
        int[] afterReset = Enumerable.Range(0, 4).Select(_ => randomizer.getRandom()).ToArray();
        Assert.Equal(new[] { 1, 2, 3, 4 }, afterReset.OrderBy(v => v));
    }

    [Fact]
    public void LifeHUDHidesOneHeartPerLifeAndStopsAtZero()
    {
        Host.Reset();
        Host.Scenes["Lives"] = () => SceneKit.Lives(3);
        var lifeHUD = (LifeHUD)Host.Load("Lives");
        // With three hearts, each call returns the lives left: 2, 1, 0, and a fourth call still
        // returns 0 rather than going negative.
        Assert.Equal(new[] { 2, 1, 0, 0 }, Enumerable.Range(0, 4).Select(_ => lifeHUD.decreaseLifes()));
        Assert.All(lifeHUD.hearts, heart => Assert.False(heart.enabled));
    }

    [Fact]
    public void OnlyTheFirstDieCounts()
    {
        Host.Reset();
        MainGameScript game = SceneKit.Make("Game").AddComponent<MainGameScript>();
        game.die(0);
        // The second result, 1, is ignored and dieResult keeps the 0 set first.
        game.die(1);
        Assert.Equal(0, game.dieResult);
    }

    [Fact]
    public void ObjectSequenceShowsOnlyTheChosenChild()
    {
        Host.Reset();
        ObjectSequence sequence = SceneKit.Sequence("Letters", null, 0, 0, "A", "B", "C");
        Assert.Equal(0u, sequence.CurrentChildIndex);
        sequence.setCurrentChildIndex(2);
        Assert.Equal("C", sequence.CurrentChild.name);
        Assert.Equal(new[] { false, false, true }, sequence.children.Select(c => c.activeSelf));
        // Index 3 is past the last of the three children, so the request is ignored and the index
        // stays at 2.
        sequence.setCurrentChildIndex(3);
        Assert.Equal(2u, sequence.CurrentChildIndex);
    }
}
