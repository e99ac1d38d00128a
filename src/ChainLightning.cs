/*
 * A targeted, delayed magic skill. OnAct lets the player pick any enemy on the grid, refusing
 * empty cells, the caster and allies. Confirming stores the target and a release turn two turns
 * ahead. OnPreTurn compares that turn with the scheduler's current turn. When they match, it hits
 * the stored target for 180% of ATK, then a randomly drawn enemy for 100%, running each attack
 * coroutine to completion before going on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChainLightning : AbsSkill
{
    /// <summary>
    /// Turn whose pre-turn step fires the release; -1 while nothing is pending.
    /// </summary>
    private int NeedToReleaseOnTurn = -1;
    private AbsEntity ReleaseToEntity;

    public override void Init(AbsEntity entity)
    {
        SelfEntity = entity;

        Name = "技能书——闪电链";
        Description = "选中施法目标，施法后进入吟唱，在所有敌方回合结束后对施法目标造成攻击力180%的魔法伤害，并对随机一敌方目标造成攻击力100%的魔法伤害";
        ID = SkillLoader.GetSkillID(this);
        MaxCD = 3;
        CD = 0;
    }

    public override IEnumerator OnPreTurn()
    {
        if (NeedToReleaseOnTurn == FightController.Instance.FightScheduler.CurrentTurn)
        {
            var attackRecord = new AttackRecord
            {
                Source = SelfEntity,
                Target = ReleaseToEntity,
                Attack = new Attack
                {
                    Count = 1,
                    Damage = SelfEntity.tempProperty.ATK * 1.8f,
                    Type = AttackType.MAGIC
                },
            };

            // Steps the attack coroutine to its end, yielding once per step, so the second hit
            // starts only after the first has resolved.
            var enumerator = FightController.Instance.AttackHealManager.Attack(attackRecord);
            while (enumerator.MoveNext()) yield return null;

            var nextTarget = FightController.Instance.EntityManager.GetRandomEnemyBasedOnTaunt(SelfEntity);

            // With no enemy to draw, the second hit is skipped.
            if (nextTarget == null)
            {
                yield break;
            }

            attackRecord = new AttackRecord
            {
                Source = SelfEntity,
                Target = nextTarget,
                Attack = new Attack
                {
                    Count = 1,
                    Damage = SelfEntity.tempProperty.ATK,
                    Type = AttackType.MAGIC
                },
            };

            enumerator = FightController.Instance.AttackHealManager.Attack(attackRecord);
            while (enumerator.MoveNext()) yield return null;



            NeedToReleaseOnTurn = -1;
            ReleaseToEntity = null;
        }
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
            // Relies on the entity's bool conversion to treat a click on an empty cell as having
            // no target.
            if(clickedEntity == false)
            {
                hud.Notice("该位置没有实体");
                // ContinueAction keeps the selection open for another click.
                yield return ExtendedElementaryAction.ContinueAction;
                yield break;
            }

            if(clickedEntity == SelfEntity)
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
            // Confirmed on turn 3, the release fires in the pre-turn step of turn 5.
            NeedToReleaseOnTurn = fc.FightScheduler.CurrentTurn + 2;
            ReleaseToEntity = selectedEntity;
            yield return ExtendedElementaryAction.BreakAction;
        }

        grid.ClearTouchedColor();

        // AllRange puts every cell in reach, so only the checks in onClick limit the target.
        grid.SetAlternativeRange(new AllRange());
        return SkillHelper.ScaffoldedAct(
            SkillHelper.EmptyIEnumeratorFunc,
            ActionOnConfirm,
            SkillHelper.SimpleOnCancel,
            onClick);
    }
}
