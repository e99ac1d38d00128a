using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Equipment effect hooks. Per attack the order is OnBeforeAttack, damage amendment,
/// OnBeforeApplyDamage, then OnAfterAttack; subclasses keep per-attack state between these hooks.
/// </summary>
public abstract class AbsSpecialEffect
{
    public AbsEntity SelfEntity { get; protected set; }
    public string Name { get; protected set; }
    public string Description { get; protected set; }

    public abstract void Init<T>(T entity) where T : AbsEntity;

    /// <summary>
    /// 修改攻击信息，在攻击之前结算，不能获得行动
    /// </summary>
    /// <param name="skill"></param>
    /// <returns></returns>
    public virtual IEnumerator OnBeforeAttack(AttackRecord atk, AbsSkill skill)
    {
        yield break;
    }

    /// <summary>
    /// 修改攻击伤害，在实际的伤害数值加工时自动调用
    /// </summary>
    /// <param name="damage"></param>
    /// <returns></returns>
    public virtual float AmendAttackDamage(float damage)
    {
        return damage;
    }

    /// <summary>
    /// 在伤害实际计算之前结算，有可能被免疫造成伤害，可以抛出一个枚举值
    /// </summary>
    /// <param name="damage"></param>
    /// <returns></returns>
    public virtual IEnumerator<BeforeApplyDamageSpecialEffectType> OnBeforeApplyDamage(long damage)
    {
        yield break;
    }

    /// <summary>
    /// 攻击之后结算，获得一次免费行动
    /// </summary>
    /// <param name="atk"></param>
    /// <returns></returns>
    public virtual IEnumerator OnAfterAttack(AttackRecord atk, AbsSkill skill)
    {
        yield break;
    }

    /// <summary>
    /// 修改攻击受到的伤害，在实际的伤害数值加工时自动调用
    /// </summary>
    /// <param name="damage"></param>
    /// <returns></returns>
    public virtual float AmendAttackedDamage(float damage)
    {
        return damage;
    }
}
