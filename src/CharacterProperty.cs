using System;

/// <summary>
/// The six stats that equipment raises. EquipmentItem.ApplyTo adds to them through ref, so they are
/// fields.
/// </summary>
[Serializable]
public class CharacterProperty
{
    public uint strength;
    public uint maxHealth;
    public uint physicalDefence;
    public uint magicDefence;
    public uint evasionRate;
    public uint tauntValue;
}
