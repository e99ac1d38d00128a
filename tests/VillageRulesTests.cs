/*
 * Checks the rules behind the village's jobs by calling the managers directly instead of going
 * through input: how FightPropertyManager.ReCalculate combines worn items into each member's
 * stats, how SaveHelper writes and reads back the whole save data, and how a full package refuses
 * one more item.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the village's jobs rest on, in the village as the start builds it.
/// </summary>
public class VillageRulesTests : VillagePlay
{
    /// <summary>
    /// Weapon, armour, accessory, then skill books: a percent bonus scales what the items before it
    /// added. 菲利斯: strength (190 + 40) × 1.2 = 276, defence (60 + 40) × 1.1 = 110; 安娜: strength
    /// 200 × 1.2 + 20 = 260.
    /// </summary>
    [Fact]
    public void BonusesAddUpInWearOrder()
    {
        var equipments = WorldDataManager.Instance.Data.playerSaveData;
        equipments.flsEquipments.weaponID = 3001;
        equipments.flsEquipments.armorID = 4001;
        equipments.flsEquipments.accessoryID = 1005;
        equipments.flsEquipments.skillBookID1 = 2002;
        equipments.AnnaEquipments.weaponID = 3005;
        equipments.AnnaEquipments.accessoryID = 1001;

        // ReCalculate reads the equipment IDs from the save data, so they are all set first.
        FightPropertyManager.Instance.ReCalculate();

        var fls = FightPropertyManager.Instance.FlsProperty;
        Assert.Equal(new uint[] { 276, 1200, 110 }, new[] { fls.strength, fls.maxHealth, fls.physicalDefence });
        Assert.Equal(260u, FightPropertyManager.Instance.AnnaProperty.strength);
    }

    [Fact]
    public void SaveFileRoundTrip()
    {
        InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(4005));
        WorldDataManager.Instance.Data.playerSaveData.JsEquipments.accessoryID = 1002;
        MainSceneStory.Instance.storyProcess = 5;
        SaveHelper.Instance.SaveGame();
        // The live slot list is kept so the reloaded one can be compared with it.
        var saved = InventoryManager.Instance.GetPackageItemDataList();

        // Data is replaced with a fresh SaveData, so every value checked below has to come from
        // the file.
        WorldDataManager.Instance.Data = new SaveData();
        SaveHelper.Instance.LoadGame();

        var data = WorldDataManager.Instance.Data;
        Assert.Equal(saved, data.inventorySaveData.equipmentItemDataList);
        Assert.Equal(new[] { 2005, 4005, -1 }, saved.Take(3).Select(d => d.itemID));
        Assert.Equal(1002, data.playerSaveData.JsEquipments.accessoryID);
        // 3002 was not set here; it is the weapon worn from the start, and it survives the round
        // trip too.
        Assert.Equal(3002, data.playerSaveData.flsEquipments.weaponID);
        Assert.Equal(5, data.gameProcessSaveData.storyProcess);
        // Loading sets the flag so the scene initialises from the loaded data.
        Assert.True(WorldDataManager.Instance.NeedToInitFromSaveData);
    }

    [Fact]
    public void FullPackageRefusesMore()
    {
        var inventory = InventoryManager.Instance;
        var ore = WorldDataManager.Instance.itemConfig.FindItemByID(5001);
        // Counts the free slots and fills every one, so the next add meets a full package.
        int free = inventory.GetPackageItemDataList().Count(d => d.itemID == -1);
        for (int i = 0; i < free; i++) Assert.True(inventory.AddItem(ore));

        Assert.False(inventory.AddItem(ore));
        Assert.Equal("背包已满", Host.Find("Village/Canvas/Message Tip/Text").GetComponent<Text>().text);
        // The refused add left nothing behind: there are exactly as many ores as there were free
        // slots.
        Assert.Equal(free, inventory.FindItemsInPackage(5001).Count);
    }
}
