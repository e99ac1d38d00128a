/*
 * Three skills for a bandit archer plus a defence debuff. Both attacking skills pick a random
 * enemy through the entity manager's taunt-based choice and yield ElementaryAction values
 * directly, cancelling with a notice when none is found. The charged shot stores its target and
 * release turn, shows a HUD mark, and resolves in OnPreTurn two turns later. The passive skill
 * does nothing when it acts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChargeBowForBanditArcher : AbsSkill
{
    // 记录要在那个Turn释放技能
    private int NeedToReleaseOnTurn;
    private AbsEntity TargetEntity;
    private GameObject markIconObj;

    public override void Init(AbsEntity entity)
    {
        Name = "强盗弓箭手——蓄力弓";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<ChargeBowForBanditArcher>(this);
        Description = "锁定一名角色，进入蓄力状态，在敌方角色回合结束后对目标造成攻击力150%的物理伤害";
        MaxCD = 2;
        CD = 0;
        // -1 means no charge is pending, since CurrentTurn never goes below 0.
        NeedToReleaseOnTurn = -1;
        TargetEntity = null;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var scheduler = FightController.Instance.FightScheduler;
        var hud = FightController.Instance.HUDPanel;
        var em = FightController.Instance.EntityManager;

        AbsEntity entity = em.GetRandomEnemyBasedOnTaunt(SelfEntity);

        if (!entity)
        {
            hud.Notice("没有找到敌人");
            // Cancel is yielded before Released and the iterator stops, so no release happens when
            // there is no enemy.
            yield return ElementaryAction.Cancel;
            yield break;
        }

        // 开始释放
        yield return ElementaryAction.Released;

        // 转向目标
        yield return ElementaryAction.TurnTo(entity.position);

        // 计划释放
        NeedToReleaseOnTurn = scheduler.CurrentTurn + 2;
        // The target is stored now and hit later: casting in turn 1 schedules turn 3, so one whole
        // turn of the other camp passes in between.
        TargetEntity = entity;

        // 生成HUD标记
        markIconObj = hud.ShowMarkIcon(TargetEntity);
    }

    public override IEnumerator OnPreTurn()
    {
        var hud = FightController.Instance.HUDPanel;

        int nowTurn = FightController.Instance.FightScheduler.CurrentTurn;

        if (NeedToReleaseOnTurn == nowTurn) // 是当前需要释放技能的Turn
        {
            // The record is built before TargetEntity is cleared below, so it keeps the chosen
            // target. Damage is 150% of ATK, so ATK 40 gives 60 physical.
            var attackRecord = new AttackRecord()
            {
                Source = SelfEntity,
                Target = TargetEntity,
                Attack = new Attack() { Count = 1, Damage = SelfEntity.tempProperty.ATK * 1.5f , Type = AttackType.PHYSICAL }
            };
            // 在技能释放时重置状态
            NeedToReleaseOnTurn = -1;
            TargetEntity = null;
            // 删除HUD标记
            GameObject.Destroy(markIconObj);
            markIconObj = null;

            // The scheduled turn, target and mark are reset before the attack runs, so the pending
            // charge is gone even while the attack is still being stepped.
            var enumerator = FightController.Instance.AttackHealManager.Attack(attackRecord);
            while (enumerator.MoveNext()) yield return null;
        }
    }
}

public class NormalSkillForBanditArcher : AbsSkill
{
    public override void Init(AbsEntity entity)
    {
        SelfEntity = entity;
        Description = "对目标敌人造成攻击力100%的物理伤害";
        MaxCD = 0;
        CD = 0;
        ID = SkillLoader.GetSkillID<NormalSkillForBanditArcher>(this);
        Name = "强盗弓箭手——普通攻击";
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var scheduler = FightController.Instance.FightScheduler;
        var hud = FightController.Instance.HUDPanel;
        var em = FightController.Instance.EntityManager;
        AbsEntity entity = em.GetRandomEnemyBasedOnTaunt(SelfEntity);
        if (!entity)
        {
            hud.Notice("没有找到敌人");
            yield return ElementaryAction.Cancel;
            yield break;
        }

        // 开始释放
        yield return ElementaryAction.Released;

        // 转向目标
        yield return ElementaryAction.TurnTo(entity.position);

        // One physical hit at 100% of current ATK.
        AttackRecord attackRecord = AttackRecord.OneCountAttack(SelfEntity, entity, AttackType.PHYSICAL, SelfEntity.tempProperty.ATK);
        yield return ElementaryAction.Attack(attackRecord);
    }
}

public class PassiveSkillForBanditArcher : AbsSkill
{
    /* 描述：攻击有20%概率破甲 */

    public override void Init(AbsEntity entity)
    {
        Name = "强盗弓箭手——被动";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<PassiveSkillForBanditArcher>(this);
        Description = "攻击有20%概率破甲，使其防御力降低20%，持续一回合";
        MaxCD = 0;
        CD = 0;
    }

    /// <summary>
    /// Acting does nothing; this class contains no chance roll and applies no buff.
    /// </summary>
    public override IEnumerator<ElementaryAction> OnAct()
    {
        yield break;
    }
}

public class PassiveSkillForBanditArcherBuff : SimplePropertyBuff
{
    public PassiveSkillForBanditArcherBuff(int start) : base(
        "强盗弓箭手——被动",
        "使防御力降低20%，持续一回合",
        ((EntityProperty, ExtraEntityProperty) input) =>
        {
            var (property, extraProperty) = input;
            // Scales PRES to 80% and truncates when casting to ulong: 55 becomes 44, and 57
            // becomes 45.
            property.PRES = (ulong)(property.PRES * 0.8f);
            return (property, extraProperty);
        },
        BuffTag.DEBUFF, new TurnDuration(start, 2))
    {
    }
}
