/*
 * Hand-cannon effect: Init swaps the first skill of one entity type for RockShell, and each attack
 * rolls once, arming exactly one of two one-shot flags. OnBeforeAttack sets the flag, then
 * AmendAttackDamage or OnAfterAttack consumes it, so the order before, amend, after is required.
 */
using System.Collections;
using System.Collections.Generic;

public class HandGunSE : AbsSpecialEffect
{
    bool NeedToDecreaseCD = false;
    bool NeedToIncreaseDamage = false;
    public override void Init<T>(T entity)
    {
        SelfEntity = entity;
        Name = "魔道具：手炮——特殊效果";
        Description = "菲利斯佩戴后一技能变为岩炮弹：对选中目标造成攻击力250%的魔法攻击。无冷却\n";
        Description += "魔法师佩戴后有50%概率使CD-1，有50%概率使技能伤害提升50%。";
        switch (EntityLoader.GetEntityType(entity))
        {
            case EntityLoader.EntityType.菲利斯:
                entity.FirstSkill = new RockShell();
                break;
            case EntityLoader.EntityType.安娜:
                break;
            default:
                break;
        }
        // Resets both flags so no armed bonus carries over from before Init.
        NeedToDecreaseCD = NeedToIncreaseDamage = false;
    }
    public override IEnumerator OnAfterAttack(AttackRecord atk, AbsSkill skill)
    {
        if (NeedToDecreaseCD)
        {
            NeedToDecreaseCD = false;
            skill.DecreaseCD();
        }
        yield break;
    }
    public override float AmendAttackDamage(float damage)
    {
        if(NeedToIncreaseDamage)
        {
            // Cleared on first use, so only the first amendment after the roll is boosted: 100
            // becomes 150.
            NeedToIncreaseDamage = false;
            return damage * 1.5f;
        }
        return damage;
    }

    public override IEnumerator OnBeforeAttack(AttackRecord atk, AbsSkill skill)
    {
        if(FightRandom.RandomBool(0.5f))
        {
            NeedToDecreaseCD = true;
        }
        else
        {
            NeedToIncreaseDamage = true;
        }
        yield break;
    }
}
