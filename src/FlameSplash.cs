/*
 * A direct magic hit followed by a burn. Target selection rejects empty cells, the caster and
 * allies. Confirming yields an attack of 150% of the caster's ATK on the target. It then yields a
 * BurnBuff carrying 80% of that ATK, the current turn and the caster as source. Each OnApply call
 * deals the stored damage as a magic attack through the target's OnAttacked, but only while the
 * duration still needs applying. BurnBuff asks for removal once that duration is no longer valid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameSplash : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        SelfEntity = entity;

        Name = "技能书——火焰溅射";
        Description = "选中一个敌方目标对其造成攻击力150%的魔法伤害，之后每回合对其造成攻击力80%的灼烧伤害，持续两回合";
        ID = SkillLoader.GetSkillID(this);
        MaxCD = 3;
        CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var fc = FightController.Instance;
        var grid = fc.HexGrid;

        AbsEntity selectedEntity = null;

        var hud = fc.HUDPanel;

        HexCell selectedCell = null;

        IEnumerator<ExtendedElementaryAction> onClick(GridTouchInputData gridTouchInputData)
        {
            var clickedEntity = gridTouchInputData.Entity;
            if (clickedEntity == false)
            {
                hud.Notice("该位置没有实体");
                yield return ExtendedElementaryAction.ContinueAction;
                yield break;
            }

            if (clickedEntity == SelfEntity)
            {
                hud.Notice("不能攻击自己");
                yield return ExtendedElementaryAction.ContinueAction;
                yield break;
            }

            if (clickedEntity.campTag == SelfEntity.campTag)
            {
                hud.Notice("不能攻击友方");
                yield return ExtendedElementaryAction.ContinueAction;
                yield break;
            }

            selectedCell = gridTouchInputData.Cell;
            selectedEntity = gridTouchInputData.Entity;

            grid.SetTouchColorOfOnlyOneCell(selectedCell);
            hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
            yield return ExtendedElementaryAction.None;
        }

        IEnumerator<ExtendedElementaryAction> ActionOnConfirm()
        {
            yield return ExtendedElementaryAction.Released;
            
            var attackRecord = new AttackRecord
            {
                Source = SelfEntity,
                Target = selectedEntity,
                Attack = new Attack
                {
                    Count = 1,
                    Damage = SelfEntity.tempProperty.ATK * 1.5f,
                    Type = AttackType.MAGIC,
                },
            };

            // Yielded ahead of the buff, so the attack action reaches the scaffold first.
            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Attack(attackRecord));

            // Burn damage is fixed at cast time: with ATK 100 each tick is 80, whatever ATK does
            // later.
            var buffRecord = new BuffRecord
            {
                Target = selectedEntity,
                Buff = new BurnBuff(SelfEntity.tempProperty.ATK * 0.8f, fc.FightScheduler.CurrentTurn, SelfEntity)
            };

            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Buff(buffRecord));

            yield return ExtendedElementaryAction.BreakAction;
        }

        grid.ClearTouchedColor();

        var range = new AllRange();
        grid.SetAlternativeRange(range);
        return SkillHelper.ScaffoldedAct(
            SkillHelper.EmptyIEnumeratorFunc,
            ActionOnConfirm,
            SkillHelper.SimpleOnCancel,
            onClick);
    }
}

public class BurnBuff : AbsBuff
{
    /// <summary>
    /// Per-tick damage, already scaled when the buff is built.
    /// </summary>
    private float Damage;
    private AbsDuration Duration;

    private AbsEntity Source;

    public BurnBuff(float damage, int start, AbsEntity source)
        :base("技能书——火焰溅射——灼烧", "每回合对其造成攻击力80%的灼烧伤害")
    {
        Damage = damage;
        // Passed the cast turn and 3; NeedApply and Valid on this object decide when ticks happen
        // and when the buff ends.
        Duration = new TurnDuration(start, 3);
        Source = source;
    }

    public override IEnumerator OnApply(AbsEntity entity)
    {
        // Outside the ticking span this application does nothing.
        if(Duration.NeedApply() == false)
        {
            yield break;
        }

        // Calls the target's OnAttacked directly with the caster as source, and steps that
        // coroutine to its end, yielding once per step.
        var attackCoroutine = entity.OnAttacked(Source, new Attack
        {
            Count = 1,
            Damage = Damage,
            Type = AttackType.MAGIC
        });

        while (attackCoroutine.MoveNext())
        {
            yield return null;
        }
    }

    public override bool NeedRemove()
    {
        // Removal follows validity alone, not the number of ticks dealt.
        return Duration.Valid() == false;
    }
}
