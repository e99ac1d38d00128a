/*
 * Defines an abstract heal skill; subclasses pass the isFriend flag through the constructor. OnAct
 * passes three routines to SkillHelper.ScaffoldedAct: a prepare routine that marks every cell
 * selectable, a selection routine that accepts only an entity of the caster's own camp, and an act
 * routine that heals that entity. selectedEntity carries the choice from selection to act. The
 * heal is 0.5 times ATK when isFriend is set, and 1 times ATK otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class NormalSkillForJis : AbsSkill
{
    private bool isFriend;
    public NormalSkillForJis(bool friend)
    {
        isFriend = friend;
    }
    public override void Init(AbsEntity entity)
    {
        // The ID is looked up with the abstract base type as the type argument, not the concrete
        // subclass.
        ID = SkillLoader.GetSkillID<NormalSkillForJis>(this);
        Name = "基斯——普通攻击";
        Description = "选中一个友方目标，治疗相当于攻击100%数值的生命值";
        MaxCD = 0;
        CD = 0;
        SelfEntity = entity;
    }
    public override IEnumerator<ElementaryAction> OnAct()
    {
        HexGrid grid = FightController.Instance.HexGrid;
        FightHUDPanel hud = FightController.Instance.HUDPanel;
        AttackHealManager ahm = FightController.Instance.AttackHealManager;
        PositionManager pm = FightController.Instance.PositionManager;
        EffectManager effectManager = FightController.Instance.EffectManager;

        AbsEntity selectedEntity = null;
        return SkillHelper.ScaffoldedAct(
            InternalPrepare,
            InternalDoAct,
            SkillHelper.SimpleOnCancel,
            InternalSelectCoordinates
        );
        IEnumerator<ExtendedElementaryAction> InternalPrepare()
        {
            grid.ClearAlternatives();
            grid.SetAlternativeRange(new AllRange());
            yield return ExtendedElementaryAction.None;
        }
        IEnumerator<ExtendedElementaryAction> InternalSelectCoordinates(GridTouchInputData gridTouchInputData)
        {
            AbsEntity entity = gridTouchInputData.Entity;
            if (!entity)
            {
                hud.Notice("该位置没有实体");
                yield return ExtendedElementaryAction.ContinueAction;
            }
            // Only targets from the caster's own camp pass this check, and nothing here excludes
            // the caster itself.
            if (entity.campTag != SelfEntity.campTag)
            {
                hud.Notice("不能治疗敌方");
                yield return ExtendedElementaryAction.ContinueAction;
            }

            selectedEntity = entity;
            grid.SetTouchColorOfOnlyOneCell(gridTouchInputData.Cell);
            hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);

            yield return ExtendedElementaryAction.None;
        }
        IEnumerator<ExtendedElementaryAction> InternalDoAct()
        {
            yield return ExtendedElementaryAction.Released;

            HealRecord healRecord = new()
            {
                Source = SelfEntity,
                Target = selectedEntity,
                Heal = SelfEntity.tempProperty.ATK * (isFriend? 0.5f :1)
            };

            // The heal enumerator is run to its end, yielding None once per step, before
            // BreakAction ends the act.
            var it = ahm.Heal(healRecord);
            while (it.MoveNext())
            {
                yield return ExtendedElementaryAction.None;
            }

            yield return ExtendedElementaryAction.BreakAction;

        }
    }
}
