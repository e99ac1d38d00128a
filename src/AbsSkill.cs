/*
 * Base for skills: subclasses fill the identity and cooldown properties in Init and produce their
 * action sequence from OnAct. The virtual members give defaults for cooldown handling, the
 * pre-round and pre-turn coroutines, and damage amendment.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class AbsSkill
{
    public int ID { get; protected set; }
    public string Name { get; protected set; }
    public string Description { get; protected set; }
    public int MaxCD { get; protected set; }
    public int CD { get; protected set; }
    public AbsEntity SelfEntity { get; protected set; }

    public abstract void Init(AbsEntity entity);

    public abstract IEnumerator<ElementaryAction> OnAct();

    /// <summary>
    /// Ready only at CD 0. DecreaseCD floors at 0, so after RefillCD with MaxCD 2 the skill is
    /// ready again after two decrements.
    /// </summary>
    public virtual bool IsAvailable()
    {
        return CD == 0;
    }

    public virtual void DecreaseCD()
    {
        CD = Math.Max(0, CD - 1);
    }

    public virtual void RefillCD()
    {
        CD = MaxCD;
    }

    public virtual bool IsReleasing()
    {
        return false;
    }

    public virtual IEnumerator OnPreRound()
    {
        yield break;
    }

    public virtual IEnumerator OnPreTurn()
    {
        yield break;
    }

    public virtual float AmendAttackedDamage(AbsEntity source, AbsEntity target, float damage)
    {
        return damage;
    }

    public virtual float AmendAttackDamage(AbsEntity source, AbsEntity target, float damage)
    {
        return damage;
    }

    public virtual void MarkEntity(AbsEntity entity)
    {

    }
}
