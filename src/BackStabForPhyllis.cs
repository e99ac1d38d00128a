/*
 * Implements a targeted melee skill: the player picks an enemy on the grid, and the act phase then
 * either strikes in place or first dashes beside the target and strikes. OnAct marks every cell as
 * selectable and passes two local routines to SkillHelper.ScaffoldedAct. The selection routine
 * checks the touched entity and stores selectedCell and selectedEntity. The act routine later
 * reads those two values, so a selection has to be accepted before the act runs. Damage is 2.0
 * times ATK when the target is adjacent and 1.5 times ATK after a dash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class BackStabForPhyllis : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "菲利斯——突袭/背刺";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<BackStabForPhyllis>(this);

        Description = "若选中距离角色一格以外的单个敌方目标，将突袭至敌方身边（优先选取背后），造成攻击力150%的物理伤害；若选中距离角色一格以内的单个目标，将对敌方发起背刺，造成攻击力200%的物理伤害";
        MaxCD = 2;
        CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        // Both local routines capture these two variables; InternalSelectCoordinates fills them
        // and InternalDoAct reads them.
        HexCell selectedCell = null;
        AbsEntity selectedEntity = null;


        HexGrid grid = FightController.Instance.HexGrid;
        PositionManager pm = FightController.Instance.PositionManager;
        FightHUDPanel hud = FightController.Instance.HUDPanel;

        // Old highlights are cleared, then the whole grid is marked as candidate cells. This
        // happens here, before ScaffoldedAct is called, which is why an empty prepare function is
        // passed.
        grid.ClearAlternatives();
        grid.SetAlternativeRange(new AllRange());
        return SkillHelper.ScaffoldedAct(
            SkillHelper.EmptyIEnumeratorFunc,
            InternalDoAct,
            SkillHelper.SimpleOnCancel,
            InternalSelectCoordinates
        );
        IEnumerator<ExtendedElementaryAction> InternalSelectCoordinates(GridTouchInputData gridTouchInputData)
        {
            HexCell cell = gridTouchInputData.Cell;
            AbsEntity entity = gridTouchInputData.Entity;

            // Each failed check posts a notice and yields ContinueAction instead of accepting the
            // touched entity.
            if (entity == null)
            {
                hud.Notice("该位置没有实体");
                yield return ExtendedElementaryAction.ContinueAction;
            }
            if (entity == SelfEntity)
            {
                hud.Notice("不能攻击自己");
                yield return ExtendedElementaryAction.ContinueAction;
            }
            if (entity.campTag == SelfEntity.campTag)
            {
                hud.Notice("不能攻击友方");
                yield return ExtendedElementaryAction.ContinueAction;
            }
            // A target more than one cell away needs at least one neighbor cell that is on the
            // grid and unoccupied. Otherwise there is nowhere to dash to. This uses the same test
            // as the landing search in InternalDoAct.
            if (entity.position.DistanceTo(SelfEntity.position) > 1)
            {
                bool canReachNearby = entity.Range.GetNeighbors().Any((HexCoordinates coord) =>
                {
                    return grid.Contains(coord) && !pm.ExistedOn(coord);
                });
                
                if (! canReachNearby)
                {
                    hud.Notice("无法突袭到该实体的位置");
                    yield return ExtendedElementaryAction.ContinueAction;
                }
            }

            selectedCell = cell;
            selectedEntity = entity;
            grid.SetTouchColorOfOnlyOneCell(selectedCell);
            hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);

            yield return ExtendedElementaryAction.None;
        }
        IEnumerator<ExtendedElementaryAction> InternalDoAct()
        {
            yield return ExtendedElementaryAction.Released;

            // Distance is measured again at act time, from the caster to the selected cell, and it
            // picks the branch below. For example, a distance of 1 takes the backstab and a
            // distance of 3 takes the dash.
            int distance = SelfEntity.position.DistanceTo(selectedCell.coordinates);
            // Example: with an ATK of 120, the backstab deals 240 and the dash attack deals 180.
            float dmg = SelfEntity.tempProperty.ATK * 1.0f;

            Debug.Log("距离：" + distance);

            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.TurnTo(selectedEntity.position));

            if (distance <= 1)
            {
                dmg *= 2.0f;
            }
            else
            {
                dmg *= 1.5f;
                // 先找选中实体的背后
                List<HexCoordinates> orderedCoords = selectedEntity.position.GetNeighborsOrderedByBack(
                    SelfEntity.position, 
                    selectedEntity.Range.GetNeighbors());
                // The first cell in the back-first ordering that is on the grid and unoccupied
                // wins, so a free cell behind the target is chosen over one in front. If no cell
                // matches, the value stays HexCoordinates.None.
                HexCoordinates dashCoordinates = HexCoordinates.None;
                foreach (HexCoordinates coord in orderedCoords)
                {
                    if (grid.Contains(coord) && !pm.ExistedOn(coord))
                    {
                        dashCoordinates = coord;
                        break;
                    }
                }
                Debug.Log("突袭到："+ dashCoordinates);

                
                // The caster faces the landing cell and moves there; only after that is the attack
                // issued.
                yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.ForceTurnTo(dashCoordinates));
                yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.ForceMove(dashCoordinates));
            }

            // A single physical hit uses the dmg value from whichever branch was taken.
            AttackRecord attackRecord = new AttackRecord
            {
                Source = SelfEntity,
                Target = selectedEntity,
                Attack = new Attack
                {
                    Count = 1,
                    Damage = dmg,
                    Type = AttackType.PHYSICAL
                }
            };
            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Attack(attackRecord));
            
            // BreakAction ends the scaffolded act after the attack.
            yield return ExtendedElementaryAction.BreakAction;

        }
    }
}
