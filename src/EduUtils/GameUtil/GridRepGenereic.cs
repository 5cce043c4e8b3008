/*
 * Holds the grid as rows of cells and answers neighbour queries by point or by cell. Cell queries
 * first find the cell by a reference scan, then share the bounds check has and the unchecked
 * lookup get with the point queries. Enumeration yields every cell, row by row.
 */
using System.Collections;
using System.Collections.Generic;
using EduUtils.Common;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A rectangular grid of cells kept as rows. Above/below step along the row index x,
    /// left/right along the index y in a row.
    /// </summary>
    public class GridRepGenereic<T, TArr> : MonoBehaviour, IEnumerable<T> where T : class where TArr : MultiDimensionalArray<T>
    {
        public TArr[] cells;

        public TArr this[int x]
        {
            get { return cells[x]; }
        }

        public int Length
        {
            get { return cells.Length; }
        }

        public int rows
        {
            get { return cells.Length; }
        }

        public int cols
        {
            // Reads only row 0, so it is the column count only when every row is as long. A grid
            // with no rows gives 0.
            get { return cells.Length > 0 ? cells[0].elements.Length : 0; }
        }

        public GridPoint getRandomPoint()
        {
            // Picks a row uniformly, then an index within that row. With rows of 2 and 4 cells,
            // each cell of the short row has chance 1/4 and each cell of the long row 1/8.
            int x = Random.Range(0, cells.Length);
            return new GridPoint(x, Random.Range(0, cells[x].elements.Length));
        }

        public bool hasAbove(GridPoint p) { return has(p, -1, 0); }
        public bool hasBelow(GridPoint p) { return has(p, 1, 0); }
        public bool hasToLeft(GridPoint p) { return has(p, 0, -1); }
        public bool hasToRight(GridPoint p) { return has(p, 0, 1); }
        public T getAbove(GridPoint p) { return get(p, -1, 0); }
        public T getBelow(GridPoint p) { return get(p, 1, 0); }
        public T getToLeft(GridPoint p) { return get(p, 0, -1); }
        public T getToRight(GridPoint p) { return get(p, 0, 1); }

        public bool hasAbove(T cell) { return has(find(cell), -1, 0); }
        public bool hasBelow(T cell) { return has(find(cell), 1, 0); }
        public bool hasToLeft(T cell) { return has(find(cell), 0, -1); }
        public bool hasToRight(T cell) { return has(find(cell), 0, 1); }
        public T getAbove(T cell) { return get(find(cell), -1, 0); }
        public T getBelow(T cell) { return get(find(cell), 1, 0); }
        public T getToLeft(T cell) { return get(find(cell), 0, -1); }
        public T getToRight(T cell) { return get(find(cell), 0, 1); }

        bool has(GridPoint p, int dx, int dy)
        {
            // A null point is what find gives for a cell that is not in the grid, so the
            // cell-based has methods answer false for it. Otherwise a point (0, 2) asked for above
            // steps to x = -1 and also gives false.
            if (p == null)
            {
                return false;
            }
            int x = p.x + dx;
            int y = p.y + dy;
            return x >= 0 && x < cells.Length && y >= 0 && y < cells[x].elements.Length;
        }

        /// <summary>
        /// There is no bounds or null check here, so call the matching has first. A null point
        /// throws NullReferenceException, and a row index off the grid throws
        /// IndexOutOfRangeException.
        /// </summary>
        T get(GridPoint p, int dx, int dy)
        {
            return cells[p.x + dx][p.y + dy];
        }

        GridPoint find(T cell)
        {
            for (int x = 0; x < cells.Length; x++)
            {
                for (int y = 0; y < cells[x].elements.Length; y++)
                {
                    // Compares references, so the first match in row order wins, and each
                    // cell-based query may scan the whole grid.
                    if (ReferenceEquals(cells[x][y], cell))
                    {
                        return new GridPoint(x, y);
                    }
                }
            }
            return null;
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (TArr row in cells)
            {
                foreach (T cell in row.elements)
                {
                    yield return cell;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
