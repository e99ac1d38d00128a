/*
 * Plays the village's jobs through the host as a player would, with keys, clicks, right-clicks,
 * hovers and pointer down/up: the package, item details, the party panel, wearing and dragging
 * items, save and load, a fight round trip and the story scene. Results are read from
 * InventoryManager's slot list, where -1 marks an empty slot, from the party panel's texts and
 * from the active scene's name. The helpers build slot and party paths, read the first four slot
 * IDs, fetch item configs by ID and read UI texts by full path.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The village's jobs, one a test, played through the start as a person plays them.
/// </summary>
public class VillageJobsTests : VillagePlay
{
    /// <summary>
    /// Path prefix for everything on the party panel inside the package.
    /// </summary>
    private const string Party = "Village/Canvas/Package/Party Panel/";

    [Fact]
    public void PackageOpensAndClosesWithItsKeys()
    {
        var package = GameUIManager.Instance.package;
        int closed = 0;
        GameEventManager.Instance.closePackageEvent.AddListener(() => closed++);

        // B toggles the package, and combat input is off while it is open.
        Run("key B");
        Assert.True(package.activeSelf);
        Assert.False(PlayerInputManager.Instance.combatController.enabled);
        Run("key B");
        Assert.False(package.activeSelf);
        Assert.True(PlayerInputManager.Instance.combatController.enabled);
        Run("key B");
        // Escape also closes it, so the close event has fired twice: once for B and once for
        // Escape.
        Run("key Escape");
        Assert.False(package.activeSelf);
        Assert.Equal(2, closed);

        // With packageCanOpen false, B no longer opens the package.
        InventoryManager.Instance.packageCanOpen = false;
        Run("key B");
        Assert.False(package.activeSelf);
    }

    [Fact]
    public void ItemsAreAddedFoundAndReduced()
    {
        var inventory = InventoryManager.Instance;
        var ore = Item(5001);

        Assert.True(inventory.AddItem(ore));

        // Slot 0 holds the initial package's skill book.
        Assert.Equal(5001, inventory.GetPackageItemDataList()[1].itemID);
        // Every successful add shows a message tip naming the item and its count.
        Assert.Equal("获得 铁矿 ×1", TextOf("Village/Canvas/Message Tip/Text"));
        Assert.True(inventory.HasItem(5001));
        Assert.True(inventory.HasItems(ore, 1));
        // HasItems takes an item or an ID plus a count; one ore is not enough for a count of 2.
        Assert.False(inventory.HasItems(5001, 2));
        Assert.Single(inventory.FindItemsInPackage(ore));
        // Asking to reduce more than the package holds fails and leaves the ore where it is;
        // reducing by the one that is held empties the slot back to -1.
        Assert.False(inventory.ReduceItems(5001, 2));
        Assert.True(inventory.ReduceItems(5001, 1));
        Assert.False(inventory.HasItem(5001));
        Assert.Equal(-1, inventory.GetPackageItemDataList()[1].itemID);
    }

    [Fact]
    public void ItemDetailsFollowThePointer()
    {
        var panel = Host.Find("Village/Canvas/Item Details/Equipment Panel");
        InventoryManager.Instance.AddItem(Item(1005));
        Run("key B");

        // Hovering an item in slot 1 opens the details panel with its name and percentage bonus.
        Run("hover Village/Canvas/Package/Slots/Slot[1]/Inventory Item(Clone)");
        Assert.True(panel.activeSelf);
        Assert.Equal("魔晶石", TextOf("Village/Canvas/Item Details/Equipment Panel/Name"));
        Assert.Equal("攻击力 +20%\n适配职业：法师\n物品描述：魔法攻击伤害增加20%\n", TextOf("Village/Canvas/Item Details/Equipment Panel/Attributes"));
        // Hovering the worn weapon shows its flat bonus in the same panel.
        Run("hover " + Party + "Weapon Slot/Inventory Item(Clone)");
        Assert.StartsWith("攻击力 +20\n", TextOf("Village/Canvas/Item Details/Equipment Panel/Attributes"));
        // Closing the package hides the details.
        Run("key B");
        Assert.False(panel.activeSelf);

        Run("key B");
        Run("hover Village/Canvas/Package/Slots/Slot[1]/Inventory Item(Clone)");
        // Removing the hovered item also hides its details.
        InventoryManager.Instance.ReduceItems(1005, 1);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void PartyPanelShowsEachMemberAsWorn()
    {
        // With hasJs set the party has three members, and Right Button steps through them in
        // order.
        FightPropertyManager.Instance.hasJs = true;
        Run("key B");
        Assert.Equal(new[] { "菲利斯", "战士", "210", "1050", "70" }, Stats());
        Assert.Equal("大剑", Host.Find(Party + "Weapon Slot/Inventory Item(Clone)").GetComponent<InventoryItem>().item.itemName);

        Run("click " + Party + "Right Button");
        Assert.Equal(new[] { "安娜", "法师", "220", "800", "50" }, Stats());
        Run("click " + Party + "Right Button");
        Assert.Equal(new[] { "基斯", "辅助", "110", "650", "45" }, Stats());
        Assert.Equal("毛皮铠甲", Host.Find(Party + "Armor Slot/Inventory Item(Clone)").GetComponent<InventoryItem>().item.itemName);
        // The info button swaps the attribute block for the member's description, and the
        // attributes button brings it back.
        Run("click " + Party + "Character Info Button");
        Assert.False(Host.Find(Party + "Attributes").activeSelf);
        Assert.Equal("曾与众人为敌，如今同行的辅助。", TextOf(Party + "Character Info/Text"));
        Run("click " + Party + "Attributes Button");
        Assert.True(Host.Find(Party + "Attributes").activeSelf);

        FightPropertyManager.Instance.hasJs = false;                   // as the story's end leaves him
        // One frame after hasJs is cleared while the third member is shown, the panel is back on
        // the first member without throwing, and the Distrust button is hidden.
        Run("frames 1");
        Assert.Empty(Host.Exceptions);
        Assert.Equal(new[] { "菲利斯", "战士", "210", "1050", "70" }, Stats());
        Assert.False(Host.Find(Party + "Distrust Button").activeSelf);
        Assert.Equal("大剑", Host.Find(Party + "Weapon Slot/Inventory Item(Clone)").GetComponent<InventoryItem>().item.itemName);
        FightPropertyManager.Instance.hasJs = true;
        // Once hasJs is set again, two clicks reach the third member, whose Distrust button clears
        // hasJs.
        Run("frames 1", "click " + Party + "Right Button", "click " + Party + "Right Button");
        Run("click " + Party + "Distrust Button");
        Run("click " + Party + "Right Button");
        Run("click " + Party + "Right Button");
        Assert.False(FightPropertyManager.Instance.hasJs);
        // After that, Right and Left move only between the two remaining members.
        Assert.Equal("安娜", TextOf(Party + "Name"));
        Run("click " + Party + "Left Button");
        Assert.Equal("菲利斯", TextOf(Party + "Name"));
    }

    [Fact]
    public void ItemsAreWornByRightClickOrDragAndTradePlaces()
    {
        var inventory = InventoryManager.Instance;
        inventory.AddItem(Item(3001));
        Run("key B");
        // Slot 0 starts with 2005 and slot 1 with the 3001 just added.
        Run("rclick " + Slot(0));                                       // 闪电链 fits no soldier: 菲利斯 refuses it
        Run("rclick " + Slot(1));                                       // 骑士大剑 is worn, 大剑 takes its slot
        // Wearing 3001 puts the weapon it replaced, 3002, into the slot it left, and strength
        // rises from 210 to 230.
        Assert.Equal(new[] { 2005, 3002, -1, -1 }, Ids());
        Assert.Equal("骑士大剑", Worn("Weapon Slot"));
        Assert.Equal("230", TextOf(Party + "Attributes/Strength"));

        // Slot 1 is dragged to empty slot 3, giving 2005, -1, -1, 3002; that slot is then dropped
        // onto slot 0, and the two swap.
        Run("down " + Slot(1), "hover Village/Canvas/Package/Slots/Slot[3]", "up");
        Run("down " + Slot(3), "hover " + Slot(0), "up");               // onto 闪电链: the two trade places
        Run("down " + Slot(0), "hover " + Party + "Name", "up");         // let go over nothing: back
        Run("down " + Slot(3), "key B", "up", "key B");                 // the package closed: back
        // Neither the failed drops nor closing mid-drag changed anything: 3002 is back at slot 0
        // and 2005 at slot 3.
        Assert.Equal(new[] { 3002, -1, -1, 2005 }, Ids());
        // No dragged item is left under the drag parent once the drags end.
        Assert.Empty(GameUIManager.Instance.draggingItemParent);
        Run("down " + Slot(0), "hover " + Party + "Weapon Slot", "up");  // onto the weapon slot: worn again
        // Dropping 3002 on the weapon slot wears it, and 3001 returns to slot 0 with strength back
        // at 210.
        Assert.Equal(new[] { 3001, -1, -1, 2005 }, Ids());
        Assert.Equal("大剑", Worn("Weapon Slot"));
        Assert.Equal("210", TextOf(Party + "Attributes/Strength"));

        // The two books take the first free slots, 1 and 2, so the package holds 3001, 2003, 2004,
        // 2005 before the clicks.
        inventory.AddItem(Item(2003));
        inventory.AddItem(Item(2004));
        Run("click " + Party + "Right Button");
        foreach (var slot in new[] { 3, 1, 2 }) Run("rclick " + Slot(slot)); // the two free places first, then the first again
        // 2005 and 2003 fill the two free book slots; 2004 then replaces the first of them, and
        // 2005 drops into slot 2, which 2004 left empty.
        Assert.Equal(new[] { 3001, -1, 2005, -1 }, Ids());
        Assert.Equal(new[] { "火焰溅射", "寒冰冲击" }, new[] { Worn("Skill Book Slot 1"), Worn("Skill Book Slot 2") });
    }

    [Fact]
    public void LoadBringsBackWhatWasSaved()
    {
        InventoryManager.Instance.AddItem(Item(5002));
        // The weapon is set in the save data directly instead of being worn through the panel.
        WorldDataManager.Instance.Data.playerSaveData.flsEquipments.weaponID = 3001;
        Run("send Village DriveProcess");
        Run("save");
        // Saving writes ArthurGameData.dat into saveFolder.
        Assert.True(File.Exists(Path.Combine(saveFolder, "ArthurGameData.dat")));

        Scenes.StartVillage();
        // After a restart, loading brings back the package, the worn weapon (strength 230) and
        // main step 1.
        Run("load");
        Run("key B");

        Assert.Equal(5002, InventoryManager.Instance.GetPackageItemDataList()[1].itemID);
        Assert.Equal("230", TextOf(Party + "Attributes/Strength"));
        Assert.Equal(1, MainSceneStory.Instance.storyProcess);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FightReturnsToTheVillageAsItWasLeft()
    {
        InventoryManager.Instance.AddItem(Item(5003));
        FightPropertyManager.Instance.hasJs = true;
        Run("send Village DriveProcess");
        // Console output is captured so the printed fight result can be checked, and it is always
        // restored in finally.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Run("fight FightConfigs/Wolves");
            Assert.Equal("FightScene", Host.ActiveScene);
            Assert.Null(Host.Find("Village"));
            // An entity is dragged from the pre-play list onto the field before Start, then the
            // fight runs for 70 frames and is left by the exit button.
            Run("down Fight/Canvas/Pre Play Panel/Entity List/Content/Entity Item(Clone)[0]");
            Run("hover 0 -2");
            Run("up");
            Run("click Fight/Canvas/Pre Play Panel/Start Button");
            Run("frames 70");
            Run("click Fight/Canvas/Fight HUD Panel/Exit Button");
            Run("frames 2");
        }
        finally
        {
            Console.SetOut(console);
        }

        // Leaving by the exit button prints a result of -1.
        Assert.Contains("战斗结果: -1", output.ToString());
        Assert.Equal("MainScene", Host.ActiveScene);
        // Back in the village, the package, story step, party and input are as they were before
        // the fight.
        Assert.Equal(5003, InventoryManager.Instance.GetPackageItemDataList()[1].itemID);
        Assert.Equal(1, MainSceneStory.Instance.storyProcess);
        Assert.True(FightPropertyManager.Instance.hasJs);
        Assert.True(InventoryManager.Instance.packageCanOpen);
        Assert.True(PlayerInputManager.Instance.combatController.enabled);
        Assert.False(Commands.Finished);
    }

    [Fact]
    public void StoryPlaysAndReturns()
    {
        Run("story");
        Assert.NotNull(Host.Find("Fight/Canvas/Story Panel"));
        // Clicks at most 10 times while the stop button is still hidden.
        for (int i = 0; i < 10 && !Host.Find("Fight/Canvas/Story Panel/Stop Button").activeSelf; i++) Run("click Fight/Canvas/Story Panel");
        Run("click Fight/Canvas/Story Panel/Stop Button");
        Run("frames 2");

        Assert.Equal("MainScene", Host.ActiveScene);
        // After the story, slot 0 still holds 2005.
        Assert.Equal(2005, InventoryManager.Instance.GetPackageItemDataList()[0].itemID);
        Assert.Empty(Host.Exceptions);
    }

    private static string Slot(int i) => $"Village/Canvas/Package/Slots/Slot[{i}]/Inventory Item(Clone)";

    /// <summary>
    /// IDs of the first four package slots, in slot order.
    /// </summary>
    private static int[] Ids() => InventoryManager.Instance.GetPackageItemDataList().GetRange(0, 4).ConvertAll(d => d.itemID).ToArray();

    private static string Worn(string slot) => Host.Find(Party + slot + "/Inventory Item(Clone)").GetComponent<InventoryItem>().item.itemName;

    /// <summary>
    /// Looks up the item config by ID; the result is used as an EquipmentItem.
    /// </summary>
    private static EquipmentItem Item(int id) => WorldDataManager.Instance.itemConfig.FindItemByID(id);

    /// <summary>
    /// Takes the full scene path, unlike StoryTests' TextOf, which also accepts paths relative to
    /// the dialog panel.
    /// </summary>
    private static string TextOf(string path) => Host.Find(path).GetComponent<Text>().text;

    private static string[] Stats() => new[]
    {
        TextOf(Party + "Name"), TextOf(Party + "Career"), TextOf(Party + "Attributes/Strength"),
        TextOf(Party + "Attributes/Max Health"), TextOf(Party + "Attributes/Physical Defence")
    };
}
