/*
 * Specialises the generic grid and its serializable backing array for ColorMoverCell, without
 * adding members.
 */
using EduUtils.Common;
using EduUtils.GameUtil;
public class ColorMoverGrid : GridRepGenereic<ColorMoverCell, ColorMoverMultiDimonsionalArray>
{

}

[System.Serializable]
public class ColorMoverMultiDimonsionalArray : MultiDimensionalArray<ColorMoverCell>
{
    public ColorMoverMultiDimonsionalArray(int size) : base(size) { }
}
