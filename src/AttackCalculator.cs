/*
 * Turns one attack into final damage. Resistance or armor reduces it first, then a 5% floor and
 * vulnerability apply. The source's and target's skills and special effects then amend it in turn.
 * A dodge roll decides between that damage and -1 for a miss.
 */
using UnityEngine;

public class AttackCalculator
{
    public static long Calculate(Attack atk, AbsEntity source, AbsEntity target)
    {
        Debug.Log($"{source} 对 {target} 造成攻击：{atk.ToString()}");

        float damageBase = atk.Damage;
        // 法伤计算：按法术抗性减免
        if (atk.Type == AttackType.MAGIC)
        {
            // MRES is a percent, e.g. 100 damage at MRES 30 gives 70; above 100 the floor below holds.
            damageBase = damageBase * (100f - target.tempProperty.MRES) / 100f;
        }
        // 普伤计算：减去护甲
        else
        {
            // Physical damage loses armor as a flat amount, e.g. 100 damage at PRES 98 leaves 2,
            // which the floor below raises to 5.
            damageBase -= target.tempProperty.PRES;
        }
        // 最终造成伤害计算：至少为原始伤害的 5%
        float minDamage = atk.Damage * 5 / 100.0f;
        damageBase = Mathf.Max(minDamage, damageBase);
        // Vulnerability adds a percent on top, e.g. 5 at Vulnerability 20 becomes 6.
        damageBase = damageBase * (100u + target.tempExtraProperty.Vulnerability) / 100f;

        // Amenders run after the floor, so they can push damage below it, and each one sees the
        // previous one's result.
        foreach (var s in source.Skills)
        {
            damageBase = s.AmendAttackDamage(source, target, damageBase);
        }

        foreach (var s in source.SpecialEffects)
        {
            damageBase = s.AmendAttackDamage(damageBase);
        }

        foreach (var s in target.Skills)
        {
            damageBase = s.AmendAttackedDamage(source, target, damageBase);
        }

        foreach (var s in target.SpecialEffects)
        {
            damageBase = s.AmendAttackedDamage(damageBase);
        }

        // 闪避率处理：随机确定是否闪避
        uint hitRate;
        // DR is unsigned, so this check keeps 100 - DR from wrapping; DR 25 gives a 75% hit
        // chance.
        if (target.tempProperty.DR > 100)
        {
            hitRate = 0;
        }
        else
        {
            hitRate = 100 - target.tempProperty.DR;
        }
        if (FightRandom.RandomBool((1.0f * hitRate) / 100))
        {
            // The cast truncates, e.g. 12.9 becomes 12.
            return (long)damageBase;
        }
        else
        {
            return -1;
        }

    }
}
