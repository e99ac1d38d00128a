/*
 * Implements an attack plus a debuff. OnAct takes a target from GetRandomEnemyBasedOnTaunt and
 * deals 0.8 times ATK as magic damage. It then attaches a CurseForNecromancerBuff that starts on
 * the current turn. That buff is a SimplePropertyBuff: while its TurnDuration lasts, it scales the
 * target's ATK.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CurseForNecromancer : AbsSkill
{
    
    public override void Init(AbsEntity entity)
    {
        Name = "死灵法师——诅咒";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID<CurseForNecromancer>(this);

        Description = "选中一个目标，对其造成攻击力80%的魔法伤害，并使其攻击力减少10%，持续一回合";
        MaxCD = 2;
        CD = 0;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        EntityManager em = FightController.Instance.EntityManager;
        FightHUDPanel hud = FightController.Instance.HUDPanel;

        // If no enemy comes back, the skill posts a notice and ends before Released, and nothing
        // else happens.
        AbsEntity entity = em.GetRandomEnemyBasedOnTaunt(SelfEntity);
        if (entity == null)
        {
            hud.Notice("没有目标可以攻击");
            yield break;
        }
        yield return ElementaryAction.Released;

        // Example: a caster with an ATK of 150 deals 120 magic damage.
        AttackRecord attackRecord = AttackRecord.OneCountAttack(SelfEntity, entity, AttackType.MAGIC, SelfEntity.tempProperty.ATK * 0.8f);
        yield return ElementaryAction.Attack(attackRecord);


        FightScheduler fs = FightController.Instance.FightScheduler;
        Debug.Log("CurseForNecromancer: 添加 BUFF");
        // The buff's start is the current turn number, so its TurnDuration is counted from the
        // turn of the cast.
        BuffRecord buffRecord = new BuffRecord
        {
            Target = entity,
            Buff = new CurseForNecromancerBuff(fs.CurrentTurn)
        };
        yield return ElementaryAction.Buff(buffRecord);

    }


}
public class CurseForNecromancerBuff : SimplePropertyBuff
{
    /// <summary>
    /// This multiplies ATK by 0.9, truncated to ulong. For example, 105 becomes 94. The
    /// TurnDuration length passed here is 1.
    /// </summary>
    public CurseForNecromancerBuff(int start) : base(
        "死灵法师——诅咒",
        "使攻击力减少10%，持续一回合",
        (input) =>
        {
            (EntityProperty property, ExtraEntityProperty extraProperty) = input;
            // The float product is cast back to ulong, which drops the fractional part.
            property.ATK = (ulong)(property.ATK*0.9f);
            Debug.Log("诅咒生效，攻击力减少 10%，减少后的值为："+property.ATK.ToString());
            return (property, extraProperty);
            
        },
        BuffTag.DEBUFF,
        new TurnDuration(start,1))
    {}
}
