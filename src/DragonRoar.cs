/*
 * Dragon roar. After Released it gives CannotMoveBuff to each enemy that was gathered before
 * release. When its HP is at most half of MAX_HP, it grants itself ExemptBuff, at most once after
 * each Init. It then waits 0.6 seconds and yields a Mark action on the nearest living enemy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DragonRoar : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "巨龙——龙啸";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID(this);
        Description = "震慑敌人，使敌人无法移动，标记最近的敌人，同时使自己获得一回合免疫（半血触发，仅触发一次）下一个技能固定为撕咬；";
        MaxCD = 5;
        CD = 0;
        triggered = false;
    }

    private bool triggered;

    public override IEnumerator<ElementaryAction> OnAct()
    {
        EntityManager entityManager = FightController.Instance.EntityManager;
        PositionManager pm = FightController.Instance.PositionManager;
        FightScheduler scheduler = FightController.Instance.FightScheduler;
        // The enemy list is taken before Released, so the buff loop uses that snapshot.
        List<AbsEntity> enemies = entityManager.GetEnemyEntitiesOf(SelfEntity);
        yield return ElementaryAction.Released;
        foreach (var entity in enemies)
        {
            BuffRecord buff = new BuffRecord()
            {
                Buff = new CannotMoveBuff(scheduler.CurrentTurn),
                Target = entity
            };
            yield return ElementaryAction.Buff(buff);
        }

        // Only Init resets triggered, so the immunity goes to the first cast made at or below half
        // HP and to no later cast.
        if (!triggered && SelfEntity.property.HP <= SelfEntity.property.MAX_HP / 2)
        {
            BuffRecord buff = new BuffRecord()
            {
                Buff = new ExemptBuff(scheduler.CurrentTurn),
                Target = SelfEntity
            };
            triggered = true;
            yield return ElementaryAction.Buff(buff);
        }

        var wait = new WaitForSecondsRealtime(0.6f);
        while (wait.MoveNext())
        {
            yield return ElementaryAction.None;
        }
        var nearestEnemy = pm.GetSortedEntityBasedOnDistanceTo(SelfEntity)
            .FirstOrDefault(x => x.IsAlive && x.campTag != SelfEntity.campTag);
        if (nearestEnemy != null)
        {
            FightController.Instance.HUDPanel.Notice("巨龙标记了：" + nearestEnemy.entityName);
            yield return ElementaryAction.Mark(nearestEnemy);
        }
    }
}
