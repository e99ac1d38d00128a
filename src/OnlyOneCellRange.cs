/// <summary>
/// Center-radius range of radius 1 around point, neighbors included.
/// </summary>
public class OnlyOneCellRange : CenterRadiusRange
{
    public OnlyOneCellRange(HexCoordinates point) : base(point, 1)
    {
    }
}
