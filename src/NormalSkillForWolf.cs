/*
 * Wolf basic attack: asks the position manager for a reachable enemy and its coordinates, moves
 * there and attacks for 100% of temporary ATK as physical damage.
 */
using System.Collections;
using System.Collections.Generic;

public class NormalSkillForWolf : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        Name = "狼——普通攻击";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<NormalSkillForWolf>(this);
        Description = "移动至目标身边，发起撕咬，对其造成攻击力100%的物理伤害";
        MaxCD = CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var fightController = FightController.Instance;
        var positionManager = fightController.PositionManager;
        var hud = fightController.HUDPanel;

        var (target, targetCoordinates) = positionManager.GetRandomReachableEnemyAndCoordinatesBasedOnTaunt(SelfEntity);
        // With no target the skill yields Cancel and stops before Released, so nothing moves or
        // attacks.
        if (!target)
        {
            hud.Notice("没有找到敌人");
            yield return ElementaryAction.Cancel;
            yield break;
        }

        // The order matters: Released, then Move to the target's coordinates, a half-second Wait,
        // then the Attack.
        yield return ElementaryAction.Released;
        yield return ElementaryAction.Move(targetCoordinates);
        var attackRecord = new AttackRecord()
        {
            Source = SelfEntity,
            Target = target,
            Attack = new Attack()
            {
                Count = 1,
                Damage = SelfEntity.tempProperty.ATK,
                Type = AttackType.PHYSICAL
            }
        };
        yield return ElementaryAction.Wait(0.5f);
        yield return ElementaryAction.Attack(attackRecord);
    }
}
