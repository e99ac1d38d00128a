/*
 * Dragon basic attack. It picks a taunt-aware random enemy, and if there is none it shows a notice
 * and ends without yielding Released. Otherwise it yields Released, plays a 0.6-second attack
 * animation and hits the target for 1× ATK physical damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalSkillForDragon : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "巨龙——普通攻击";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID(this);
        Description = "选中一个敌方目标，对其造成攻击100%的物理伤害";
        // The chained assignment sets both MaxCD and CD to 0, so this attack has no cooldown
        // length.
        MaxCD = CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        EntityManager entityManager = FightController.Instance.EntityManager;
        FightHUDPanel hud = FightController.Instance.HUDPanel;
        AbsEntity entity = entityManager.GetRandomEnemyBasedOnTaunt(SelfEntity);
        if (entity == null)
        {
            hud.Notice("没有目标可以攻击");
            yield break;
        }

        //等待至选择目标阶段
        yield return ElementaryAction.Released;
        SelfEntity.Animator.SetBool("Attack_1", true);
        var wait = new WaitForSecondsRealtime(0.6f);
        // The realtime wait is polled once per yielded None, which holds the hit until the
        // animation has run for about 0.6 seconds.
        while (wait.MoveNext())
        {
            yield return ElementaryAction.None;
        }
        SelfEntity.Animator.SetBool("Attack_1", false);
        var attackRecord = AttackRecord.OneCountAttack(SelfEntity, entity, AttackType.PHYSICAL, SelfEntity.tempProperty.ATK);
        yield return ElementaryAction.Attack(attackRecord);
    }
}
