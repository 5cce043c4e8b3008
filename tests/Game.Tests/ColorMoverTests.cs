/*
 * Plays ColorMover on its two-row, six-column board by reading each cell's visible sprite and
 * clicking two cells to swap them. Each swap is chosen by trying it on a copy of the board. Play
 * loops until dieResult is set, no useful swap is left, or 60 moves pass. The two tests differ
 * only in which starting columns of a three-tile line are preferred.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ColorMoverTests
{
    // What each cell shows: its visible sprite's name, or null once cleared.
    private static string[,] Board()
    {
        // Skip(1) drops the first renderer found in the cell, and only a renderer more than half
        // opaque counts as shown, so a cell showing none reads null.
        var board = new string[2, 6];
        for (int x = 0; x < 2; x++)
            for (int y = 0; y < 6; y++)
                board[x, y] = Player.Find("Cell" + x + y).GetComponentsInChildren<SpriteRenderer>().Skip(1)
                    .FirstOrDefault(r => r.color.a > 0.5f)?.name;
        return board;
    }

    // The first column of a run of three equal tiles in a row, or -1.
    private static int Run(string[,] b, int x)
    {
        // y stops at 3 so the three cells fit in six columns, e.g. Red,Red,Blue,Blue,Blue,Red
        // gives 2; null and "Empty" cells never start a run.
        for (int y = 0; y + 2 < 6; y++)
            if (b[x, y] != null && b[x, y] != "Empty" && b[x, y] == b[x, y + 1] && b[x, y] == b[x, y + 2])
                return y;
        return -1;
    }

    // Plays swaps until the game ends.
    private static ColorMover Play(int seed, int[] starts)
    {
        var game = (ColorMover)Program.Start("ColorMover", seed);
        Host.Step(1f);
        for (int move = 0; move < 60 && game.dieResult == null; move++)
        {
            string[,] b = Board();
            var swaps = from a in Enumerable.Range(0, 12) from c in Enumerable.Range(0, 12)
                        let ax = a / 6 let ay = a % 6 let cx = c / 6 let cy = c % 6
                        where b[ax, ay] != null && b[ax, ay] != "Empty" && b[cx, cy] != null && b[cx, cy] != b[ax, ay]
                        select (ax, ay, cx, cy);
            // Best: a line starting in a wanted column; then any line; then a tile into an empty cell.
            int Rank((int ax, int ay, int cx, int cy) s)
            {
                var t = (string[,])b.Clone();
                (t[s.ax, s.ay], t[s.cx, s.cy]) = (t[s.cx, s.cy], t[s.ax, s.ay]);
                int[] runs = { Run(t, s.ax), Run(t, s.cx) };
                // Only the two rows the swap touches are checked, e.g. runs {-1, 3} with starts
                // {0, 3} rank 0, while {-1, 1} ranks 1.
                return runs.Any(starts.Contains) ? 0 : runs.Max() >= 0 ? 1 : b[s.cx, s.cy] == "Empty" ? 2 : 3;
            }
            // Rank 3 swaps are dropped, and since OrderBy is stable the first pair enumerated wins
            // among equal ranks; the nullable cast lets FirstOrDefault return null when nothing is
            // left.
            var pick = swaps.Where(s => Rank(s) < 3).OrderBy(Rank).Cast<(int, int, int, int)?>().FirstOrDefault();
            if (pick == null)
                break;
            (int x1, int y1, int x2, int y2) = pick.Value;
            Host.Click(Player.Find("Cell" + x1 + y1));
            Host.Click(Player.Find("Cell" + x2 + y2));
            Host.Step(1.5f);
        }
        Host.Step(2.5f);
        return game;
    }

    [Fact]
    public void LinesAtTheRowEndsWin()
    {
        ColorMover game = Play(1, new[] { 0, 3 });
        Assert.Equal(1, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void LinesInTheMiddleOfBothRowsLose()
    {
        ColorMover game = Play(1, new[] { 1, 2 });
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
