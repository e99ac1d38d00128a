/*
 * Rock-shell skill: a zero-cooldown magic attack on a chosen enemy for 250% of temporary ATK.
 * OnAct prepares the grid and hands its callbacks to SkillHelper.ScaffoldedAct; the grid-click
 * callback validates and stores the target in captured locals, and the confirm callback reads them
 * to build the attack.
 */
using System.Collections.Generic;

public class RockShell : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "魔道具：手炮——岩炮弹";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<RockShell>(this);
        Description = "对选中目标造成攻击力250%的魔法攻击";
        MaxCD = CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var fightController = FightController.Instance;
        var grid = fightController.HexGrid;
        var hud = fightController.HUDPanel;

        // Shared by the click and confirm closures; each valid click overwrites them.
        HexCell selectedCell = null;
        AbsEntity selectedEntity = null;

        // OnAct itself has no yield, so this grid setup runs at the call, before the returned
        // enumerator is advanced.
        grid.ClearTouchedColor();
        grid.SetAlternativeRange(new AllRange());
        return SkillHelper.ScaffoldedAct(SkillHelper.EmptyIEnumeratorFunc,
            () =>
            {
                return OnConfirmFunc();

                IEnumerator<ExtendedElementaryAction> OnConfirmFunc()
                {
                    yield return ExtendedElementaryAction.Released;
                    //造成伤害
                    var record = new AttackRecord()
                    {
                        Source = SelfEntity,
                        Target = selectedEntity,
                        Attack = new Attack()
                        {
                            Count = 1,
                            Damage = SelfEntity.tempProperty.ATK * 2.5f,
                            Type = AttackType.MAGIC
                        }
                    };
                    // Damage is ATK times 2.5, so ATK 40 gives 100; the BreakAction after the
                    // attack makes ScaffoldedAct leave its input loop and clear the grid.
                    yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Attack(record));
                    yield return ExtendedElementaryAction.BreakAction;
                }
            },
            SkillHelper.SimpleOnCancel, gridTouchInputData =>
            {
                return OnClickGridCell();

                IEnumerator<ExtendedElementaryAction> OnClickGridCell()
                {
                    //获取实体
                    var entity = gridTouchInputData.Entity;
                    if (!entity)
                    {
                        hud.Notice("该位置没有实体");
                        // ScaffoldedAct stops pulling this enumerator on ContinueAction, so the
                        // checks below never run for this click and selection goes on.
                        yield return ExtendedElementaryAction.ContinueAction;
                    }
                    //如果是自己
                    if (entity == SelfEntity)
                    {
                        hud.Notice("不能攻击自己");
                        yield return ExtendedElementaryAction.ContinueAction;
                    }
                    //如果是友方
                    if (entity.campTag == SelfEntity.campTag)
                    {
                        hud.Notice("不能攻击友方");
                        yield return ExtendedElementaryAction.ContinueAction;
                    }

                    // Only an occupied cell holding a non-self entity of another camp gets here;
                    // the HUD then offers confirmation.
                    selectedCell = gridTouchInputData.Cell;
                    selectedEntity = entity;
                    grid.SetTouchColorOfOnlyOneCell(selectedCell);
                    hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);

                    // Marker 0 lets the enumerator finish normally; ScaffoldedAct then yields None
                    // and waits for the next input.
                    yield return ExtendedElementaryAction.None;
                }
            });
    }
}
