/*
 * Axial hex coordinates stored as x and z, with cube y derived so that x + y + z = 0. FromPosition
 * and ToPosition convert between coordinates and grid-local space, and DistanceTo counts hex
 * steps. The neighbour methods list the six adjacent cells, filter them by the fight's HexGrid,
 * and sort them by distance or angle relative to a source cell. Equality and hashing use only x
 * and z, so values work as dictionary keys.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

/// <summary>
/// 网格坐标
/// <para>注意类型是结构体</para>
/// <para></para>
/// <para>坐标系已做成(x,z)，y表示为-x-z</para>
/// <para></para>
/// <list type="bullet">
/// <item><description>向右是x轴正方向</description></item>
/// <item><description>右上角是z轴正方向</description></item>
/// </list>
/// </summary>
/// <remarks>
/// <para>
/// 此结构体根据<see href="https://www.redblobgames.com/grids/hexagons/">Hexagonal Grids - Red Blob Games</see>制作<br />
/// </para>
/// </remarks>
[Serializable]
public struct HexCoordinates: IEquatable<HexCoordinates>
{
    /// <summary>
    /// Marks a miss and is returned by HexGrid.GetCoordinatesFromScreen. Its x lies outside the
    /// -100..100 range that HexGrid scans, so Contains rejects it.
    /// </summary>
    public static readonly HexCoordinates None = new(1000000, 1000000);

    [SerializeField] private int x, z;

    public int X => x;

    public int Z => z;

    public int Y => -X - Z;

    /**
     * 构造函数，传入x轴和z轴坐标
     */
    public HexCoordinates(int x, int z)
    {
        this.x = x;
        this.z = z;
    }

    public override string ToString()
    {
        return "(" + X + ", " + Y + ", " + Z + ")";
    }

    public string ToStringOnSeparateLines()
    {
        return X + "\n" + Y + "\n" + Z;
    }
    public static HexCoordinates FromPosition(Vector3 position)
    {
        /*
         * 根据网格内的点的位置得到网格坐标
         *
         * 只能用Vector3，内部运算进行了x,z的拆分，用Vector2会拆错
         */
        float x = position.x / 17.320507f;
        float y = -x;

        // Example: the centre of (0, 1), at (8.660254, 0, 15), gives x = 0.5, y = -0.5 and offset
        // 0.5. So x becomes 0 and y becomes -1, which round to ix 0, iy -1 and iz 1, returning (0,
        // 1).
        float offset = position.z / 30f;
        x -= offset;
        y -= offset;
        int ix = Mathf.RoundToInt(x);   //对x四舍五入
        int iy = Mathf.RoundToInt(y);   //对y四舍五入
        int iz = Mathf.RoundToInt(-x - y);  //z的值是-x-y

        //修正误差
        if (ix + iy + iz != 0)
        {
            // Rounding each axis alone can break x + y + z = 0, so the axis with the largest
            // rounding error is rebuilt from the other two. iy is not part of the result, so when
            // its error is largest nothing needs to change.
            float dX = Mathf.Abs(x - ix);
            float dY = Mathf.Abs(y - iy);
            float dZ = Mathf.Abs(-x - y - iz);
            if (dX > dY && dX > dZ)
            {
                ix = -iy - iz;
            }
            else if (dZ > dY)
            {
                iz = -ix - iy;
            }
        }

        return new HexCoordinates(ix, iz);
    }
    public Vector3 ToPosition()
    {
        float ix = x, iz = z;
        // Each step in x moves 17.320507 along world x. Each step in z moves 15 along world z plus
        // half that sideways. So (1, 0) lands at (17.320507, 0, 0) and (0, 1) at (8.660254, 0,
        // 15). Height is left at 0 for the caller to set.
        return new Vector3((ix + iz * 0.5f) * 17.320507f, 0F, iz * 15f);
    }
    public int DistanceTo(HexCoordinates other)
    {
        /**
         * 距离关系
         */
        int dc = Math.Abs(X - other.X);
        int ds = Math.Abs(Y - other.Y);
        int dr = Math.Abs(Z - other.Z);
        // Hex distance is the largest difference on any cube axis. From (0, 0) to (2, -1) the
        // differences are 2, 1 and 1, giving 2.
        return Math.Max(Math.Max(dc, ds), dr);
    }

    private List<HexCoordinates> GetNeighborsWithoutGrid()
    {
        List<HexCoordinates> result = new();
        //注：此函数返回全体邻居（6个），不受网格影响
        //向右移动一格
        result.Add(new HexCoordinates(
            X + 1,
            Z
        ));
        //向右下移动一格
        result.Add(new HexCoordinates(
            X + 1,
            Z - 1
        ));
        //向左下移动一格
        result.Add(new HexCoordinates(
            X,
            Z - 1
        ));
        //向左移动一格
        result.Add(new HexCoordinates(
            X - 1,
            Z
        ));
        //向左上移动一格
        result.Add(new HexCoordinates(
            X - 1,
            Z + 1
        ));
        //向右上移动一格
        result.Add(new HexCoordinates(
            X,
            Z + 1
        ));

        return result;
    }

    public List<HexCoordinates> GetNeighbors()
    {
        HexGrid grid = FightController.Instance.HexGrid;
        // Needs FightController.Instance.HexGrid to exist. Cells on the board's edge get fewer
        // than six results.
        return GetNeighborsWithoutGrid().Where(c => grid.Contains(c)).ToList();
    }

    /// <summary>
    /// 获取以本点为顶点，与a、b两点构成的角度的大小
    /// </summary>
    /// <param name="a">点a</param>
    /// <param name="b">点b</param>
    /// <returns>返回对应角度</returns>
    public float GetAngle(HexCoordinates a, HexCoordinates b)
    {
        // Returns the unsigned angle in degrees, from 0 to 180, between the directions from this
        // cell to a and to b, measured in grid-local positions.
        Vector3 targetPos = this.ToPosition(),
            objectPos1 = a.ToPosition(),
            objectPos2 = b.ToPosition();

        // 计算两个方向向量
        Vector3 direction1 = objectPos1 - targetPos;
        Vector3 direction2 = objectPos2 - targetPos;

        // 计算两个方向之间的角度
        return Vector3.Angle(direction1, direction2);
    }

    /// <summary>
    /// 返回网格内的邻居, 按与source的距离从远到近排序
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    public List<HexCoordinates> GetNeighborsOrderedByBack(HexCoordinates source)
    {
        return GetNeighborsOrderedByBack(source, GetNeighbors());
    }

    /// <summary>
    /// 按与source的距离从远到近排序，距离相同时按角度排序
    /// </summary>
    /// <param name="source"></param>
    /// <param name="neighbors"></param>
    /// <returns></returns>
    public List<HexCoordinates> GetNeighborsOrderedByBack(HexCoordinates source, List<HexCoordinates> neighbors)
    {
        HexCoordinates coord = this;
        // Sorts the passed list in place and returns that same list. Among neighbours at equal
        // distance from source, the one whose direction from source lies closest to this cell's
        // direction comes first.
        neighbors.Sort((a, b) =>
        {
            if (a.Equals(b))
                return 0;
            else if (a.Equals(source))
                return 1; // 确保 source 在顺序中是最后一个
            else if (b.Equals(source))
                return -1;
            else if (a.DistanceTo(source) == b.DistanceTo(source))
            {
                float angleA = source.GetAngle(coord, a);
                float angleB = source.GetAngle(coord, b);
                return angleA.CompareTo(angleB);
            }
            else
                return b.DistanceTo(source).CompareTo(a.DistanceTo(source));
        });
        return neighbors;
    }

    /// <summary>
    /// 根据最近到最远MinSort Distance
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    public List<HexCoordinates> GetNeighborsOrderedByDistance(HexCoordinates source)
    {
        var neighbors = GetNeighbors();
        // Sorts nearest first. List.Sort is unstable, so neighbours at equal distance have no
        // fixed order.
        neighbors.Sort((a, b) =>
        {
            return a.DistanceTo(source).CompareTo(b.DistanceTo(source));
        }); // 根据与目标位置的距离升序排序
        return neighbors;
    }

    public bool Equals(HexCoordinates other)
    {
        return this.x == other.x && this.z == other.z;
    }

    public override bool Equals(object obj)
    {
        if(obj is HexCoordinates hc)
        {
            return this.Equals(hc);
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Hashes only x and z, consistent with Equals.
        return HashCode.Combine(x, z);
    }
}
