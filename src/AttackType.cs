/// <summary>
/// Kind of damage an attack deals; NONE is the empty attack of AttackRecord.None.
/// </summary>
public enum AttackType
{
    NONE,
    MAGIC,
    PHYSICAL
}
