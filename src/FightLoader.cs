/*
 * Builds each entity of a fight from its config in order, giving it its property, skills and props
 * before placing it. Enemies go onto the hex grid, with a boss on a fixed cell and the others on
 * randomly drawn cells. Entities of any other camp are moved to the invisible position, and the
 * full list comes back in config order.
 */
using System.Collections.Generic;
using UnityEngine;

public static class FightLoader
{
    public static List<AbsEntity> LoadAllEntities(FightConfig fightConfig, GameObject entitiesInjectPoint)
    {
        var hexGrid = FightController.Instance.HexGrid;
        List<AbsEntity> entities = new List<AbsEntity>();
        List<AbsEntity> enemies = new List<AbsEntity>();
        foreach (EntityConfig entityConfig in fightConfig.EntityConfigs)
        {
            var entity = EntityLoader.LoadEntityPrefab(entityConfig.EntityType, entitiesInjectPoint);
            entity.property = entityConfig.Property;
            SkillLoader.ApplySkill(entity, entityConfig.SkillConfig);
            PropLoader.ApplyProp(entity, entityConfig.PropConfig);
            entities.Add(entity);
            // Only 敌人 entities are placed on the grid here; every other camp, such as 玩家, is moved
            // out of sight.
            if (entity.campTag == EntityCampTag.敌人)
            {
                enemies.Add(entity);
            }
            else
            {
                PositionManager.ForceMoveToInvisible(entity);
            }
        }
        // One index is drawn for each enemy, the boss included, so the indices stay aligned with
        // the enemies list; one more stands in for an index that falls on the boss's cell.
        List<int> rndPoses = FightRandom.GenerateRandomUniqueNumbers(enemies.Count + 1, 0, hexGrid.CellCount);
        for (var index = 0; index < enemies.Count; index++)
        {
            AbsEntity enemy = enemies[index];
            if (enemy.roleTag == EntityRoleTag.BOSS)
            {
                // BOSS默认放在指定位置
                PositionManager.ForceApplyMove(enemy, new HexCoordinates(1, -2));
            }
            else
            {
                var coordinates = hexGrid.Cells[rndPoses[index]].coordinates;
                // BOSS 的位置不给其他敌人
                if (coordinates.Equals(new HexCoordinates(1, -2)) && enemies.Exists(e => e.roleTag == EntityRoleTag.BOSS))
                    coordinates = hexGrid.Cells[rndPoses[enemies.Count]].coordinates;
                PositionManager.ForceApplyMove(enemy, coordinates);
            }
        }
        return entities;
    }
}
