/*
 * Ice impact, a player-targeted skill built on SkillHelper.ScaffoldedAct from four steps. Input
 * preparation is empty. A touch handler checks the touched entity and stores it. A confirm step
 * attacks the stored entity. Cancel uses SimpleOnCancel. selectedCell and selectedEntity are
 * locals captured by both lambdas, so the touch handler writes what the confirm step reads. On
 * confirm, the target takes 1.5× ATK magic damage and, unless it is tagged BOSS, also gets a
 * CannotActBuff.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class IceImpact : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        SelfEntity = entity;
        Name = "技能书——寒冰冲击";
        Description = "选中一个敌方目标对其造成攻击力150%的魔法伤害，并使其无法行动一回合（控制效果对boss不生效）";
        ID = SkillLoader.GetSkillID(this);
        MaxCD = 2;
        CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        FightController fc = FightController.Instance;
        HexGrid grid = fc.HexGrid;
        FightHUDPanel hud = fc.HUDPanel;
        //等待输入
        HexCell selectedCell = null;
        AbsEntity selectedEntity = null;
        grid.ClearTouchedColor();
        AllRange range = new AllRange();
        // OnAct is not itself an iterator, so this grid setup runs as soon as it is called, before
        // the scaffold is advanced.
        grid.SetAlternativeRange(range);
        return SkillHelper.ScaffoldedAct(
            SkillHelper.EmptyIEnumeratorFunc,
            () =>
            {
                IEnumerator<ExtendedElementaryAction> OnConfirmed()
                {
                    //等待至目标确定界面
                    yield return ExtendedElementaryAction.Released;
                    AttackRecord attackRecord = new AttackRecord()
                    {
                        Source = SelfEntity,
                        Target = selectedEntity,
                        Attack = new Attack()
                        {
                            Count = 1,
                            Damage = SelfEntity.tempProperty.ATK * 1.5f,
                            Type = AttackType.MAGIC
                        }
                    };
                    yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Attack(attackRecord));
                    // A boss still takes the damage but does not get the control debuff.
                    if (selectedEntity.roleTag != EntityRoleTag.BOSS)
                    {
                        BuffRecord buffRecord = new BuffRecord()
                        {
                            Target = selectedEntity,
                            Buff = new CannotActBuff(fc.FightScheduler.CurrentTurn)
                        };
                        yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Buff(buffRecord));
                    }

                    yield return ExtendedElementaryAction.BreakAction;
                }

                return OnConfirmed();
            },
            SkillHelper.SimpleOnCancel,
            gridTouchInputData =>
            {
                IEnumerator<ExtendedElementaryAction> SelectTarget()
                {
                    var entity = gridTouchInputData.Entity;
                    // Each rejected touch shows the reason and yields ContinueAction, and it
                    // leaves any earlier selection untouched.
                    if (!entity)
                    {
                        hud.Notice("该位置没有实体");
                        yield return ExtendedElementaryAction.ContinueAction;
                        yield break;
                    }

                    if (entity == SelfEntity)
                    {
                        hud.Notice("不能攻击自己");
                        yield return ExtendedElementaryAction.ContinueAction;
                        yield break;
                    }

                    // The self check runs first, so touching the caster shows the self notice
                    // rather than the ally notice.
                    if (entity.campTag == SelfEntity.campTag)
                    {
                        hud.Notice("不能攻击友方");
                        yield return ExtendedElementaryAction.ContinueAction;
                        yield break;
                    }

                    // Only a touch that passes the checks overwrites the selection, so a later
                    // valid touch replaces an earlier one.
                    selectedCell = gridTouchInputData.Cell;
                    selectedEntity = gridTouchInputData.Entity;
                    //设置可选中状态
                    grid.SetTouchColorOfOnlyOneCell(selectedCell);
                    hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
                    yield return ExtendedElementaryAction.None;
                }

                return SelectTarget();
            }
        );
    }

    
}
