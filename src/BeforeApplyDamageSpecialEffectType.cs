/// <summary>
/// What a special effect reports from OnBeforeApplyDamage: DamageMiss turns the hit into a miss,
/// ExemptDamage spares the target this damage.
/// </summary>
public enum BeforeApplyDamageSpecialEffectType
{
    DamageMiss,
    ExemptDamage
}
