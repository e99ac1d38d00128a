/*
 * Pairs an attack with its source and target entities; None marks "no attack", and OneCountAttack
 * builds a single-hit record.
 */
using System;
using UnityEngine;

public struct AttackRecord
{
    public AbsEntity Source;
    public AbsEntity Target;
    public Attack Attack;

    /// <summary>
    /// 默认无攻击
    /// </summary>
    public static AttackRecord None = new()
    {
        Source = null,
        Target = null,
        Attack = new()
        {
            Count = 0,
            Damage = 0,
            Type = AttackType.NONE
        }
    };

    /// <summary>
    /// 构建一次性单体伤害
    /// </summary>
    /// <returns>结果攻击记录</returns>
    public static AttackRecord OneCountAttack(AbsEntity source, AbsEntity target, AttackType type, float damage)
    {
        return new()
        {
            Source = source,
            Target = target,
            Attack = new()
            {
                Count = 1,
                Damage = damage,
                Type = type
            }
        };
    }

    public override bool Equals(object obj)
    {
        // Entities compare through static object.Equals, so two null sources match; the attack
        // compares with its damage tolerance.
        return obj is AttackRecord record && Equals(Source, record.Source) && Equals(Target, record.Target) && Attack.Equals(record.Attack);
    }

    public bool Equals(AttackRecord other)
    {
        return Equals(Source, other.Source) && Equals(Target, other.Target) && Attack.Equals(other.Attack);
    }

    public override int GetHashCode()
    {
        // Attack's hash leaves out damage, so records that are equal under the tolerance still
        // hash alike.
        return HashCode.Combine(Source, Target, Attack);
    }
}
