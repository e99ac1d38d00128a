/*
 * Implements a delayed magic skill. OnAct takes a target from GetRandomEnemyBasedOnTaunt, stores
 * it, and sets the release to the next turn number. OnPreTurn fires the stored cast when that turn
 * comes. The release deals 1.8 times ATK to the stored target, then 1.0 times ATK to a second
 * target picked the same way. The two fields carry the pending cast from OnAct to OnPreTurn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ChainLightningForNecromancer : AbsSkill
{

    /// <summary>
    /// A value of -1 means no cast is pending; Init sets it, and so does a completed release.
    /// </summary>
    private int NeedToReleaseTurn = -1;

    private AbsEntity SelectedEntity;

    public override void Init(AbsEntity entity)
    {
        Name = "死灵法师——闪电链";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<ChainLightningForNecromancer>(this);

        Description = "选中施法目标，施法后进入吟唱，在所有敌方回合结束后对施法目标造成攻击力180%的魔法伤害，并对随机一敌方目标造成攻击力100%的魔法伤害";
        MaxCD = 3;
        CD = 0;

        NeedToReleaseTurn = -1;
        SelectedEntity = null;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        EntityManager em = FightController.Instance.EntityManager;
        FightHUDPanel hud = FightController.Instance.HUDPanel;

        AbsEntity entity = em.GetRandomEnemyBasedOnTaunt(SelfEntity);
        if (entity == null)
        {
            hud.Notice("没有目标可以攻击");
            yield break;
        }
        yield return ElementaryAction.Released;

        SelectedEntity = entity;

        // Example: a cast on turn 4 stores 5, so OnPreTurn releases the cast at the start of turn
        // 5.
        NeedToReleaseTurn = FightController.Instance.FightScheduler.CurrentTurn + 1;
    }

    public override IEnumerator OnPreTurn()
    {
        if (NeedToReleaseTurn == FightController.Instance.FightScheduler.CurrentTurn)
        {
            FightHUDPanel hud = FightController.Instance.HUDPanel;
            EntityManager em = FightController.Instance.EntityManager;
            // ATK is read at release rather than at cast time. For example, an ATK of 100 gives
            // 180 to the stored target and then 100 to the second target.
            AttackRecord attackRecord = AttackRecord.OneCountAttack(SelfEntity, SelectedEntity, AttackType.MAGIC, SelfEntity.tempProperty.ATK * 1.8f);
            var enumerator = FightController.Instance.AttackHealManager.Attack(attackRecord);
            while (enumerator.MoveNext()) yield return null;
            AbsEntity nextTarget = em.GetRandomEnemyBasedOnTaunt(SelfEntity);
            if (nextTarget == null)
            {
                hud.Notice("没有目标可以攻击");
                yield break;
            }
            attackRecord = AttackRecord.OneCountAttack(SelfEntity, nextTarget, AttackType.MAGIC, SelfEntity.tempProperty.ATK * 1f);
            enumerator = FightController.Instance.AttackHealManager.Attack(attackRecord);
            while (enumerator.MoveNext()) yield return null;
            NeedToReleaseTurn = -1;
            SelectedEntity = null;
        }

    }
}
