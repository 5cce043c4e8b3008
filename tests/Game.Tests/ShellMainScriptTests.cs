/*
 * Touch moves the pointer so that the dolphin, which follows it, goes over a shell, down onto it
 * and back up. Letters reads the letter on each of the eight shells. The tests touch the shown
 * word's letters in order to win, check that seed 9 puts the bomb on the last shell, and touch
 * three shells outside the word to lose.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ShellMainScriptTests
{
    // The dolphin follows the pointer: over to the shell at y 0, down onto it, back up.
    private static void Touch(float x)
    {
        Host.MouseTo(new Vector3(x, 0, 0));
        Host.Step(2f);
        Host.MouseTo(new Vector3(x, -3, 0));
        Host.Step(0.6f);
        Host.MouseTo(new Vector3(x, 0, 0));
        Host.Step(0.6f);
    }

    // The letter each shell shows (none on the bomb).
    private static string[] Letters()
    {
        // The ?. gives null when GameObject.Find finds no Letters object for a shell, which is how
        // the bomb shell shows up.
        return Enumerable.Range(0, 8).Select(i => GameObject.Find("Letters" + i)?.GetComponent<ObjectSequence>().CurrentChild.name).ToArray();
    }

    [Fact]
    public void TouchingTheLettersOfEachWordInOrderWins()
    {
        var game = (ShellMainScript)Program.Start("ShellMainScript", 3);
        Host.Step(1f);
        for (int word = 0; word < 3; word++)
        {
            // Shells collected in the word before show again.
            Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(1f, Player.Find("Shell" + i).GetComponent<SpriteRenderer>().color.a));
            string[] letters = Letters();
            foreach (char letter in Player.Shows("Objects"))
                Touch(-7 + 2 * System.Array.IndexOf(letters, letter.ToString()));
            Host.Step(3.5f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void TheLastShellCanBeTheBomb()
    {
        Program.Start("ShellMainScript", 9);
        Host.Step(1f);
        Assert.Null(Letters()[7]);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void TouchingTheBombAndOtherLettersLoses()
    {
        var game = (ShellMainScript)Program.Start("ShellMainScript", 3);
        Host.Step(1f);
        string word = Player.Shows("Objects");
        string[] letters = Letters();
        // A null entry, the bomb, counts as outside the word; Take(3) stops after three wrong
        // touches.
        foreach (int i in Enumerable.Range(0, 8).Where(i => letters[i] == null || !word.Contains(letters[i])).Take(3))
            Touch(-7 + 2 * i);
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
