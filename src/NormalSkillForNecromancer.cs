/*
 * Implements the basic magic attack. OnAct takes its target from GetRandomEnemyBasedOnTaunt, with
 * no grid selection, yields Released, and deals one magic hit of 1.0 times ATK. MaxCD and CD are
 * both 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class NormalSkillForNecromancer : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "死灵法师——普通攻击";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<NormalSkillForNecromancer>(this);

        Description = "选中一个敌方目标，对其造成攻击100%的魔法伤害";
        MaxCD = CD = 0;
    }
    public override IEnumerator<ElementaryAction> OnAct()
    {
        EntityManager em = FightController.Instance.EntityManager;
        FightHUDPanel hud = FightController.Instance.HUDPanel;

        // With no target, the skill posts a notice and stops before Released, so no attack is
        // issued.
        AbsEntity entity = em.GetRandomEnemyBasedOnTaunt(SelfEntity);
        if (entity == null)
        {
            hud.Notice("没有目标可以攻击");
            yield break;
        }
        yield return ElementaryAction.Released;

        AttackRecord attackRecord = AttackRecord.OneCountAttack(SelfEntity, entity, AttackType.MAGIC, SelfEntity.tempProperty.ATK * 1f);
        yield return ElementaryAction.Attack(attackRecord);
    }

}
