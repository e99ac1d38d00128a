/*
 * Turns an entity kind into a live scene object and back. LoadEntityPrefab uses the enum's integer
 * value to pick a fixed row holding a prefab path, a display name, a camp and a role. It
 * instantiates the prefab under a parent, writes the row's name and tags onto its AbsEntity
 * component, then calls PreInit. GetEntityType goes the other way: it maps an entity's exact
 * runtime class back to the enum, and for ThreeSkillsSimpleEntity it also checks the name that
 * LoadEntityPrefab copied from the same table.
 */
using System;
using UnityEngine;

public static class EntityLoader
{
    /// <summary>
    /// Member order matters: LoadEntityPrefab uses (int)type as an index into PrefabInfos, so
    /// member n must describe row n. For example, 灰狼 is 3 and reads the Wolf row.
    /// </summary>
    public enum EntityType
    {
        菲利斯,
        安娜,
        基斯_友,
        灰狼,
        强盗弓箭手,
        亡灵魔法师,
        巨龙,
        基斯_敌
    }
    
    /// <summary>
    /// This branches on the runtime type of the entity, so an entity passed as AbsEntity is found
    /// too.
    /// </summary>
    public static EntityType GetEntityType<T>(T entity) where T : AbsEntity
    {
        // Types are compared exactly, so a subclass of any class checked here matches no branch
        // and reaches the final throw.
        if (entity.GetType() == typeof(ThreeSkillsSimpleEntity))
        {
            // These strings must equal the Name values in PrefabInfos character for character,
            // including the full-width parentheses in 基斯（友）, because LoadEntityPrefab is what sets
            // entityName.
            if (entity.entityName == "菲利斯")
                return EntityType.菲利斯;
            if (entity.entityName == "安娜")
                return EntityType.安娜;
            if (entity.entityName == "基斯（友）")
                return EntityType.基斯_友;
            throw new ArgumentException("未知实体 " + entity.entityName);
        }

        if (entity.GetType() == typeof(WolfEntity))
        {
            return EntityType.灰狼;
        }
        
        if (entity.GetType() == typeof(BanditArcherEntity))
        {
            return EntityType.强盗弓箭手;
        }
        
        if (entity.GetType() == typeof(NecromancerEntity))
        {
            return EntityType.亡灵魔法师;
        }
        
        if (entity.GetType() == typeof(DragonEntity))
        {
            return EntityType.巨龙;
        }
        
        if (entity.GetType() == typeof(JisEnemyEntity))
        {
            return EntityType.基斯_敌;
        }
        
        throw new ArgumentException("未知实体 " + entity.entityName);
    }
    
    private readonly static EntityPrefabInfo[] PrefabInfos =
    {
        new(
            name: "菲利斯",
            path: "Prefabs/Entity/Phyllis",
            campTag: EntityCampTag.玩家,
            roleTag: EntityRoleTag.战士
        ),
        new(
            name: "安娜",
            path: "Prefabs/Entity/Anna",
            campTag: EntityCampTag.玩家,
            roleTag: EntityRoleTag.魔法师
        ),
        new(
            name: "基斯（友）",
            path: "Prefabs/Entity/JisFriend",
            campTag: EntityCampTag.玩家,
            roleTag: EntityRoleTag.辅助
        ),
        new(
            name: "灰狼",
            path: "Prefabs/Entity/Wolf",
            campTag: EntityCampTag.敌人,
            roleTag: EntityRoleTag.野兽
        ),
        new(
            name: "强盗弓箭手",
            path: "Prefabs/Entity/BanditArcher",
            campTag: EntityCampTag.敌人,
            roleTag: EntityRoleTag.弓箭手
        ),
        new(
            name: "亡灵魔法师",
            path: "Prefabs/Entity/Necromancer",
            campTag: EntityCampTag.敌人,
            roleTag: EntityRoleTag.魔法师
        ),
        new(
            name: "巨龙",
            path: "Prefabs/Entity/Dragon",
            campTag: EntityCampTag.敌人,
            roleTag: EntityRoleTag.BOSS
        ),
        new(
            name: "基斯（敌）",
            path: "Prefabs/Entity/JisEnemy",
            campTag: EntityCampTag.敌人,
            roleTag: EntityRoleTag.辅助
        )
    };

    public static AbsEntity LoadEntityPrefab(EntityType type, GameObject parent)
    {
        // A value outside the eight enum members, such as one cast from a larger int, throws
        // IndexOutOfRangeException here.
        EntityPrefabInfo prefabInfo = PrefabInfos[(int)type];
        GameObject entityPrefab = Resources.Load<GameObject>(prefabInfo.Path);
        // A missing resource is logged and reported as a null result rather than as an exception.
        if (entityPrefab == null)
        {
            Debug.LogError($"实体预制体 {type} 加载失败");
            return null;
        }
        AbsEntity entity = GameObject.Instantiate(entityPrefab, parent.transform).GetComponent<AbsEntity>();
        // Name and tags are written before PreInit, so PreInit runs with them already set.
        entity.entityName = prefabInfo.Name;
        entity.campTag = prefabInfo.CampTag;
        entity.roleTag = prefabInfo.RoleTag;
        entity.PreInit();
        return entity;
    }
}

/// <summary>
/// One immutable row of PrefabInfos; the constructor sets each of its four fields once.
/// </summary>
struct EntityPrefabInfo
{
    public readonly string Name;
    public readonly string Path;
    public readonly EntityCampTag CampTag;
    public readonly EntityRoleTag RoleTag;

    public EntityPrefabInfo(string name, string path, EntityCampTag campTag, EntityRoleTag roleTag)
    {
        Path = path;
        Name = name;
        CampTag = campTag;
        RoleTag = roleTag;
    }
}
