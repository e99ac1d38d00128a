/*
 * Keeps a buff list per entity and applies the buffs each pass. Attach adds buffs to living
 * targets, and GetBuffsOf prunes expired buffs at most once per round. ApplyBuffsOf rebuilds an
 * entity's temporary properties from its base values and runs each current buff's OnApply in
 * order. Init must run before Attach or GetBuffsOf, since the buff dictionary is created only
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuffManager
{
    /// <summary>
    /// Per entity, the marker of the round in which its buff list was last pruned.
    /// </summary>
    Dictionary<AbsEntity, int> lastRoundDict = new();
    private Dictionary<AbsEntity, List<AbsBuff>> buffDict;

    public void Init()
    {
        buffDict = new Dictionary<AbsEntity, List<AbsBuff>>();
    }

    public void Attach(BuffRecord buffRecord)
    {
        // Null or dead targets are ignored, and the same buff attached twice is stored twice.
        if (buffRecord.Target == null || !buffRecord.Target.IsAlive)
        {
            return;
        }
        Debug.Log($"Attach BUFF: {buffRecord}");
        _ = FightController.Instance.EntityManager;

        if (!buffDict.ContainsKey(buffRecord.Target))
        {
            buffDict[buffRecord.Target] = new List<AbsBuff>();
        }

        buffDict[buffRecord.Target].Add(buffRecord.Buff);
    }

    public void Attach(List<BuffRecord> buffRecords)
    {
        foreach (BuffRecord buffRecord in buffRecords)
        {
            Attach(buffRecord);
        }
    }

    public List<AbsBuff> GetBuffsOf(AbsEntity entity)
    {
        int currentRound = FightController.Instance.FightScheduler.CurrentRound;
        // Within one round the stored list is returned unpruned, so NeedRemove runs at most once
        // per entity per round; a dead entity still gets an empty list.
        if (lastRoundDict.TryGetValue(entity, out int lastRound) && lastRound == currentRound + 100)
        {
            return entity.IsAlive && buffDict.TryGetValue(entity, out List<AbsBuff> value) ? value : new List<AbsBuff>();
        }

        lastRoundDict[entity] = currentRound + 100;
        if (!entity.IsAlive)
        {
            return new List<AbsBuff>();
        }

        if (buffDict.TryGetValue(entity, out List<AbsBuff> buffs))
        {
            // Filtering builds a new list, so a list returned in an earlier round does not see
            // this prune.
            buffDict[entity] = buffs.Where(buff => !buff.NeedRemove()).ToList();
            Debug.Log("Get buffs of " + entity + ": " + string.Join(", ", buffDict[entity]));
            return buffDict[entity];
        }

        return new List<AbsBuff>();
    }

    public IEnumerator ApplyBuffsOf(AbsEntity entity)
    {
        if (!entity.IsAlive)
        {
            yield break;
        }
        
        // tempProperty is reassigned from property and the extra values start from a new default,
        // so each pass begins at the base values instead of building on the previous pass.
        entity.tempProperty = entity.property;
        entity.tempExtraProperty = new ExtraEntityProperty();

        if (entity.entityName == "菲利斯")
        Debug.Log("添加 BUFF 前：" + entity.tempProperty + ", " + entity.tempExtraProperty);
        List<AbsBuff> buffs = this.GetBuffsOf(entity);
        // Buffs apply in attach order, each one modifying the values the previous one left.
        foreach (AbsBuff buff in buffs)
        {
            if (entity.entityName == "菲利斯")
            Debug.Log($"添加 BUFF: {buff}");
            IEnumerator enumerator = buff.OnApply(entity);
            while (enumerator.MoveNext())
            {
                yield return null;
            }
        }
        if (entity.entityName == "菲利斯")
        Debug.Log("添加 BUFF 后：" + entity.tempProperty + ", " + entity.tempExtraProperty);
    }
}
