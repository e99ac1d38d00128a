/*
 * Stat sets for a unit. EntityProperty is a serialized struct of unsigned stats.
 * ExtraEntityProperty is a class with run-time flags and a vulnerability value. Both override
 * ToString for logging.
 */
using System;

[Serializable]
public struct EntityProperty
{
    /// <summary>
    /// 血量
    /// </summary>
    public ulong MAX_HP;
    /// <summary>
    /// Unsigned, which is why AbsEntity.OnAttacked clamps damage at 0 instead of subtracting past
    /// it.
    /// </summary>
    public ulong HP;
    /// <summary>
    /// 魔抗
    /// </summary>
    public ulong MRES;
    /// <summary>
    /// 物抗
    /// </summary>
    public ulong PRES;
    /// <summary>
    /// 攻击
    /// </summary>
    public ulong ATK;

    public uint DR;
    /// <summary>
    /// Weight in the taunt-based random choice of a target; a unit with 0 adds no weight to the
    /// sum.
    /// </summary>
    public uint TAUNT;

    public override string ToString()
    {
        return
            $"{nameof(EntityProperty)}{{" +
            $"{nameof(MAX_HP)}={MAX_HP}" +
            $", {nameof(HP)}={HP}" +
            $", {nameof(MRES)}={MRES}" +
            $", {nameof(PRES)}={PRES}" +
            $", {nameof(ATK)}={ATK}" +
            $", {nameof(DR)}={DR}" +
            $", {nameof(TAUNT)}={TAUNT}" +
            "}";
    }
}

public class ExtraEntityProperty
{
    public uint Vulnerability;
    public bool CanMove = true;
    public bool CanAct = true;

    public override string ToString()
    {
        return
            $"{nameof(ExtraEntityProperty)}{{" +
            $"{nameof(Vulnerability)}={Vulnerability}" +
            "}";
    }
}
