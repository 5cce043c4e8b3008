/*
 * Plays ChooseTheRightWord. Boards advances the game four seconds, then compares the words shown
 * on boards Word0 to Word3 with the food shown on the dish. One test clicks the single matching
 * board for each of game.ToAsk animals. The other clicks every non-matching board and expects
 * every life to be gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChooseTheRightWordTests
{
    // The boards that do (or do not) name the food on the dish, once the animal is in and they have slid in.
    private static string[] Boards(bool naming)
    {
        // Each call to Boards moves the game on by these four seconds before it reads anything, so
        // calling it also advances play.
        Host.Step(4f);
        string food = Player.Shows("Dish");
        return Enumerable.Range(0, 4).Select(i => "Word" + i).Where(w => (Player.Shows(w) == food) == naming).ToArray();
    }

    [Fact]
    public void ClickingTheWordOfTheFoodOnTheDishWins()
    {
        var game = (ChooseTheRightWord)Program.Start("ChooseTheRightWord", 1);
        for (int animal = 0; animal < game.ToAsk; animal++)
        {
            // Single also asserts that exactly one board names the food; with none, or with two,
            // the test fails here.
            Host.Click(Player.Find(Boards(true).Single()));
            Host.Step(9f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ClickingTheOtherWordsCostsEveryLife()
    {
        var game = (ChooseTheRightWord)Program.Start("ChooseTheRightWord", 2);
        // The list of wrong boards is read once, before the first click, and is not refreshed
        // after each wrong answer.
        foreach (string board in Boards(false))
        {
            // Checks that the game is still running before each click, so dieResult must only be
            // set by the last wrong board.
            Assert.Null(game.dieResult);
            Host.Click(Player.Find(board));
            Host.Step(3.5f);
        }
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
