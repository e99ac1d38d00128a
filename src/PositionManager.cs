/*
 * Answers position questions during a fight and carries out moves on the hex grid. Occupancy comes
 * from scanning the entity manager for a range that covers a coordinate. Pathing is a
 * breadth-first search that treats occupied cells as walls, except the mover's own start, and
 * CanMoveTo and the two target pickers build on it. ApplyMove and ApplyTurnTo are coroutines that
 * animate over frames, while the Force methods set position or rotation at once.
 * HexCoordinates.None marks an entity that stands on no cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class PositionManager
{
    // --------------------------------------------------------------
    // 可达性查找

    public void Init()
    {
    }

    public bool ExistedOn(HexCoordinates pos)
    {
        // 判断位置位置上是否已经存在角色
        return FightController.Instance.EntityManager.Any(entity => entity.Range.Contains(pos));
    }

    /// <summary>
    /// Only grid cells of the range are checked, so range coordinates off the grid are ignored.
    /// </summary>
    public bool ExistedOn(AbsRange range)
    {
        return FightController.Instance.HexGrid.Any(cell => (range.Contains(cell.coordinates))
                                                            && this.ExistedOn(cell.coordinates));
    }

    public AbsEntity GetEntityWhichRangeCover(HexCell cell)
    {
        return this.GetEntityWhichRangeCover(cell.coordinates);
    }

    public AbsEntity GetEntityWhichRangeCover(HexCoordinates pos)
    {
        // First entity in manager order whose range covers pos, or null if none does.
        return FightController.Instance.EntityManager.FirstOrDefault(e => e.Range.Contains(pos));
    }

    public Quaternion GetRotation(HexCoordinates source, HexCoordinates target)
    {
        var start = source.ToPosition();
        var newRotation = Quaternion.LookRotation(target.ToPosition() - start);
        // 计算两点之间的向量
        return newRotation;
    }


    public virtual IEnumerator ApplyTurnTo(AbsEntity entity, HexCoordinates target)
    {
        var targetRotate = this.GetRotation(entity.position, target);
        Debug.Log($"开始转向");
        Debug.Log($"{entity.transform.rotation.eulerAngles.y} 转向 {targetRotate.eulerAngles.y}");
        // 平滑插值旋转物体
        while (Quaternion.Angle(entity.transform.rotation, targetRotate) > 0.001f)
        {
            Debug.Log($"{entity.transform.rotation.eulerAngles.y} 转向 {targetRotate.eulerAngles.y}");
            // Each frame covers 10% of the remaining angle, so the turn slows as it closes in and
            // ends within 0.001 degrees.
            entity.transform.rotation = Quaternion.Lerp(entity.transform.rotation, targetRotate, 0.1f);
            yield return null;
        }

        Debug.Log($"转向完成：{entity.transform.rotation.eulerAngles.y} -> {targetRotate.eulerAngles.y}");
    }

    /// <summary>
    /// Same facing as ApplyTurnTo, but set in one step with no frames yielded.
    /// </summary>
    public virtual void ForceApplyTurnTo(AbsEntity entity, HexCoordinates target)
    {
        entity.transform.rotation = this.GetRotation(entity.position, target);
    }

    public List<AbsEntity> DetectEntitiesIn(AbsRange range)
    {
        // An entity counts when some grid cell lies in both its range and the query range, so each
        // entity costs a full grid scan.
        return FightController.Instance.EntityManager.Where(entity => range.Intersect(entity.Range)).ToList();
    }

    public IEnumerable<AbsEntity> GetSortedEntityBasedOnDistanceTo(AbsEntity entity)
    {
        // Skips the entity itself and dead ones; OrderBy is stable, so ties keep manager order.
        return FightController.Instance.EntityManager
            .Where(e => e != entity && e.IsAlive)
            .OrderBy(e => e.position.DistanceTo(entity.position));
    }

    /// <summary>
    /// 返回指定实体移动到目标格子的路径
    /// </summary>
    public List<HexCoordinates> GetPath(HexCoordinates from, HexCoordinates to, Func<HexCoordinates, bool> check)
    {
        // 检查位置是否有效
        var map = FightController.Instance.HexGrid;
        // Returns null when either end is off the grid or the start fails check.
        if (!map.Contains(from) || !map.Contains(to) || !check(from) || !check(from))
        {
            return null;
        }

        Queue<HexCoordinates> toBeMarked = new();
        // Maps each reached coordinate to the one it was first reached from; being a key also
        // marks it visited. The start maps to None, which tells the walk back where to stop.
        Dictionary<HexCoordinates, HexCoordinates> reachedFromCoordinates = new();
        toBeMarked.Enqueue(from);

        reachedFromCoordinates.Add(from, HexCoordinates.None);
        Debug.Log($"开始寻路：{from} -> {to}");
        while (toBeMarked.Count > 0)
        {
            var current = toBeMarked.Dequeue();
            Debug.Log("寻路到了：" + current);
            // Stops once the target is dequeued; breadth-first order means it was reached in the
            // fewest steps.
            if (current.Equals(to))
            {
                // 找到寻路终点了
                break;
            }

            // 找到之前还没寻路到的邻居
            var neighbors = current.GetNeighbors();
            foreach (var neighbor in neighbors)
            {
                if (!map.Contains(neighbor)) continue;
                if (!check(neighbor)) continue;
                if (reachedFromCoordinates.ContainsKey(neighbor)) continue;
                toBeMarked.Enqueue(neighbor);
                Debug.Log($"加入队列：{neighbor} <- {current}");
                // Recording the predecessor at enqueue time keeps any coordinate from entering the
                // queue twice.
                reachedFromCoordinates.Add(neighbor, current);
            }
        }

        // 判断是否真的可达
        if (!reachedFromCoordinates.ContainsKey(to))
        {
            return null;
        }

        // Walks predecessors back from to: with {A: None, B: A, C: B} the walk collects C, B, A,
        // and reversing gives A, B, C, start and end included.
        List<HexCoordinates> result = new List<HexCoordinates>();
        var step = to;
        while (!step.Equals(HexCoordinates.None))
        {
            result.Add(step);
            step = reachedFromCoordinates[step];
        }

        result.Reverse();

        return result;
    }


    public List<HexCoordinates> GetPathWhereNoEntityExist(HexCoordinates from, HexCoordinates to)
    {
        // The start passes even though the mover stands there; every other cell, the destination
        // included, must be unoccupied.
        return this.GetPath(from, to, coordinates => coordinates.Equals(from) || !this.ExistedOn(coordinates));
    }

    public bool CanMoveTo(AbsEntity entity, HexCoordinates dest)
    {
        if (dest.Equals(entity.position))
        {
            return true;
        }
        
        if (dest.Equals(HexCoordinates.None))
        {
            return false;
        }
        if (entity.position.Equals(dest))
        {
            return true;
        }
        if (this.ExistedOn(dest))
        {
            return false;
        }
        
        var path = this.GetPathWhereNoEntityExist(entity.position, dest);
        // A found path always holds at least the destination, so any non-null path means
        // reachable.
        return path != null && path.Count > 0;
    }

    public bool CanMoveToAnyNeighborOf(AbsEntity sourceEntity, AbsEntity targetEntity)
    {
        // Tries each coordinate of the ring around the target's range until one is reachable.
        foreach (var pos in targetEntity.Range.GetNeighbors())
        {
            if (this.CanMoveTo(sourceEntity, pos))
            {
                return true;
            }
        }
        return false;
    }

    public IEnumerator ApplyMove(AbsEntity entity, HexCoordinates dest)
    {
        // Each early exit ends the coroutine without moving: movement disabled, no destination,
        // already there, destination taken, or no path.
        if (!entity.tempExtraProperty.CanMove) yield break;
        if (dest.Equals(HexCoordinates.None))
        {
            yield break;
        }

        if (entity.position.Equals(dest))
        {
            yield break;
        }
        
        // 目标位置没有实体占用
        if (this.ExistedOn(dest))
        {
            yield break;
        }

        var efm = FightController.Instance.EffectManager;
        var path = this.GetPathWhereNoEntityExist(entity.position, dest);
        if (path == null) yield break;
        if (path.Count == 0)
        {
            yield break;
        }

        // 从起点依次移动到指定的格子
        foreach (var coordinates in path.Where(c => !c.Equals(entity.position)))
        {
            var currentDest = coordinates.ToPosition();
            // Each step turns toward the next cell, then shows the arrow for 0.5 real-time seconds
            // before the body moves.
            yield return this.ApplyTurnTo(entity, coordinates);

            // 生成特效
            var moveEffect = efm.GenArrowForGridMove(entity.position, coordinates);
            moveEffect.Play();
            yield return new WaitForSecondsRealtime(0.5f);
            moveEffect.Stop();
            while (Vector3.Distance(entity.transform.localPosition, currentDest) > 0.001f)
            {
                // Moves at most 0.1 local units per frame until within 0.001 of the cell center.
                entity.transform.localPosition =
                    Vector3.MoveTowards(entity.transform.localPosition, currentDest, 0.1f);
                if (entity.Animator != null)
                {
                    // Each frame closes half the gap to 0.5, so the blend goes 0, 0.25, 0.375 and
                    // onward.
                    entity.Animator.SetFloat("MoveSpeedXZ",
                        Mathf.Lerp(entity.Animator.GetFloat("MoveSpeedXZ"), 0.5f, 0.5f));
                }

                yield return null;
            }

            if (entity.Animator != null)
            {
                // After arrival the blend halves each frame and is then set to exactly 0, so the
                // next step starts from standstill.
                while (entity.Animator.GetFloat("MoveSpeedXZ") > 0.001f)
                {
                    entity.Animator.SetFloat("MoveSpeedXZ",
                        Mathf.Lerp(entity.Animator.GetFloat("MoveSpeedXZ"), 0f, 0.5f));
                    yield return null;
                }

                entity.Animator.SetFloat("MoveSpeedXZ", 0f);
            }

            // The grid coordinate is set only once the body has reached the cell.
            entity.position = coordinates;
            UnityEngine.Object.Destroy(moveEffect.gameObject);
            yield return null;
        }
    }

    /// <summary>
    /// Sets the grid coordinate and local transform at once, with no occupancy, path or animation
    /// check.
    /// </summary>
    public static void ForceApplyMove(AbsEntity entity, HexCoordinates dest)
    {
        Debug.Log($"强制移动 {entity.ID} 到目标位置 {dest}");
        entity.position = dest;
        entity.transform.localPosition = dest.ToPosition();
    }

    public void MoveToPointer(AbsEntity entity)
    {
        // Screen point at depth 80 from the camera, turned into world space, so the entity follows
        // the cursor with no cell.
        var pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 80);
        pos = Camera.main.ScreenToWorldPoint(pos);
        entity.transform.position = pos;
        entity.position = HexCoordinates.None;
    }

    public void MoveToPointerAndAttachToHexGrid(AbsEntity entity, bool force = false)
    {
        // Snaps onto the hovered cell when it is free or force is set. Over another entity's cell
        // it follows the pointer instead, and over its own cell nothing changes.
        if (FightController.Instance.HexGrid.GetCoordinatesFromScreen(Input.mousePosition, out var coordinates))
        {
            // 判断可否移动
            if (force || !this.ExistedOn(coordinates))
            {
                ForceApplyMove(entity, coordinates);
            }
            else if (this.GetEntityWhichRangeCover(coordinates) != entity)
            {
                this.MoveToPointer(entity);
            }
        }
        else
        {
            this.MoveToPointer(entity);
        }
    }

    public static void ForceMoveToInvisible(AbsEntity entity)
    {
        entity.position = HexCoordinates.None;
        // Parked at a distant world point with no grid coordinate.
        entity.transform.position = new Vector3(1000f, 1000f, 1000f);
    }


    #region 常用的目标实体选择逻辑

    /// <summary>
    /// 选择距离指定实体最近，且有效路径内单位待砍的敌人，返回最近的可攻击的敌人以及最近的可以攻击到该敌人的格子
    /// </summary>
    public (AbsEntity result, HexCoordinates coordinates) FindNearestReachableEnemyAndCoordinates(
        AbsEntity sourceEntity)
    {
        AbsEntity result = null;
        HexCoordinates resultCoordinatesOfEntity = HexCoordinates.None;
        // Candidates come nearest first, so the first enemy with a reachable adjacent cell wins.
        foreach (var targetEntity in GetSortedEntityBasedOnDistanceTo(sourceEntity))
        {
            // 如果是友军则跳过
            if (targetEntity.campTag == sourceEntity.campTag) continue;
            // Neighbors of the target's position are tried closest to the source first, which
            // gives the nearest attack spot.
            var neighbors = targetEntity.position.GetNeighbors().OrderBy(c => c.DistanceTo(sourceEntity.position));
            foreach (var neighbor in neighbors)
            {
                if (this.CanMoveTo(sourceEntity, neighbor))
                {
                    result = targetEntity;
                    resultCoordinatesOfEntity = neighbor;
                    break;
                }
            }

            if (result != null) break;
        }

        return (result, resultCoordinatesOfEntity);
    }

    /// <summary>
    /// 返回一个待砍对象，和距离该对象最近，且有效路径内单位待砍的坐标
    /// 待砍对象不一定是最近的（有概率随机会选择别的敌方单位作为目标的）
    /// </summary>
    public (AbsEntity result, HexCoordinates coordinates) GetRandomReachableEnemyAndCoordinatesBasedOnTaunt(
        AbsEntity sourceEntity)
    {
        AbsEntity result = null;
        HexCoordinates resultCoordinates = HexCoordinates.None;
        // 筛选可以抵达的敌方
        var reachableEnemies = FightController.Instance.EntityManager
            .Where(e => e.campTag != sourceEntity.campTag && this.CanMoveToAnyNeighborOf(sourceEntity, e) && e.IsAlive)
            .ToList();
        if (reachableEnemies.Count == 0)
        {
            return (null, HexCoordinates.None);
        }

        // Picks an enemy with probability in proportion to TAUNT. With TAUNT 1 and 3, total 4 and
        // a roll of 2.5: subtracting 1 leaves 1.5, subtracting 3 leaves -1.5, so the second enemy
        // is chosen.
        var totalTaunt = reachableEnemies.Sum(e => e.tempProperty.TAUNT);
        var random = Random.Range(0f, totalTaunt);
        foreach (var targetEntity in reachableEnemies)
        {
            random -= targetEntity.tempProperty.TAUNT;
            if (!(random <= 0)) continue;
            result = targetEntity;
            break;
        }

        if (result == null)
        {
            return (null, HexCoordinates.None);
        }

        // The spot is the first neighbor of the enemy's position, nearest the source first, that
        // the source can move to; resultCoordinates stays None if none passes.
        var neighbors = result.position.GetNeighborsOrderedByDistance(sourceEntity.position);
        foreach (var neighbor in neighbors)
        {
            if (this.CanMoveTo(sourceEntity, neighbor))
            {
                resultCoordinates = neighbor;
                break;
            }
        }

        return (result, resultCoordinates);
    }

    #endregion
}
