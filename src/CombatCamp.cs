/// <summary>
/// The side a creature fights on in the world scene. AttackArea hits the opposite side's layer;
/// a camp that is neither Player nor Enemy hits both.
/// </summary>
public enum CombatCamp
{
    Player,
    Enemy,
    Neutral
}
