/*
 * Box takes the fruit names in the last parentheses of the latest log line containing "un fruct".
 * It strips diacritics by decomposing to FormD and dropping non-spacing marks, then returns the
 * first box whose shown fruit is, or is not, among those names. The tests click a named box every
 * round to win, or an unnamed one three times to lose.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class WilliamSheepTests
{
    // The box (0..3) whose fruit the last spoken question names, or with right = false one it does not name.
    private static int Box(GameLog log, bool right)
    {
        string question = log.Last("un fruct");
        // For example, "(ăa, bb)" becomes "(aa, bb)" and splits into "", "aa", "", "bb", "".
        string[] named = new string(question.Substring(question.LastIndexOf('(')).Normalize(NormalizationForm.FormD)
            .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray()).Split('(', ')', ',', ' ');
        // First throws if no box meets the condition.
        return Enumerable.Range(0, 4).First(i => named.Contains(Player.Shows("Box" + i)) == right);
    }

    [Fact]
    public void ShootingTheBoxOfANamedFruitEveryRoundWins()
    {
        using var log = new GameLog();
        var game = (WilliamSheep)Program.Start("WilliamSheep", 1);
        Host.Step(0.1f);
        for (int round = 0; round < game.toAsk; round++)
        {
            Host.Click(Player.Find("Box" + Box(log, true)));
            Host.Step(3f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ShootingWrongBoxesCostsEveryLife()
    {
        using var log = new GameLog();
        var game = (WilliamSheep)Program.Start("WilliamSheep", 2);
        Host.Step(0.1f);
        for (int life = 0; life < 3; life++)
        {
            Assert.Null(game.dieResult);
            Host.Click(Player.Find("Box" + Box(log, false)));
            Host.Step(3f);
        }
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
