/*
 * Runs a colour-swap puzzle on a grid where ColorIndex 0 marks an empty cell. Start places
 * startTileCount tiles so that no placed tile matches a neighbour at placement time, then wires
 * every cell's clicks to doCellClick. The player picks a coloured cell and then a cell of another
 * colour to swap their colours. Each swap adds up to three random tiles, and CheckGrid gathers
 * lines of three or more matching live cells. DelayDeActivate waits for the colour fades to
 * finish, clears the matched cells, and ends the level as won when few live cells remain, or as
 * lost when hasMoves finds no line left.
 */
using System.Collections;
using System.Collections.Generic;
using EduUtils.GameUtil;
using RandomizerRules = EduUtils.GameUtil.RandomizerRules;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;

public class ColorMover : MainGameScript
{

    public int startTileCount = 10;
    /// <summary>
    /// Colour indices for new tiles are drawn from here.
    /// </summary>
    public Randomizer colorRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, 4, false);
    public bool canClick = true;
    public LifeHUD lifeHUD;
    /// <summary>
    /// The level is won once the number of clickable cells, empty ones included, drops to this
    /// value or below.
    /// </summary>
    public int endGameGoodAt = 20;
    public AudioClip clickFX;
    public AudioClip poofFX;
    public ColorMoverGrid grid;

    /// <summary>
    /// First cell of a pending swap; null while nothing is selected.
    /// </summary>
    private ColorMoverCell sourceCell;




    public ParticleSystemCleaner goodEffect;

    /// <summary>
    /// getters and checkers are parallel arrays in the order above, below, left, right, so a scan
    /// can loop i over 0..3.
    /// </summary>
    delegate ColorMoverCell GetInDirection(ColorMoverCell cell);
    delegate bool HasInDirection(ColorMoverCell cell);
    GetInDirection[] getters;
    HasInDirection[] checkers;

    SoundManager sManager;
    SoundClip clickFXClip;
    SoundClip poofFXClip;

    void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        poofFXClip = sManager.addSound(poofFX, "SFX");

        // Each i-- repeats the iteration when the point is taken or a neighbour already has that
        // colour, so exactly startTileCount tiles end up placed.
        for (int i = 0; i < startTileCount; i++)
        {
            GridPoint point = grid.getRandomPoint();
            int color = colorRandom.getRandom(false);

            if (grid[point.x][point.y].ColorIndex == 0)
            {
                // A missing neighbour counts as no conflict, so edge cells only check the
                // neighbours they have.
                bool left = grid.hasToLeft(point) ? grid.getToLeft(point).ColorIndex != color : true;
                bool right = grid.hasToRight(point) ? grid.getToRight(point).ColorIndex != color : true;
                bool up = grid.hasAbove(point) ? grid.getAbove(point).ColorIndex != color : true;
                bool down = grid.hasBelow(point) ? grid.getBelow(point).ColorIndex != color : true;
                if (left && right && up && down)
                {
                    grid[point.x][point.y].ColorIndex = color;
                }
                else
                {
                    i--;
                }
            }
            else
            {
                i--;
            }


        }



        foreach (ColorMoverCell cell in grid)
        {
            // Each cell gets its own event component, which passes the cell itself as the click
            // target.
            cell.gameObject.AddComponent<ColorMoverEvent>().MouseEvent += doCellClick;
        }

        // CheckGrid and hasMoves index these arrays, so they must be filled before the first swap.
        getters = new GetInDirection[] { grid.getAbove, grid.getBelow, grid.getToLeft, grid.getToRight };
        checkers = new HasInDirection[] { grid.hasAbove, grid.hasBelow, grid.hasToLeft, grid.hasToRight };

    }


    void doCellClick(ColorMoverCell target, MouseEventType type)
    {
        // Cleared cells and cells still fading ignore clicks.
        if (type == MouseEventType.ClickUp && canClick && target.clickable && !target.transitioning)
        {
            sManager.Play(clickFXClip);
            if (sourceCell == null)
            {
                // An empty cell cannot be picked first; the red highlight marks the picked cell.
                if (target.ColorIndex != 0)
                {
                    sourceCell = target;
                    sourceCell.highlight.color = Color.red;
                }
            }
            else
            {

                // Clicking the same cell again, or a cell of the same colour, cancels the swap; in
                // every case the selection is cleared afterwards. Swapping with an empty cell
                // moves the tile: a source of 2 and a target of 0 become 0 and 2.
                if (sourceCell != target)
                {
                    if (target.ColorIndex != sourceCell.ColorIndex)
                    {
                        int sourceColor = sourceCell.ColorIndex;
                        sourceCell.ColorIndex = target.ColorIndex;
                        target.ColorIndex = sourceColor;
                        GenerateNew();
                        CheckGrid();
                    }

                }

                sourceCell.highlight.color = Color.white;
                sourceCell = null;
            }


        }
    }

    int getEmptyCount()
    {
        int emptyCount = 0;
        foreach (ColorMoverCell cell in grid)
        {
            if (cell.ColorIndex == 0)
            {
                emptyCount++;
            }
        }
        return emptyCount;
    }

    void GenerateNew()
    {
        // Places up to three tiles, fewer when the grid fills. The empty-count check stops the
        // random probing from looping forever on a full grid.
        for (int i = 0; i < 3; i++)
        {
            if (getEmptyCount() > 0)
            {
                bool next = false;
                while (!next)
                {
                    GridPoint point = grid.getRandomPoint();
                    if (grid[point.x][point.y].ColorIndex == 0)
                    {
                        next = true;
                        grid[point.x][point.y].ColorIndex = colorRandom.getRandom(false);
                    }
                }
            }


        }

    }

    /// <summary>
    /// For each live coloured cell, walks each direction while the neighbour is live and has the
    /// same colour. Each run of two or more neighbours is kept.
    /// </summary>
    void CheckGrid()
    {

        List<ColorMoverCell> toClear = new List<ColorMoverCell>();

        foreach (ColorMoverCell cell in grid)
        {
            if (cell.ColorIndex != 0 && cell.clickable)
            {
                List<ColorMoverCell> localClear = new List<ColorMoverCell>();
                for (int i = 0; i < 4; i++)
                {
                    List<ColorMoverCell> run = new List<ColorMoverCell>();
                    ColorMoverCell current = cell;
                    bool next = true;
                    while (next)
                    {
                        if (checkers[i](current))
                        {
                            ColorMoverCell neighbour = getters[i](current);
                            if (neighbour.ColorIndex == current.ColorIndex && neighbour.clickable)
                            {
                                current = neighbour;
                                run.Add(current);
                            }
                            else
                            {
                                next = false;
                            }
                        }
                        else
                        {
                            next = false;
                        }
                    }

                    if (run.Count >= 2)
                    {
                        localClear.AddRange(run);
                    }

                }

                // The cell itself is added only when more than two neighbours were collected. In a
                // plain row A B C, A collects B and C, and C collects B and A, so the union still
                // clears all three.
                if (localClear.Count > 2)
                {
                    localClear.Add(cell);
                }

                foreach (ColorMoverCell c in localClear)
                {
                    // A cell reached from several cells is listed once.
                    if (!toClear.Contains(c))
                    {
                        toClear.Add(c);
                    }
                }

            }
        }


        // The coroutine runs even when nothing matched, so the end-of-level checks happen after
        // every swap.
        StartCoroutine(DelayDeActivate(toClear));

    }

    /// <summary>
    /// True when any live cell has at least two live cells in a row beyond it in some direction,
    /// whatever their colours. In other words, some line of three uncleared cells is left.
    /// </summary>
    bool hasMoves()
    {
        foreach (ColorMoverCell cell in grid)
        {
            if (cell.clickable)
            {
                for (int i = 0; i < 4; i++)
                {
                    List<ColorMoverCell> run = new List<ColorMoverCell>();
                    ColorMoverCell current = cell;
                    bool next = true;
                    while (next)
                    {
                        if (checkers[i](current))
                        {
                            ColorMoverCell neighbour = getters[i](current);
                            if (neighbour.clickable)
                            {
                                current = neighbour;
                                run.Add(current);
                            }
                            else
                            {
                                next = false;
                            }
                        }
                        else
                        {
                            next = false;
                        }
                    }

                    if (run.Count >= 2)
                    {
                        return true;
                    }

                }
            }
        }

        return false;
    }

    /// <summary>
    /// Counts uncleared cells, empty ones included, since empty cells stay clickable.
    /// </summary>
    int getActiveCount()
    {
        int activeCount = 0;
        foreach (ColorMoverCell c in grid)
        {
            if (c.clickable)
            {
                activeCount++;
            }
        }
        return activeCount;
    }

    bool isTrnasitioning(List<ColorMoverCell> toCheck)
    {
        foreach (ColorMoverCell c in toCheck)
        {
            if (c.transitioning)
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator DelayDeActivate(List<ColorMoverCell> toClear)
    {
        // Two frames let each cell's Update see the new ColorIndex and raise transitioning before
        // the wait loop reads it.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        while (isTrnasitioning(toClear))
        {
            yield return new WaitForEndOfFrame();
        }

        foreach (ColorMoverCell c in toClear)
        {
            Instantiate(goodEffect, c.transform.position, Quaternion.identity);
            sManager.Play(poofFXClip);
            c.DisableColor();
        }
        yield return new WaitForEndOfFrame();
        // On a win, the remaining live cells are cleared as well, and the level completes two
        // seconds later.
        if (getActiveCount() <= endGameGoodAt)
        {
            canClick = false;
            foreach (ColorMoverCell c in grid)
            {
                if (c.clickable)
                {
                    c.DisableColor();
                }
            }
            yield return new WaitForSeconds(2);
            Debug.Log("end game good!");
            die(DIE_FLAGS.COMPLETE_LEVEL);
        }
        else
        {
            // With no line of three uncleared cells left, the level is lost.
            if (!hasMoves())
            {
                canClick = false;
                Debug.Log("end game bad");
                die(DIE_FLAGS.END_GAME);
            }
        }

    }

}
