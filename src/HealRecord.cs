/// <summary>
/// One heal of Heal HP from Source to Target, run by AttackHealManager.
/// </summary>
public struct HealRecord
{
    public AbsEntity Source;
    public AbsEntity Target;
    public float Heal;
}
