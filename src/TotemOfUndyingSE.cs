/*
 * Once-per-Init totem: when damage at least equals the wearer's HP, OnBeforeApplyDamage yields
 * ExemptDamage, then attaches an InvincibleBuff to the wearer and marks itself used. Init resets
 * the used flag.
 */
using System.Collections;
using System.Collections.Generic;

public class TotemOfUndyingSE : AbsSpecialEffect
{
    bool used = false;
    public override void Init<T>(T entity)
    {
        SelfEntity = entity;
        Name = "不死图腾——特殊效果";
        Description = "受到致命伤害后，免疫此次伤害，并获得无敌，持续至所有敌方回合结束。每场战斗仅触发一次。";
        used = false;
    }

    public override IEnumerator<BeforeApplyDamageSpecialEffectType> OnBeforeApplyDamage(long damage)
    {
        // After one trigger, later hits pass through untouched until Init runs again.
        if (used)
            yield break;
        // Damage counts as lethal when it is at least the wearer's remaining HP. Example: HP 30 and
        // damage 30 triggers.
        if (damage < (long)SelfEntity.property.HP)
            yield break;
        //前提：这次伤害致命
        yield return BeforeApplyDamageSpecialEffectType.ExemptDamage;
        
        //已经免疫伤害，添加无敌Buff
        var buff = new BuffRecord()
        {
            Buff = new InvincibleBuff(FightController.Instance.FightScheduler.CurrentTurn),
            Target = SelfEntity
        };
        // Runs only when the caller advances the enumerator past ExemptDamage; if it stops there,
        // neither the buff nor the used flag is set.
        FightController.Instance.BuffManager.Attach(buff);
        used = true;
    }
}

public class InvincibleBuff : SimplePropertyBuff
{
    public InvincibleBuff(int start) : base("无敌BUFF",
                                            "免疫所有伤害，闪避率100%",
                                            input =>
                                            {
                                                var (property, extraProperty) = input;
                                                // DR is set to 100, not added, overriding whatever
                                                // value earlier modifiers left.
                                                property.DR = 100;
                                                return (property, extraProperty);
                                            }, BuffTag.BUFF, new TurnDuration(start, 0))
    { }
}
