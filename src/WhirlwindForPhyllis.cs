/*
 * Builds a cooldown skill in which the entity steps to a cell within hex distance 1 and then hits
 * every entity that TrueRangeEntities returns around that cell. OnAct returns a single
 * SkillHelper.ScaffoldedAct directly, and its local handlers share selectedCell through closure.
 * The cell handler validates and records the destination. The confirm handler tints the area
 * around the current position for one step, moves to the destination, then emits one Attack per
 * gathered entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class WhirlwindForPhyllis : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "菲利斯——旋风斩";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<WhirlwindForPhyllis>(this);
        Description = "可移动至一格以内的目标位置，对距离角色一格以内的所有敌方目标造成150%的物理伤害";
        MaxCD = 3;
        CD = 0;
    }
    public override IEnumerator<ElementaryAction> OnAct()
    {
        FightController fc = FightController.Instance;
        PositionManager pm = fc.PositionManager;
        FightHUDPanel hud = fc.HUDPanel;
        HexGrid grid = fc.HexGrid;
        HexCell selectedCell = null;

        return SkillHelper.ScaffoldedAct(
            init: () => NormalSkill_OnTouchSelect(),
            onConfirm: () => NormalSkill_OnTouchConfirm(),
            onCancel: SkillHelper.SimpleOnCancel,
            onClickGridCell: (gridTouchInputData) => NormalSkill_OnTouchCell(gridTouchInputData)
        );

        IEnumerator<ExtendedElementaryAction> NormalSkill_OnTouchSelect()
        {
            grid.ClearAlternatives();
            grid.SetAlternativeRange(new CenterRadiusRange(SelfEntity.position, 1));
            yield return ExtendedElementaryAction.None;
        }

        IEnumerator<ExtendedElementaryAction> NormalSkill_OnTouchConfirm()
        {
            // Every cell within radius 1 of the current position is tinted orange (1, 165/255, 0).
            // The code yields once and then resets those same cells, so the tint lasts only until
            // the sequence advances past that first None.
            foreach (var item in grid.TrueRange(SelfEntity.position, 1))
            {
                HexCell cell = grid.GetCell(item);
                cell.SetAddonColor(new Color(1, 165f / 255, 0));
            }
            yield return ExtendedElementaryAction.None;
            foreach (var item in grid.TrueRange(SelfEntity.position, 1))
            {
                HexCell cell = grid.GetCell(item);
                cell.ResetAddonColor();
            }
            yield return ExtendedElementaryAction.Released;
            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Move(selectedCell.coordinates));

            // Entities are gathered around selectedCell, the destination, not the starting
            // position. SelfEntity is also passed to TrueRangeEntities.
            List<AbsEntity> entities = grid.TrueRangeEntities(selectedCell.coordinates, 1, SelfEntity);

            foreach (var item in entities)
            {
                // Each entity gets its own record with 1.5 times ATK in one hit, so ATK 40 gives
                // 60 damage to each target.
                AttackRecord attackRecord = new AttackRecord()
                {
                    Source = SelfEntity,
                    Target = item,
                    Attack = new Attack
                    {
                        Count = 1,
                        Damage = SelfEntity.tempProperty.ATK * 1.5f,
                        Type = AttackType.PHYSICAL
                    }
                };
                yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Attack(attackRecord));
            }

            // BreakAction follows the loop, so if no entities are returned the skill still moves
            // and then ends.
            yield return ExtendedElementaryAction.BreakAction;
        }

        IEnumerator<ExtendedElementaryAction> NormalSkill_OnTouchCell(GridTouchInputData gridTouchInputData)
        {
            HexCoordinates position = gridTouchInputData.Cell.coordinates;

            // This is the same check as the basic attack's move, but with radius 1, which matches
            // the range highlighted in NormalSkill_OnTouchSelect.
            if(pm.CanMoveTo(SelfEntity, position) && position.DistanceTo(SelfEntity.position) <= 1){
                selectedCell = gridTouchInputData.Cell;
                grid.SetTouchColorOfOnlyOneCell(selectedCell);
                hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
                yield return ExtendedElementaryAction.None;
            }else{
                hud.Notice("无法移动到该位置");
                yield return ExtendedElementaryAction.None;
            }
        }
    }
}
