/// <summary>
/// Placement of a party unit before the fight: not on the grid, following the pointer, or placed.
/// </summary>
public enum PlaceState
{
    None,
    Placing,
    Placed
}
