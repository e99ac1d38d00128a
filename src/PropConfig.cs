using System;
using System.Collections.Generic;

/// <summary>
/// A unit's gear, applied by PropLoader.ApplyProp: one weapon, one armour and any equipment.
/// </summary>
[Serializable]
public class PropConfig
{
    public PropLoader.WeaponType Weapon;
    public PropLoader.ArmorType Armor;
    public List<PropLoader.EquipmentType> Equipments;
}
