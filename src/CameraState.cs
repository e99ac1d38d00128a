/// <summary>
/// The fight camera's preset poses: Place while units are placed, then Fight to Fight4 and
/// FightFree, which CameraManager cycles through in that order.
/// </summary>
public enum CameraState
{
    Place,
    Fight,
    Fight2,
    Fight3,
    Fight4,
    FightFree
}
