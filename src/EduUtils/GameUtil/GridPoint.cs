namespace EduUtils.GameUtil
{
    /// <summary>
    /// A cell position: x is the row, y the index in the row.
    /// </summary>
    public class GridPoint
    {
        public int x;
        public int y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
