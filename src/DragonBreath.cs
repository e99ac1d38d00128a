/*
 * Delayed dragon breath. OnAct centres a radius-2 circle on a taunt-aware random enemy, or on a
 * random cell when there is none. It then shows a ritual effect there and schedules the release
 * two turns later. OnPreTurn checks the turn each time it runs. On the scheduled turn it removes
 * the ritual, plays the blast and deals 1.5× ATK magic damage to each entity in the circle that is
 * outside the caster's camp, then resets the stored state. The turn, range and effect fields are
 * the state that OnAct and OnPreTurn share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonBreath : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "巨龙——龙息";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID(this);
        Description = "选择一个范围，进行蓄力，在敌方角色回合结束后对目标范围内的敌人造成攻击力150%的魔法伤害";
        MaxCD = 2;
        CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        FightScheduler scheduler = FightController.Instance.FightScheduler;
        EntityManager entityManager = FightController.Instance.EntityManager;
        // Released is yielded first, and both branches schedule a blast, so every cast sets a
        // release turn.
        yield return ElementaryAction.Released;
        var entity = entityManager.GetRandomEnemyBasedOnTaunt(SelfEntity);
        if (entity != null)
        {
            // A cast on turn 5 sets the release for OnPreTurn of turn 7.
            NeedToReleaseOnTurn = scheduler.CurrentTurn + 2;
            effectCircleRange = new CenterRadiusRange(entity.position, 2);
            effectCircleRitual = FightController.Instance.EffectManager.GenCircleRitual(effectCircleRange);
        }
        else
        {
            var cell = FightRandom.RandomCell();
            NeedToReleaseOnTurn = scheduler.CurrentTurn + 2;
            effectCircleRange = new CenterRadiusRange(cell.coordinates, 2);
            effectCircleRitual = FightController.Instance.EffectManager.GenCircleRitual(effectCircleRange);
        }
    }

    /// <summary>
    /// A value of -1 means no blast is pending; OnAct sets it to CurrentTurn + 2, and it is reset
    /// after the blast.
    /// </summary>
    private int NeedToReleaseOnTurn = -1;

    public override bool IsReleasing()
    {
        // Reports not releasing even while a blast is pending.
        return false;
    }

    public override IEnumerator OnPreRound()
    {
        yield return null;
    }

    private GameObject effectCircleRitual;
    private CenterRadiusRange effectCircleRange;

    public override IEnumerator OnPreTurn()
    {
        FightScheduler scheduler = FightController.Instance.FightScheduler;
        HexGrid hexGrid = FightController.Instance.HexGrid;
        PositionManager positionManager = FightController.Instance.PositionManager;
        AttackHealManager attackHealManager = FightController.Instance.AttackHealManager;
        EffectManager effectManager = FightController.Instance.EffectManager;
        // On every turn other than the scheduled one, OnPreTurn returns at once without touching
        // the stored state.
        if (scheduler.CurrentTurn != NeedToReleaseOnTurn)
        {
            yield break;
        }

        effectManager.RemoveEffect(effectCircleRitual);
        var wait = new WaitForSecondsRealtime(0.3f);
        while (wait.MoveNext())
        {
            yield return null;
        }
        effectManager.GenDragonBlastGround(effectCircleRange.Center, effectCircleRange.Radius);
        wait = new WaitForSecondsRealtime(0.3f);
        while (wait.MoveNext())
        {
            yield return null;
        }
        List<AbsEntity> entities = positionManager.DetectEntitiesIn(effectCircleRange);
        foreach (var entity in entities)
        {
            // Only the caster's own camp is excluded, so entities of every other camp inside the
            // circle are hit.
            if (entity.campTag != SelfEntity.campTag)
            {
                var attackRecord = new AttackRecord()
                {
                    Source = SelfEntity,
                    Target = entity,
                    Attack = new Attack()
                    {
                        Count = 1,
                        Damage = SelfEntity.tempProperty.ATK * 1.5f,
                        Type = AttackType.MAGIC
                    }
                };

                // Each attack's iterator is drained before the next one starts, so the hits
                // resolve one at a time.
                IEnumerator it = attackHealManager.Attack(attackRecord);
                while (it.MoveNext())
                {
                    yield return null;
                }
            }
        }

        // Clearing the state after the hits makes each cast blast only once.
        effectCircleRitual = null;
        effectCircleRange = null;
        NeedToReleaseOnTurn = -1;
        hexGrid.ClearAlternatives();
        hexGrid.ClearTouchedColor();
        yield return ExtendedElementaryAction.BreakAction;
    }
}
