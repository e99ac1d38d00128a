/*
 * A charged physical strike. Target selection rejects empty cells, the caster and allies, and a
 * valid pick moves the HUD to confirm. Confirming first applies a ChargeStrikeBuff to the caster,
 * built from the current turn. It then stores the target and the next turn number. OnPreTurn on
 * that turn deals 300% of ATK as one physical hit and clears the pending state. ChargeStrikeBuff
 * is a property buff whose transform raises PRES by 10%.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChargeStrike : AbsSkill
{
    /// <summary>
    /// Turn on which OnPreTurn releases the strike; -1 means none pending.
    /// </summary>
    private int NeedToReleaseTurn = -1;
    private AbsEntity ReleaseToEntity;

    public override void Init(AbsEntity entity)
    {
        SelfEntity = entity;

        Name = "技能书——蓄力一击";
        Description = "选中一个目标，当前回合进入蓄力状态、防御力+10%，所有敌方回合结束后对目标造成攻击力300%的物理伤害";
        ID = SkillLoader.GetSkillID(this);
        MaxCD = 3;
        CD = 0;

        // Reset here so a re-initialised skill holds no strike from an earlier use.
        NeedToReleaseTurn = -1;
        ReleaseToEntity = null;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var fc = FightController.Instance;
        var grid = fc.HexGrid;
        var hud = fc.HUDPanel;
        var scheduler = fc.FightScheduler;

        AbsEntity selectedEntity = null;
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
            // Given the current turn, which ChargeStrikeBuff passes to TurnDuration together with
            // a length of 1.
            var buff = new ChargeStrikeBuff(scheduler.CurrentTurn);
            var br = new BuffRecord
            {
                Target = SelfEntity,
                Buff = buff
            };
            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Buff(br));

            // Confirmed on turn 2, the strike lands in the pre-turn step of turn 3.
            NeedToReleaseTurn = scheduler.CurrentTurn + 1;
            ReleaseToEntity = selectedEntity;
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

    public override IEnumerator OnPreTurn()
    {
        if (NeedToReleaseTurn == FightController.Instance.FightScheduler.CurrentTurn)
        {
            // With ATK 50 this is a single physical hit of 150.
            var attackRecord = AttackRecord.OneCountAttack(
                SelfEntity,
                ReleaseToEntity,
                AttackType.PHYSICAL,
                SelfEntity.tempProperty.ATK * 3);

            var enumerator = FightController.Instance.AttackHealManager.Attack(attackRecord);
            while (enumerator.MoveNext()) yield return null;

            // Cleared after the attack has run, so the strike is dropped only once it has landed.
            ReleaseToEntity = null;
            NeedToReleaseTurn = -1;
        }
    }
}

public class ChargeStrikeBuff : SimplePropertyBuff
{
    public ChargeStrikeBuff(int start)
        : base("技能书——蓄力一击", "当前回合进入蓄力状态、防御力+10%",
        (input) =>
            {
                var result = input;

                var entityProperty = result.Item1;
                // The ulong cast truncates: PRES 47 becomes 51.
                entityProperty.PRES = (ulong)(entityProperty.PRES * 1.1f);

                // The edited copy is stored back into the tuple, which is what the lambda returns.
                result.Item1 = entityProperty;

                return result;
            }, BuffTag.BUFF, new TurnDuration(start, 1))
    { }
}
