/*
 * Serializable containers for one save, written and read as JSON. The sections are created on
 * construction, so a new save has non-null parts, while equipmentItemDataList has no initializer.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Serialization;

[Serializable]
public class SaveData
{
    public PlayerSaveData playerSaveData = new();
    public InventorySaveData inventorySaveData = new();
    public GameProcessSaveData gameProcessSaveData = new();
}

[Serializable]
public class PlayerSaveData
{
    public PlayerFiveEquipments flsEquipments = new();
    public PlayerFiveEquipments AnnaEquipments = new();
    public PlayerFiveEquipments JsEquipments = new();
}

[Serializable]
public class PlayerFiveEquipments
{
    public int weaponID;
    public int armorID;
    public int accessoryID;
    public int skillBookID1;
    public int skillBookID2;

    /// <summary>
    /// Copies the five IDs into playerProperty; because it is passed by ref, a struct argument is
    /// updated in the caller's own variable.
    /// </summary>
    public void AttachTo(ref PlayerProperty playerProperty)
    {
        playerProperty.weaponID = weaponID;
        playerProperty.armorID = armorID;
        playerProperty.accessoryID = accessoryID;
        playerProperty.skillBookID1 = skillBookID1;
        playerProperty.skillBookID2 = skillBookID2;
    }
}


[Serializable]
public class InventorySaveData
{
    public List<PackageItemData> equipmentItemDataList;
}

[Serializable]
public class GameProcessSaveData
{
    /// <summary>
    /// A new game starts at 0.
    /// </summary>
    public int storyProcess = 0;
}


[Serializable]
public struct PackageItemData
{
    public int itemID;

    public PackageItemData(int id)
    {
        this.itemID = id;
    }
}
