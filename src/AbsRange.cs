/*
 * Defines a set of cells on the fight hex grid by a membership test. Subclasses supply only
 * Contains, and the shared helpers scan every cell of FightController's grid to find overlap with
 * another range or the ring around this one.
 */
using System.Collections.Generic;
using System.Linq;

public abstract class AbsRange
{
    /// <summary>
    /// 判断指定的单元格坐标是否包含在格子范围中
    /// </summary>
    /// <param name="coordinates"></param>
    /// <returns></returns>
    public abstract bool Contains(HexCoordinates coordinates);

    /*
     * 和指定范围相交
     */
    public bool Intersect(AbsRange range)
    {
        // True as soon as one grid cell is in both ranges; coordinates off the grid never count.
        return FightController.Instance.HexGrid.Any(cell =>
            this.Contains(cell.coordinates) &&
            range.Contains(cell.coordinates));
    }

    /// <summary>
    /// 返回这个范围的外环坐标
    /// </summary>
    /// <returns></returns>
    public List<HexCoordinates> GetNeighbors()
    {
        HashSet<HexCoordinates> neighbors = new();
        foreach (var cell in FightController.Instance.HexGrid)
        {
            if (this.Contains(cell.coordinates))
            {
                cell.coordinates.GetNeighbors().ForEach(coordinates => { neighbors.Add(coordinates); });
            }
        }

        // Dropping the range's own members leaves only the outer ring, and the set keeps
        // coordinates shared by adjacent members once.
        neighbors.RemoveWhere(Contains);
        return neighbors.ToList();
    }
}
