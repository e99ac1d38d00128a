/*
 * Wolf howl: acting only yields Released; the effect is in OnPreRound, which raises the entity's
 * temporary ATK by 20% when it is a WolfEntity.
 */
using System.Collections;
using System.Collections.Generic;

public class WolfHowl : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<WolfHowl>(this);
        Name = "狼——狼啸";
        Description = "敌方回合开始触发，狼群攻击加20%（所有狼总共触发一次）";
        MaxCD = CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        yield return ElementaryAction.Released;
    }

    public override IEnumerator OnPreRound()
    {
        var fightController = FightController.Instance;
        var hud = fightController.HUDPanel;

        if (SelfEntity is WolfEntity)
        {
            // The bonus is truncated by the cast: ATK 47 gains 9, giving 56.
            SelfEntity.tempProperty.ATK += (ulong)(SelfEntity.tempProperty.ATK * 0.2);
        }

        yield break;
    }
}
