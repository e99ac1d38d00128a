/*
 * Turns a prop config into special effects on an entity: first the weapon, then the armor, then
 * each listed piece of equipment. Each enum value maps either to a new effect instance, which is
 * attached, or to null, which attaches nothing.
 */
using System;
using System.Collections.Generic;

public static class PropLoader
{
    public enum ArmorType
    {
        毛皮铠甲,
        学徒法袍,
        破旧皮甲,
        初级魔导凯,
        大魔法师法袍
    }

    public enum WeaponType
    {
        大剑,
        学徒法杖,
        印记,
        骑士大剑,
        大魔法师法杖
    }

    public enum EquipmentType
    {
        圣物,
        魔道具_手炮,
        不死图腾,
        魔晶石,
    }

    public static void ApplyWeapon(AbsEntity entity, WeaponType weapon)
    {
        // A value outside the enum, for example an int cast to WeaponType, throws
        // ArgumentOutOfRangeException instead of being ignored.
        AbsSpecialEffect se = weapon switch
        {
            WeaponType.大剑 => null,
            WeaponType.学徒法杖 => null,
            WeaponType.印记 => null,
            WeaponType.骑士大剑 => new KnightSwordSE(),
            WeaponType.大魔法师法杖 => new TheGreatMageStaffSE(),
            _ => throw new ArgumentOutOfRangeException(nameof(weapon), weapon, null)
        };
        // Null means the item has no effect to attach, so nothing happens.
        if (se != null)
        {
            entity.AttachSpecialEffect(se);
        }
    }

    public static void ApplyArmor(AbsEntity entity, ArmorType armor)
    {
        AbsSpecialEffect se = armor switch
        {
            ArmorType.毛皮铠甲 => null,
            ArmorType.学徒法袍 => null,
            ArmorType.破旧皮甲 => null,
            ArmorType.初级魔导凯 => new JuniorMagicGuideArmorSE(),
            ArmorType.大魔法师法袍 => new TheGreatMageRobeSE(),
            _ => throw new ArgumentOutOfRangeException(nameof(armor), armor, null)
        };
        if (se != null)
        {
            entity.AttachSpecialEffect(se);
        }
    }

    public static void ApplyEquipment(AbsEntity entity, EquipmentType equipment)
    {
        AbsSpecialEffect se = equipment switch
        {
            EquipmentType.圣物 => null,
            EquipmentType.魔道具_手炮 => new HandGunSE(),
            EquipmentType.不死图腾 => new TotemOfUndyingSE(),
            EquipmentType.魔晶石 => new MateriaSE(),
            _ => throw new ArgumentOutOfRangeException(nameof(equipment), equipment, null)
        };
        if (se != null)
        {
            entity.AttachSpecialEffect(se);
        }
    }

    /// <summary>
    /// A null list means no equipment. A type listed twice attaches two separate effect instances.
    /// </summary>
    public static void ApplyEquipments(AbsEntity entity, IEnumerable<EquipmentType> equipments)
    {
        if (equipments == null)
            return;
        
        foreach (var equipment in equipments)
        {
            ApplyEquipment(entity, equipment);
        }
    }

    /// <summary>
    /// If an unknown value throws, the later steps do not run and any effects already attached stay
    /// on the entity.
    /// </summary>
    public static void ApplyProp(AbsEntity entity, PropConfig config)
    {
        ApplyWeapon(entity, config.Weapon);
        ApplyArmor(entity, config.Armor);
        ApplyEquipments(entity, config.Equipments);
    }
}
