/*
 * Builds a two-stage basic attack for an entity: first a move to a cell within hex distance 2,
 * then a single physical hit on an adjacent target. OnAct runs two SkillHelper.ScaffoldedAct
 * sequences one after the other and passes on every ElementaryAction each one yields. Local
 * handlers supply each stage's init, confirm, cancel and cell-click steps. They share selectedCell
 * and selectedEntity through closure: the touch handlers record the player's choice and switch the
 * HUD to TargetConfirm, and the confirm handlers turn that choice into a Move or Attack action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class NormalSkillForPhyllis : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "菲利斯——普通攻击";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<NormalSkillForPhyllis>(this);
        Description = "可移动至两格以内的目标位置，可选中角色身边一格以内的单个目标造成攻击力100%的物理伤害";
        MaxCD = 0;
        CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        FightController fc = FightController.Instance;
        PositionManager pm = fc.PositionManager;
        FightHUDPanel hud = fc.HUDPanel;
        HexGrid grid = fc.HexGrid;
        HexCell selectedCell = null;
        AbsEntity selectedEntity = null;

        IEnumerator<ElementaryAction> moveAct = SkillHelper.ScaffoldedAct(
            init: () => NormalSkill_OnTouchSelect(),
            onConfirm: () => NormalSkill_OnTouchConfirm(),
            onCancel: SkillHelper.SimpleOnCancel,
            onClickGridCell: (gridTouchInputData) => NormalSkill_OnTouchCell(gridTouchInputData)
        );
        // The movement sequence is drained completely before the attack sequence is even created,
        // and each action is passed upward unchanged to whatever drives OnAct.
        while (moveAct.MoveNext())
            yield return moveAct.Current;

        // The attack stage uses its own cancel handler instead of SimpleOnCancel, so cancelling
        // here also resets the touch colour and the HUD state.
        IEnumerator<ElementaryAction> attackAct = SkillHelper.ScaffoldedAct(
            init: () => NormalSkill_OnTouchSelect2(),
            onConfirm: () => NormalSkill_OnTouchConfirm2(),
            onCancel: () => NormalSkill_OnCancel2(),
            onClickGridCell: (gridTouchInputData) => NormalSkill_OnTouchCell2(gridTouchInputData)
        );
        while (attackAct.MoveNext())
            yield return attackAct.Current;

        IEnumerator<ExtendedElementaryAction> NormalSkill_OnTouchSelect()
        {
            grid.ClearAlternatives();
            // The highlighted range is the same radius 2 that the touch handler checks, so what
            // is shown and what is accepted stay in step.
            grid.SetAlternativeRange(new CenterRadiusRange(SelfEntity.position, 2));
            yield return ExtendedElementaryAction.None;
        }

        IEnumerator<ExtendedElementaryAction> NormalSkill_OnTouchConfirm()
        {
            yield return ExtendedElementaryAction.Released;
            // selectedCell is only set by a valid touch in NormalSkill_OnTouchCell, so
            // confirming before a valid cell has been picked would leave it null here.
            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Move(selectedCell.coordinates));
            yield return ExtendedElementaryAction.BreakAction;
        }

        IEnumerator<ExtendedElementaryAction> NormalSkill_OnTouchCell(GridTouchInputData gridTouchInputData)
        {
            HexCoordinates position = gridTouchInputData.Cell.coordinates;
            // A cell is accepted only if the PositionManager allows the move and the cell lies
            // within hex distance 2. For example, a free cell three steps away is rejected with a
            // notice, and selectedCell keeps whatever value it had before.
            if(pm.CanMoveTo(SelfEntity, position) && position.DistanceTo(SelfEntity.position) <= 2 ){
                selectedCell = gridTouchInputData.Cell;
                grid.SetTouchColorOfOnlyOneCell(selectedCell);
                // Moving the HUD to TargetConfirm is what lets the player trigger
                // NormalSkill_OnTouchConfirm for the recorded cell.
                hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
                
                yield return ExtendedElementaryAction.None;
            }else{
                hud.Notice("无法移动到该位置");
                yield return ExtendedElementaryAction.None;
            }
        }

        IEnumerator<ExtendedElementaryAction> NormalSkill_OnTouchSelect2()
        {
            grid.ClearAlternatives();
            // Radius 1 here matches the distance check in NormalSkill_OnTouchCell2, so only
            // highlighted cells can pass as targets.
            grid.SetAlternativeRange(new CenterRadiusRange(SelfEntity.position, 1));
            yield return ExtendedElementaryAction.None;
        }

        IEnumerator<ExtendedElementaryAction> NormalSkill_OnTouchConfirm2()
        {
            // Damage is 100% of the entity's current tempProperty.ATK in one hit, so ATK 40 gives
            // 40 damage. The target is whatever NormalSkill_OnTouchCell2 last stored in
            // selectedEntity.
            AttackRecord attackRecord = new AttackRecord()
            {
                Source = SelfEntity,
                Target = selectedEntity,
                Attack = new Attack
                {
                    Count = 1,
                    Damage = SelfEntity.tempProperty.ATK * 1f,
                    Type = AttackType.PHYSICAL
                }
            };

            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Attack(attackRecord));
            yield return ExtendedElementaryAction.BreakAction;
        }

        IEnumerator<ExtendedElementaryAction> NormalSkill_OnCancel2()
        {
            // Clears the touch highlight and the attack range and puts the HUD back into target
            // selection before breaking out of the attack stage.
            grid.ClearTouchedColor();
            grid.ClearAlternatives();
            hud.ChangeState(FightHUDPanel.HUDPanelState.TargetSelect);

            yield return ExtendedElementaryAction.BreakAction;
        }

        IEnumerator<ExtendedElementaryAction> NormalSkill_OnTouchCell2(GridTouchInputData gridTouchInputData)
        {
            AbsEntity touchedEntity = null;
            HexCell targetCell = null;

            touchedEntity = gridTouchInputData.Entity;
            // The checks run in this order: no entity, the caster itself, the same campTag, then
            // distance greater than 1. Each failed check posts a notice and yields a no-op action
            // followed by ContinueAction.
            if(!touchedEntity){
                hud.Notice("该位置没有实体");
                yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.None);
                yield return ExtendedElementaryAction.ContinueAction;
            }

            if(touchedEntity == SelfEntity){
                hud.Notice("不能攻击自己");
                yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.None);
                yield return ExtendedElementaryAction.ContinueAction;
            }

            if(touchedEntity.campTag == SelfEntity.campTag){
                hud.Notice("不能攻击友方");
                yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.None);
                yield return ExtendedElementaryAction.ContinueAction;
            }

            if(gridTouchInputData.Cell.coordinates.DistanceTo(SelfEntity.position) > 1){
                hud.Notice("超出攻击范围");
                yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.None);
                yield return ExtendedElementaryAction.ContinueAction;
            }

            targetCell = gridTouchInputData.Cell;
            // Stores the entity that NormalSkill_OnTouchConfirm2 will attack. The cell is
            // highlighted alone and the HUD moves to confirmation.
            selectedEntity = gridTouchInputData.Entity;
            grid.SetTouchColorOfOnlyOneCell(targetCell);
            hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
            
            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.None);
        }
    }
}
