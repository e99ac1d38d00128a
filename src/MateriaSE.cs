/*
 * Raises magic attack damage by 20%: OnBeforeAttack records whether the attack is magic, and
 * AmendAttackDamage reads that flag, so 100 becomes 120.
 */
using System.Collections;
using System.Collections.Generic;

public class MateriaSE : AbsSpecialEffect
{
    bool isMagic = false;
    public override void Init<T>(T entity)
    {
        SelfEntity = entity;
        Name = "魔晶石——特殊效果";
        Description = "魔法攻击伤害增加20%";

        isMagic = false;
    }

    public override IEnumerator OnBeforeAttack(AttackRecord atk, AbsSkill skill)
    {
        // Reassigned on every attack, so a physical attack clears a flag left by a magic one.
        isMagic = atk.Attack.Type == AttackType.MAGIC;
        yield break;
    }

    public override float AmendAttackDamage(float damage)
    {
        if (isMagic)
            return damage * 1.2f;
        return damage;
    }
}
