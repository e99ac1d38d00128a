/// <summary>
/// 指定一个中心点和一个半径，按照距离计算得到的范围
/// </summary>
public class CenterRadiusRange : AbsRange
{
    public HexCoordinates Center { get; private set; }
    public uint Radius { get; private set; }

    /// <summary>
    /// Center and radius can't change after construction because the setters are private.
    /// </summary>
    public CenterRadiusRange(HexCoordinates center, uint radius)
    {
        this.Center = center;
        this.Radius = radius;
    }

    // 判断指定的单元格坐标是否包含在格子范围中
    public override bool Contains(HexCoordinates coordinates)
    {
        // The bound is inclusive: radius 0 holds only the center, and radius 1 also holds each
        // coordinate at distance 1.
        return this.Center.DistanceTo(coordinates) <= this.Radius;
    }

    public override string ToString()
    {
        return "CenterRadiusRange(" + this.Center.ToString() + ", " + this.Radius.ToString() + ")";
    }
}
