using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EntityManager : IEnumerable<AbsEntity>
{
    public List<AbsEntity> EnemyEntities { get; private set; }
    public List<AbsEntity> PlayerEntities { get; private set; }

    /// <summary>
    /// This builds a new list on every read, so callers may change the list without affecting the
    /// manager.
    /// </summary>
    public List<AbsEntity> AliveEntities => this.Where(e => e.IsAlive).ToList();
    public int Count => EnemyEntities.Count + PlayerEntities.Count;

    public List<AbsEntity> GetEnemyEntitiesOf(AbsEntity entity)
    {
        // Any camp other than 敌人 is treated as the player side.
        return entity.campTag == EntityCampTag.敌人 ? PlayerEntities : EnemyEntities;
    }

    public void Init(List<AbsEntity> entities)
    {
        Init(entities.FindAll(e => e.campTag == EntityCampTag.敌人), 
            entities.FindAll(e => e.campTag == EntityCampTag.玩家));
    }

    public void Init(List<AbsEntity> enemyEntities, List<AbsEntity> playerEntities)
    {
        EnemyEntities = enemyEntities;
        PlayerEntities = playerEntities;
    }

    public void InitAllEntities()
    {
        // IDs start at 1 and follow the indexer order: player units first, then enemies.
        for (int i = 0; i < Count; i++)
        {
            this[i].Init((ulong)i + 1);
        }
    }

    public void Remove(AbsEntity entity)
    {
        if (EnemyEntities.Contains(entity)) EnemyEntities.Remove(entity);
        else PlayerEntities.Remove(entity);
    }

    public void HighlightEntity(AbsEntity entity)
    {
        entity.GetComponent<Outline>().enabled = true;
    }

    public void HighlightEntity(int index)
    {
        this[index].GetComponent<Outline>().enabled = true;
    }

    public void RemoveAllHighlight()
    {
        foreach (var entity in this)
        {
            entity.GetComponent<Outline>().enabled = false;
        }
    }

    /// <summary>
    /// Only player units are filtered. Any still at HexCoordinates.None, meaning never placed, are
    /// destroyed and dropped from the list.
    /// </summary>
    public void FilterEntitiesPlaced()
    {
        var newList = new List<AbsEntity>();
        foreach (var entity in PlayerEntities)
        {
            if (entity.position.Equals(HexCoordinates.None))
            {
                UnityEngine.Object.Destroy(entity.gameObject);
                continue;
            }
            newList.Add(entity);
        }
        PlayerEntities = newList;
    }

    /// <summary>
    /// 暂用仇恨机制：按仇恨值加权随机选择敌人
    /// NOTE: 仇恨值为 0 不代表不会被仇恨 Random 选中，仅仅指没有主动仇恨敌人
    /// </summary>
    public AbsEntity GetRandomEnemyBasedOnTaunt(AbsEntity entity)
    {
        // This reads the manager on FightController.Instance, not this instance.
        var enemies = FightController.Instance.EntityManager.GetEnemyEntitiesOf(entity);
        enemies = enemies.FindAll(e => e.IsAlive);
        if (enemies.Count == 0) return null;
        long tauntSum = enemies.Sum(e => e.property.TAUNT);
        // Int Range excludes its upper bound, so random runs from 0 to tauntSum-1. With TAUNT
        // values 3,0,2 (sum 5), a 0, 1 or 2 picks the first unit, because the check is < 0 after
        // subtracting, and a 3 or 4 the third. A total of 0 gives 0, which no unit takes.
        long random = UnityEngine.Random.Range(0, (int)tauntSum);
        Debug.Log("调用了：GetRandomEnemyBasedOnTaunt");
        Debug.Log("tauntSum: "+ tauntSum.ToString() + " random: " + random.ToString());
        foreach (var e in enemies)
        {
            random -= e.property.TAUNT;
            if (random < 0) return e;
        }
        // Reached only when no unit took the pick, which happens when every TAUNT is 0. In that case
        // a uniform random unit is chosen.
        return enemies[UnityEngine.Random.Range(0, enemies.Count)];
    }

    public IEnumerator<AbsEntity> GetEnumerator()
    {
        foreach (var e in PlayerEntities) yield return e;
        foreach (var e in EnemyEntities) yield return e;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    
    /// <summary>
    /// Indices 0..PlayerEntities.Count-1 are player units, and the rest are enemies, matching
    /// GetEnumerator.
    /// </summary>
    public AbsEntity this[int index] =>
        index < PlayerEntities.Count ?
        PlayerEntities[index] : EnemyEntities[index - PlayerEntities.Count];
}
