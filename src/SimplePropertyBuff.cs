/*
 * Buff whose effect is a function that maps an entity's temporary property pair to a new pair. Its
 * duration object decides whether a pass applies it and when BuffManager drops it.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 简单属性 buff：应用缺省的EntityProperty
/// </summary>
public class SimplePropertyBuff : AbsBuff
{
    private readonly Func<(EntityProperty, ExtraEntityProperty), (EntityProperty, ExtraEntityProperty)> modifier;
    private readonly AbsDuration duration;

    public SimplePropertyBuff(string name, string description, Func<(EntityProperty, ExtraEntityProperty), (EntityProperty, ExtraEntityProperty)> modifier, BuffTag tag, AbsDuration duration) : base(name, description)
    {
        this.modifier = modifier;
        this.tag = tag;
        this.duration = duration;
    }

    public override IEnumerator OnApply(AbsEntity entity)
    {
        // When the duration says not to apply on this pass, the entity's values stay unchanged,
        // but the buff stays attached until Valid fails.
        if (!this.duration.NeedApply())
        {
            yield break;
        }
        (entity.tempProperty, entity.tempExtraProperty) = this.modifier((entity.tempProperty, entity.tempExtraProperty));
        yield return null;
    }

    public override bool NeedRemove()
    {
        return !this.duration.Valid();
    }

    public override string ToString()
    {
        return base.ToString() + "，" +  duration;
    }
}
