/*
 * Knight-sword effect: after each attack, a 20% roll attaches a KnightSwordBuff to the attack's
 * target, and that buff lowers the target's PRES to 80% while it lasts.
 */
using System.Collections;
using System.Collections.Generic;

public class KnightSwordSE : AbsSpecialEffect
{
    public override void Init<T>(T entity)
    {
        SelfEntity = entity;
        Name = "骑士大剑——特殊效果";
        Description = "20%概率减少攻击目标20%防御力，持续两回合";
    }

    public override IEnumerator OnAfterAttack(AttackRecord atk, AbsSkill skill)
    {
        // The 80% branch ends the coroutine without attaching any buff.
        if (!FightRandom.RandomBool(0.2f))
            yield break;
        var target = atk.Target;
        // The buff's duration is anchored to the scheduler's current turn at the moment of the
        // attack.
        var buff = new BuffRecord()
        {
            Buff = new KnightSwordBuff(FightController.Instance.FightScheduler.CurrentTurn),
            Target = target
        };
        FightController.Instance.BuffManager.Attach(buff);
    }
}
public class KnightSwordBuff : SimplePropertyBuff
{
    public KnightSwordBuff(int start) : base("骑士大剑——特殊效果BUFF",
                                            "减少攻击目标20%防御力，持续两回合",
                                            input =>
                                            {
                                                var (property, extraProperty) = input;
                                                // The ulong cast truncates the float result: PRES 57
                                                // gives 45.6, stored as 45.
                                                property.PRES = (ulong)(property.PRES * 0.8f);
                                                return (property, extraProperty);
                                            }, BuffTag.DEBUFF, new TurnDuration(start, 3))
    { }
}
