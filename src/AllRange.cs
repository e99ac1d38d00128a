/// <summary>
/// Range that contains every coordinate, including ones off the grid.
/// </summary>
public class AllRange : AbsRange
{
 public override bool Contains(HexCoordinates coordinates)
 {
  return true;
 }

 public override string ToString()
 {
  return "All Range";
 }
}
