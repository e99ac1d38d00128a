/*
 * Staff effect: after each attack, a 20% roll attaches a TheGreatMageStaffBuff to the target,
 * which adds 10 to the target's Vulnerability while the buff is active.
 */
using System.Collections;
using System.Collections.Generic;

public class TheGreatMageStaffSE : AbsSpecialEffect
{
    public override void Init<T>(T entity)
    {
        SelfEntity = entity;
        Name = "大魔法师法杖——特殊效果";
        Description = "20%概率使敌方目标受到的伤害提升10%，持续两回合";
    }

    public override IEnumerator OnAfterAttack(AttackRecord atk, AbsSkill skill)
    {
        if (!FightRandom.RandomBool(0.2f))
            yield break;
        var target = atk.Target;
        // The buff's duration is anchored to the scheduler's current turn when the buff is
        // created.
        var buff = new BuffRecord()
        {
            Buff = new TheGreatMageStaffBuff(FightController.Instance.FightScheduler.CurrentTurn),
            Target = target
        };
        FightController.Instance.BuffManager.Attach(buff);
    }
}
public class TheGreatMageStaffBuff : SimplePropertyBuff
{
    public TheGreatMageStaffBuff(int start) : base("大魔法师法杖——特殊效果BUFF",
                                            "受到的伤害提升10%，持续两回合",
                                            input =>
                                            {
                                                var (property, extraProperty) = input;
                                                // Added to the existing value rather than assigned,
                                                // so 5 becomes 15.
                                                extraProperty.Vulnerability += 10;
                                                return (property, extraProperty);
                                            }, BuffTag.DEBUFF, new TurnDuration(start, 3))
    { }
}
