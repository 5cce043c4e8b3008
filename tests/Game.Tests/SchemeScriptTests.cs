/*
 * Plays the picture matching game, in which exactly one of three slots shows the board's picture
 * each round. Winning clicks that slot for ToAsk rounds. Losing spends two lives on wrong slots,
 * wins one round, and then loses the last life.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SchemeScriptTests
{
    // The slots whose diagram matches the picture on the board, and those that do not.
    private static (string[] good, string[] bad) Slots()
    {
        string picture = Player.Shows("Picture");
        string[] slots = Enumerable.Range(0, 3).Select(i => "Slot" + i).ToArray();
        // Slots are split by whether their shown name equals the picture's name.
        return (slots.Where(s => Player.Shows(s) == picture).ToArray(), slots.Where(s => Player.Shows(s) != picture).ToArray());
    }

    [Fact]
    public void MatchingEveryPictureWins()
    {
        // Seed 29 gives rounds in which exactly one slot matches, which Assert.Single checks.
        var game = (SchemeScript)Program.Start("SchemeScript", 29);
        for (int round = 0; round < game.ToAsk; round++)
        {
            Host.Step(2f);
            string[] good = Slots().good;
            Assert.Single(good);
            Host.Click(Player.Find(good[0]));
            Host.Step(4f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void WrongSlotsCostEveryLife()
    {
        var game = (SchemeScript)Program.Start("SchemeScript", 4);
        Host.Step(2f);
        // The two wrong slots cost two lives, and the match that follows ends the round without
        // losing.
        foreach (string slot in Slots().bad)
        {
            Host.Click(Player.Find(slot));
            Host.Step(1f);
        }
        Host.Click(Player.Find(Slots().good[0]));
        Host.Step(6f);
        Assert.Null(game.dieResult);
        // One more wrong slot on the next board takes the last life.
        Host.Click(Player.Find(Slots().bad[0]));
        Host.Step(1f);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
