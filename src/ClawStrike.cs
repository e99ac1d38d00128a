/*
 * Runs the dragon's claw attack as an action iterator. It picks the target, yields Released, plays
 * the attack animation and strikes the target for 1.4× ATK. It then plays the animation again and
 * strikes each other enemy near the target for 1× ATK, yielding one Attack action per hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dragon skill: hits one taunt-aware random enemy, then splashes the dragon's other enemies within
/// radius 2 of that enemy.
/// </summary>
public class ClawStrike : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "巨龙——爪击";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID(this);
        Description = "对爪击中央的敌人造成140%的物理伤害，对爪击周围两格内的敌人造成100%的伤害";
        MaxCD = 2;
        CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        EntityManager entityManager = FightController.Instance.EntityManager;
        PositionManager pm = FightController.Instance.PositionManager;
        FightHUDPanel hud = FightController.Instance.HUDPanel;
        // The target is chosen before Released is yielded. If there is no enemy, the skill ends
        // after a notice and never yields Released.
        var entity = entityManager.GetRandomEnemyBasedOnTaunt(SelfEntity);
        if (entity == null)
        {
            hud.Notice("没有目标可以攻击");
            yield break;
        }

        //等待至选择目标阶段
        yield return ElementaryAction.Released;
        SelfEntity.Animator.SetBool("Attack_1", true);
        var wait = new WaitForSecondsRealtime(1.3f);
        // The realtime wait is polled once per yielded None, so the hit lands about 1.3 seconds
        // after the animation starts.
        while (wait.MoveNext())
        {
            yield return ElementaryAction.None;
        }
        SelfEntity.Animator.SetBool("Attack_1", false);
        var attackRecord = AttackRecord
            .OneCountAttack(SelfEntity,
                entity, AttackType.PHYSICAL, SelfEntity.tempProperty.ATK * 1.4f);
        yield return ElementaryAction.Attack(attackRecord);
        SelfEntity.Animator.SetBool("Attack_1", true);
        wait = new WaitForSecondsRealtime(0.6f);
        while (wait.MoveNext())
        {
            yield return ElementaryAction.None;
        }
        SelfEntity.Animator.SetBool("Attack_1", false);
        // The target's position is read after the first hit has resolved, and that position is the
        // centre of the radius-2 splash area.
        List<AbsEntity> entities = pm.DetectEntitiesIn(new CenterRadiusRange(entity.position, 2));
        foreach (var e in entities)
        {
            // The filter is against the dragon's camp; the centre target, already struck, is skipped.
            if (e.campTag != SelfEntity.campTag && e != entity)
            {
                attackRecord = AttackRecord
                    .OneCountAttack(SelfEntity, e, AttackType.PHYSICAL, SelfEntity.tempProperty.ATK);
                yield return ElementaryAction.Attack(attackRecord);
            }
        }
    }
}
