/*
 * Runs attack and heal records as coroutines. Each record drives the target's OnAttacked or
 * OnHealed to completion, yielding once per inner step. The list overloads process records one
 * after another.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 攻击和治疗管理器
/// - 【1】攻击和治疗的请求不直接返回实际效果，需将记录存入管理器，之后分析自动计算得出最终影响结果；
/// - 【2】最终的影响结果需要根据buff计算，将在法术类生成，不应在此时计算
/// </summary>
public class AttackHealManager
{
    public void Init()
    {
    }

    public IEnumerator Attack(AttackRecord atk)
    {
        // A record equal to None has no target, so it is skipped instead of calling OnAttacked on
        // null.
        if (atk.Equals(AttackRecord.None))
        {
            yield break;
        }

        IEnumerator attack = atk.Target.OnAttacked(atk.Source, atk.Attack);
        while (attack.MoveNext())
        {
            yield return null;
        }
    }

    public IEnumerator Attack(IEnumerable<AttackRecord> atks)
    {
        // Select is lazy, so each record's coroutine starts only after the previous one has
        // finished.
        foreach (IEnumerator enumerator in atks.Select(this.Attack))
        {
            while (enumerator.MoveNext())
            {
                yield return null;
            }
        }
    }

    public IEnumerator Heal(HealRecord heal)
    {
        // Source and Target must be non-null here, and the heal effect is spawned before OnHealed
        // runs.
        Debug.Log("Heal" + heal.Source.ID + " -> " + heal.Target.ID + " : " + heal.Heal);
        FightController.Instance.EffectManager.GenHealEffect(heal.Target);
        IEnumerator healing = heal.Target.OnHealed(heal.Source, heal.Heal);
        while (healing.MoveNext())
        {
            yield return null;
        }
    }

    public IEnumerator Heal(IEnumerable<HealRecord> heals)
    {
        foreach (IEnumerator enumerator in heals.Select(Heal))
        {
            while (enumerator.MoveNext())
            {
                yield return null;
            }
        }
    }
}
