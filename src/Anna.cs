/*
 * Defines three skills for one character, each built through SkillHelper scaffolds: an untargeted
 * triple fireball at random living enemies, a delayed area blast that detonates from OnPreTurn two
 * turns after casting, and a single-target attack. Targets chosen by the touch handler are kept in
 * locals captured by the core iterator, so selection must run before the core. Damage is always a
 * fraction of the caster's tempProperty.ATK with AttackType.MAGIC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FireballForAnna : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "安娜——火球术";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<FireballForAnna>(this);
        Description = "召唤三个火球，每一个火球对随机敌人造成攻击力80%的魔法伤害";
        MaxCD = 2;
        CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var em = FightController.Instance.EntityManager;
        var efm = FightController.Instance.EffectManager;
        var hud = FightController.Instance.HUDPanel;
        var grid = FightController.Instance.HexGrid;

        // The prepare and core lambdas only return iterators, so their bodies run when the
        // scaffold enumerates them, not when OnAct is called.
        return SkillHelper.ScaffoldedActForNotSelectTarget(
            () =>
            {
                return _Prepare();

                IEnumerator<ExtendedElementaryAction> _Prepare()
                {
                    // Prepare does no target picking: it marks the whole grid as the range and
                    // moves the HUD straight to confirmation.
                    grid.ClearTouchedColor();
                    var range = new AllRange();
                    grid.SetAlternativeRange(range);
                    hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
                    yield break;
                }
            },
            () =>
            {
                return _Core();

                IEnumerator<ExtendedElementaryAction> _Core()
                {
                    // Released is yielded before any turning or damage, and the prepare step
                    // yields nothing of its own.
                    yield return ExtendedElementaryAction.Released;

                    // 生成火球
                    for (int i = 0; i < 3; i++)
                    {
                        // 获取一个随机的敌人
                        // The target list is rebuilt for each fireball, so units killed by an
                        // earlier one are skipped.
                        var enemys = em.GetEnemyEntitiesOf(SelfEntity).FindAll(e => e.IsAlive);
                        // If every enemy is already dead, the remaining fireballs are skipped
                        // instead of being aimed at nothing.
                        if (enemys.Count == 0)
                        {
                            continue;
                        }
                        // Random.Range with int bounds excludes the upper bound, so with 3 living
                        // enemies the index is 0, 1 or 2, and the same enemy can be picked by more
                        // than one fireball.
                        var targetEntity = enemys[UnityEngine.Random.Range(0, enemys.Count)];
                        yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.TurnTo(targetEntity.position));

                        var spawnPosition = SelfEntity.transform.position;
                        // The fireball spawns 10 units above the caster and flies toward the
                        // target's transform position.
                        spawnPosition.y += 10;
                        var fireball = efm.GenFireball(spawnPosition);
                        var dest = targetEntity.transform.position;

                        // 火球移动
                        while (Vector3.Distance(fireball.transform.position, dest) > 0.001f)
                        {
                            // The fireball moves at most 0.5 units per yielded step, so a 12-unit
                            // flight takes 24 steps. MoveTowards lands exactly on dest, which ends
                            // the loop.
                            fireball.transform.position = Vector3.MoveTowards(fireball.transform.position, dest, 0.5f);
                            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.None);
                        }

                        GameObject.Destroy(fireball);
                        // The radius-1 explosion is only a visual effect centred on the target's
                        // hex; only the chosen target receives damage.
                        efm.GenExplodeEffect(new CenterRadiusRange(targetEntity.position, 1));

                        // 爆炸并造成魔法伤害
                        var attackRecord = new AttackRecord()
                        {
                            Source = SelfEntity,
                            Target = targetEntity,
                            Attack = new Attack() { Count = 1, Damage = SelfEntity.tempProperty.ATK * 0.8f, Type = AttackType.MAGIC }
                        };
                        // Damage is 80% of the caster's current ATK: with ATK 100 each fireball
                        // carries 80 magic damage, or 240 over three hits.
                        yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Attack(attackRecord));
                    }
                    yield return ExtendedElementaryAction.BreakAction;
                }
            },
            SkillHelper.SimpleOnCancel);
    }
}

public class FireBlastForAnna : AbsSkill
{
    /// <summary>
    /// The ritual effect object and its radius-2 area are set by the core step and read when the
    /// blast fires in OnPreTurn.
    /// </summary>
    private GameObject effectCircleRitual;
    private CenterRadiusRange effectCircleRange;

    public override void Init(AbsEntity entity)
    {
        Name = "安娜——炎爆";
        ID = SkillLoader.GetSkillID<FireBlastForAnna>(this);
        SelfEntity = entity;
        Description = "选中施法地点，施法后进入吟唱，在所有敌方回合结束后对施法地点及周围的敌方目标造成攻击力150%的魔法伤害";
        MaxCD = 3;
        CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var grid = FightController.Instance.HexGrid;
        var scheduler = FightController.Instance.FightScheduler;
        var hud = FightController.Instance.HUDPanel;

        // Captured by both the select and core closures: _Select writes it and _Core reads its
        // coordinates, so the core relies on a cell having been touched first.
        HexCell selectedCell = null;

        // Unlike the fireball, the whole-grid range is set as soon as OnAct runs, before the
        // scaffold enumerates anything.
        grid.ClearTouchedColor();
        var range = new AllRange();
        grid.SetAlternativeRange(range);

        return SkillHelper.ScaffoldedAct(
            () =>
            {
                // There is no prepare step; targeting happens through the touch handler passed as
                // the last argument.
                return SkillHelper.EmptyIEnumeratorFunc();
            },
            () =>
            {
                return _Core();

                IEnumerator<ExtendedElementaryAction> _Core()
                {
                    // After Released, the core only turns, schedules the blast for CurrentTurn + 2
                    // and shows a radius-2 ritual; no damage is dealt here.
                    yield return ExtendedElementaryAction.Released;

                    // 转向目标
                    yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.TurnTo(selectedCell.coordinates));

                    //计划2个turn后释放技能
                    NeedToReleaseOnTurn = scheduler.CurrentTurn + 2;

                    // 施法
                    effectCircleRange = new CenterRadiusRange(selectedCell.coordinates, 2);
                    effectCircleRitual = FightController.Instance.EffectManager.GenCircleRitual(effectCircleRange);

                    yield return ExtendedElementaryAction.BreakAction;
                }
            },
            SkillHelper.SimpleOnCancel,
            (gridTouchInputData) =>
            {
                return _Select(gridTouchInputData);
                IEnumerator<ExtendedElementaryAction> _Select(GridTouchInputData gridTouchInputData)
                {
                    // Each touch replaces the previous choice, recolours only that cell and
                    // switches the HUD to confirmation.
                    selectedCell = gridTouchInputData.Cell;
                    grid.SetTouchColorOfOnlyOneCell(selectedCell);
                    hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
                    yield return ExtendedElementaryAction.ContinueAction;
                }
            });
    }

    public override bool IsReleasing()
    {
        return false;
    }

    /// <summary>
    /// The turn on which the blast fires; -1 means nothing is scheduled, since CurrentTurn starts
    /// at 0 and only grows.
    /// </summary>
    private int NeedToReleaseOnTurn = -1;

    public override IEnumerator OnPreRound()
    {
        yield return null;
    }

    public override IEnumerator OnPreTurn()
    {
        var scheduler = FightController.Instance.FightScheduler;
        var grid = FightController.Instance.HexGrid;
        var pm = FightController.Instance.PositionManager;
        var ahm = FightController.Instance.AttackHealManager;
        var efm = FightController.Instance.EffectManager;

        // The blast fires only on the exact scheduled turn. Casting in turn 0 gives 2, and because
        // FightScheduler runs pre-turn hooks at the start of a turn and increments at its end, the
        // blast lands after the whole of turn 1 has played.
        if (scheduler.CurrentTurn != NeedToReleaseOnTurn)
        {
            yield break;
        }

        efm.RemoveEffect(effectCircleRitual);
        yield return new WaitForSeconds(0.2f);

        // 生成特效，检测火球区域内的角色并减少生命值
        efm.GenExplodeEffect(effectCircleRange);
        yield return new WaitForSeconds(0.01f);

        // Every entity inside the radius-2 area is detected, but only those whose campTag is 敌人
        // are damaged; entities with any other tag are left untouched.
        var entities = pm.DetectEntitiesIn(effectCircleRange);
        foreach (var entity in entities)
        {
            if (entity.campTag == EntityCampTag.敌人)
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
                // Each attack is driven to completion before the next, yielding null per inner
                // step. Damage is 150% of ATK, so ATK 100 deals 150 to each entity hit.
                var enumerator = ahm.Attack(attackRecord);
                while (enumerator.MoveNext())
                {
                    yield return null;
                }
            }
        }

        // 清除
        effectCircleRitual = null;
        effectCircleRange = null;
        // Clears the stored effect references and the range and touch colouring left on the grid
        // from targeting.
        grid.ClearAlternatives();
        grid.ClearTouchedColor();
        yield return ExtendedElementaryAction.BreakAction;
    }
}

public class NormalSkillForAnna : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "安娜——普通攻击";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<NormalSkillForAnna>(this);
        Description = "选中一个敌方目标，对其造成攻击100%的魔法伤害";
        // Both values are zero, so IsAvailable always holds: DecreaseCD floors at 0 and RefillCD
        // restores 0.
        MaxCD = CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var fc = FightController.Instance;
        var grid = fc.HexGrid;
        var hud = fc.HUDPanel;

        // Filled by _Select and read by _Core. The core uses the entity's position and builds the
        // attack record from it; the cell only drives highlighting.
        HexCell selectedCell = null;
        AbsEntity selectedEntity = null;

        grid.ClearTouchedColor();
        var range = new AllRange();
        grid.SetAlternativeRange(range);

        return SkillHelper.ScaffoldedAct(
            () =>
            {
                return SkillHelper.EmptyIEnumeratorFunc();
            },
            () =>
            {
                return _Core();

                IEnumerator<ExtendedElementaryAction> _Core()
                {
                    yield return ExtendedElementaryAction.Released;

                    // 转向目标
                    yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.TurnTo(selectedEntity.position));

                    // 造成魔法伤害
                    var attackRecord = new AttackRecord()
                    {
                        Source = SelfEntity,
                        Target = selectedEntity,
                        Attack = new Attack() { Count = 1, Damage = SelfEntity.tempProperty.ATK, Type = AttackType.MAGIC }
                    };
                    yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Attack(attackRecord));

                    yield return ExtendedElementaryAction.BreakAction;
                }
            },
            SkillHelper.SimpleOnCancel,
            (gridTouchInputData) =>
            {
                return _Select(gridTouchInputData);
                IEnumerator<ExtendedElementaryAction> _Select(GridTouchInputData gridTouchInputData)
                {
                    var touchedEntity = gridTouchInputData.Entity;
                    // Checks run in order: empty cell, the caster itself, then the same campTag.
                    // Each failing check posts a HUD notice.
                    if (!touchedEntity)
                    {
                        hud.Notice("该位置没有实体");
                        yield return ExtendedElementaryAction.ContinueAction;
                    }
                    if (touchedEntity == SelfEntity)
                    {
                        hud.Notice("不能攻击自己");
                        yield return ExtendedElementaryAction.ContinueAction;
                    }
                    if (touchedEntity.campTag == SelfEntity.campTag)
                    {
                        hud.Notice("不能攻击友方");
                        yield return ExtendedElementaryAction.ContinueAction;
                    }
                    // For a valid target, the cell and entity are stored, only that cell is
                    // highlighted and the HUD moves to confirmation.
                    selectedCell = gridTouchInputData.Cell;
                    selectedEntity = gridTouchInputData.Entity;
                    grid.SetTouchColorOfOnlyOneCell(selectedCell);
                    hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
                    yield return ExtendedElementaryAction.None;
                }
            });
    }
}
