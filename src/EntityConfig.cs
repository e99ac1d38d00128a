using System;

/// <summary>
/// One unit of a battle: which prefab, its starting property, its skills and its gear.
/// </summary>
[Serializable]
public class EntityConfig
{
    public EntityLoader.EntityType EntityType;
    public EntityProperty Property;
    public SkillConfig SkillConfig;
    /// <summary>
    /// A unit given no gear keeps the default, which attaches no special effect.
    /// </summary>
    public PropConfig PropConfig = new();
}
