/*
 * Robe effect: after each attack, a 20% roll lowers the used skill's cooldown through DecreaseCD;
 * otherwise nothing changes.
 */
using System.Collections;
using System.Collections.Generic;

public class TheGreatMageRobeSE : AbsSpecialEffect
{
    public override void Init<T>(T entity)
    {
        SelfEntity = entity;
        Name = "大魔法师法袍——特殊效果";
        Description = "释放技能有20%的概率减少1回合CD";
    }

    public override IEnumerator OnAfterAttack(AttackRecord atk, AbsSkill skill)
    {
        if (FightRandom.RandomBool(0.2f))
        {
            skill.DecreaseCD();
        }
        yield break;
    }
}
