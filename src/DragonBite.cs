/*
 * Dragon bite that hits one enemy for 4× ATK physical damage after a 0.6-second animation. It
 * prefers the entity last given to MarkEntity and otherwise falls back to a taunt-aware random
 * enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonBite : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "巨龙——撕咬";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID(this);
        Description = "对被标记的敌人造成攻击力400%的物理伤害";
        MaxCD = 4;
        CD = 0;
        // Init resets the mark, so only a mark given after Init steers a bite.
        markedEntity = null;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        EntityManager entityManager = FightController.Instance.EntityManager;
        FightHUDPanel hud = FightController.Instance.HUDPanel;
        AbsEntity entity;
        if (markedEntity != null)
        {
            entity = markedEntity;
            // The mark is consumed here, so it steers only one bite; later casts fall back to
            // random choice.
            markedEntity = null;
        }
        else
        {
            entity = entityManager.GetRandomEnemyBasedOnTaunt(SelfEntity);
        }

        // A marked target and a random pick go through the same null check, so no target still
        // ends the skill before Released.
        if (entity == null)
        {
            hud.Notice("没有目标可以攻击");
            yield break;
        }

        //等待至选择目标阶段
        yield return ElementaryAction.Released;
        SelfEntity.Animator.SetBool("Attack_1", true);
        var wait = new WaitForSecondsRealtime(0.6f);
        while (wait.MoveNext())
        {
            yield return ElementaryAction.None;
        }
        SelfEntity.Animator.SetBool("Attack_1", false);
        var attackRecord = AttackRecord
            .OneCountAttack(SelfEntity, entity, AttackType.PHYSICAL, SelfEntity.tempProperty.ATK * 4);
        yield return ElementaryAction.Attack(attackRecord);
    }

    /// <summary>
    /// Set by MarkEntity, and cleared either when a bite uses it or when Init runs.
    /// </summary>
    private AbsEntity markedEntity;

    public override void MarkEntity(AbsEntity entity)
    {
        base.MarkEntity(entity);
        markedEntity = entity;
    }
}
