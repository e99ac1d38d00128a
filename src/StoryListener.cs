/*
 * Runs a scripted quest line by reacting to game events. Each handler is subscribed to a
 * GameEventManager event: story setting end, dialog end or item pickup. Most handlers do nothing
 * unless the event carries the one dialog or item ID they wait for, then unsubscribe themselves so
 * the step runs once. A step changes NPC visibility and dialogs, UI task text and markers, and
 * grants or takes inventory items. It then either subscribes the next handler in its chain or
 * calls MainSceneStory.DriveProcess to advance the main story. Four side quests share a completion
 * check on sideStoryProcess, and four information steps share a check on sideStoryProcess2.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// Holds no state of its own; everything is read and written through singletons. Handlers remove
/// themselves with method-group delegates bound to this instance, and C# delegates compare equal
/// only with the same target and method, so subscribing and removing must use the same
/// StoryListener instance.
/// </summary>
public class StoryListener
{
    /// <summary>
    /// Takes no argument and checks nothing, so it acts on the first story setting end after it is
    /// subscribed. It unsubscribes first so that a later setting end cannot run it again.
    /// </summary>
    public void StoryProcess03_01()
    {
        GameEventManager.Instance.storySettingEndEvent.RemoveListener(StoryProcess03_01);
        // The special dialog is added before Interact is called on the startNPC, so it is already
        // in place when that interaction starts.
        MainSceneStory.Instance.startNPC.AddSpecialDialog(MainSceneStory.Instance.dialog_03_01);
        InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(1005));
        InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(2001));
        MainSceneStory.Instance.startNPC.Interact();
        MainSceneStory.Instance.SetAndPlayVillageBGM(1);
        MainSceneStory.Instance.DriveProcess();
    }
    public void StoryProcess03_02(DialogConfig dialog)
    {
        // Other dialog ends are ignored, and the handler stays subscribed until dialog_beatwolf
        // finishes.
        if (dialog == MainSceneStory.Instance.dialog_beatwolf)
        {
            MainSceneStory.Instance.woofNPC.SetActive(false);
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(1003));
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(1004));
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess03_02);
            MainSceneStory.Instance.DriveProcess();
        }
    }
    public void StoryProcess04_00(DialogConfig dialog)
    {
        // Same pattern as the wolf step: hide the NPC, unsubscribe, then advance the main story.
        if (dialog == MainSceneStory.Instance.dialog_cityguard)
        {
            MainSceneStory.Instance.cityNPC.SetActive(false);
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_00);
            MainSceneStory.Instance.DriveProcess();
        }
    }
    public void StoryProcess04_01_01(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_04_01_01)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_01_01);
            // Opens the ore side quest. The main marker is hidden and each ore gets its own side
            // marker and pickup handler, so the two ores can be collected in either order.
            GameUIManager.Instance.destinationMark.HideMark();
            GameUIManager.Instance.mainTaskTip.AddSideTask("获取铁矿和合金矿");
            GameUIManager.Instance.sideDestinationMark.SetTarget(MainSceneStory.Instance.mark_ironPosition);
            // Both pickup handlers are registered together; each one ignores the other's item ID.
            GameEventManager.Instance.pickUpItemEvent.AddListener(StoryProcess04_01_02);
            GameUIManager.Instance.sideDestinationMark2.SetTarget(MainSceneStory.Instance.mark_magicIronPosition);
            GameEventManager.Instance.pickUpItemEvent.AddListener(StoryProcess04_01_03);
        }
    }
    public void StoryProcess04_01_02(int itemID)
    {
        if (itemID == 5001)
        {
            // Removed on the first matching pickup, so later pickups of 5001 no longer change
            // ironCount.
            GameEventManager.Instance.pickUpItemEvent.RemoveListener(StoryProcess04_01_02);
            GameUIManager.Instance.sideDestinationMark.HideMark();
            MainSceneStory.Instance.ironCount++;
            // StoryProcess04_01_03 makes the same check, so the second ore picked up unlocks the
            // ironNPC step. For example, picking 5002 first sets magicIronCount to 1 while
            // ironCount is still 0, so nothing happens. Picking 5001 next makes both counts 1, and
            // the condition passes.
            if (MainSceneStory.Instance.ironCount > 0 && MainSceneStory.Instance.magicIronCount > 0)
            {
                GameUIManager.Instance.destinationMark.SetTarget(MainSceneStory.Instance.mark_ironman);
                MainSceneStory.Instance.ironNPC.AddSpecialDialog(MainSceneStory.Instance.dialog_04_01_02);
                GameEventManager.Instance.dialogConfigEndEvent.AddListener(StoryProcess04_01_04);
            }
        }
    }
    public void StoryProcess04_01_03(int itemID)
    {

        // Mirror of StoryProcess04_01_02 for item 5002, magicIronCount and sideDestinationMark2;
        // keep the two in step when changing either one.
        if (itemID == 5002)
        {
            GameEventManager.Instance.pickUpItemEvent.RemoveListener(StoryProcess04_01_03);
            GameUIManager.Instance.sideDestinationMark2.HideMark();
            MainSceneStory.Instance.magicIronCount++;
            if (MainSceneStory.Instance.ironCount > 0 && MainSceneStory.Instance.magicIronCount > 0)
            {
                GameUIManager.Instance.destinationMark.SetTarget(MainSceneStory.Instance.mark_ironman);
                MainSceneStory.Instance.ironNPC.AddSpecialDialog(MainSceneStory.Instance.dialog_04_01_02);
                GameEventManager.Instance.dialogConfigEndEvent.AddListener(StoryProcess04_01_04);
            }
        }
    }
    public void StoryProcess04_01_04(DialogConfig dialog)
    {
        var story = MainSceneStory.Instance;
        var ui = GameUIManager.Instance;
        var ge = GameEventManager.Instance;
        var im = InventoryManager.Instance;
        var wd = WorldDataManager.Instance;
        // Any of these three dialogs completes the ore quest; which one ended decides the reward
        // variant below.
        if (dialog == story.dialog_04_01_04 || dialog == story.dialog_04_01_05 || dialog == story.dialog_04_01_04_2)
        {
            ge.dialogConfigEndEvent.RemoveListener(StoryProcess04_01_04);
            ui.mainTaskTip.RemoveSideTask("获取铁矿和合金矿");
            ui.destinationMark.HideMark();
            // Takes one of each ore collected in the pickup steps.
            im.ReduceItems(5001, 1);
            im.ReduceItems(5002, 1);
            if (dialog == story.dialog_04_01_05)
            {
                // Item 3001 must be in the item config. Otherwise FindItemByID yields null and the
                // next line throws.
                EquipmentItem weapon = wd.itemConfig.FindItemByID(3001);
                // The dialog_04_01_05 variant adds 20 to whatever addStrength the item found for
                // 3001 holds, before it is added; the armour is given unchanged.
                weapon.addStrength += 20;
                im.AddItem(weapon);
                EquipmentItem armour = wd.itemConfig.FindItemByID(4001);
                im.AddItem(armour);
            }
            else if (dialog == story.dialog_04_01_04)
            {
                // The dialog_04_01_04 variant boosts the armour instead: +200 addMaxHealth and +20
                // addPhysicalDefence, while the weapon is given unchanged.
                EquipmentItem armour = wd.itemConfig.FindItemByID(4001);
                armour.addMaxHealth += 200;
                armour.addPhysicalDefence += 20;
                im.AddItem(armour);
                EquipmentItem weapon = wd.itemConfig.FindItemByID(3001);
                im.AddItem(weapon);
            }
            else
            {
                // The remaining dialog, dialog_04_01_04_2, gives both items without changes.
                EquipmentItem armour = wd.itemConfig.FindItemByID(4001);
                im.AddItem(armour);
                EquipmentItem weapon = wd.itemConfig.FindItemByID(3001);
                im.AddItem(weapon);
            }
            // After the quest, the ironNPC falls back to dialog_04_01_03 as its common dialog.
            MainSceneStory.Instance.ironNPC.SetCommonDialog(MainSceneStory.Instance.dialog_04_01_03);
            MainSceneStory.Instance.DriveSideProcess();
            // The same check closes all four side quests: here and in StoryProcess04_02_03,
            // 04_03_03 and 04_04_02. Whichever handler sees sideStoryProcess at 4 or more after
            // its DriveSideProcess call advances the main story, so the quests need no fixed
            // order.
            if (MainSceneStory.Instance.sideStoryProcess >= 4)
            {
                MainSceneStory.Instance.DriveProcess();
            }
        }


    }

    public void StoryProcess04_02_01(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_04_02_01)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_02_01);
            // Shows the robbery NPC and marks the thief's position with destinationMark2, a marker
            // separate from those the other side quests use.
            MainSceneStory.Instance.robberyNPC.SetActive(true);
            GameUIManager.Instance.mainTaskTip.AddSideTask("帮助纳兰夺回货物。");
            GameUIManager.Instance.destinationMark2.SetTarget(MainSceneStory.Instance.mark_thiefPosition);
            // The next step waits for dialog_04_02_03, not dialog_04_02_02; dialog_04_02_02 is
            // handled later by StoryProcess04_02_03.
            GameEventManager.Instance.dialogConfigEndEvent.AddListener(StoryProcess04_02_02);
        }
    }

    public void StoryProcess04_02_02(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_04_02_03)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_02_02);
            Debug.Log("货物抢回");
            MainSceneStory.Instance.robberyNPC.SetActive(false);
            GameUIManager.Instance.destinationMark2.SetTarget(MainSceneStory.Instance.mark_nalan);
            // The trader NPC receives dialog_04_02_02 only at this point, and the end of that
            // dialog finishes the quest.
            MainSceneStory.Instance.traderNPC.AddSpecialDialog(MainSceneStory.Instance.dialog_04_02_02);
            GameEventManager.Instance.dialogConfigEndEvent.AddListener(StoryProcess04_02_03);
        }
    }
    public void StoryProcess04_02_03(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_04_02_02)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_02_03);
            GameUIManager.Instance.destinationMark2.HideMark();
            GameUIManager.Instance.mainTaskTip.RemoveSideTask("帮助纳兰夺回货物。");
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(1001));
            // Item 5003 given here is the item StoryProcess04_05 takes back if the player still
            // holds it.
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(5003));
            // The dialog_leader given to leaderNPC here is the dialog StoryProcess04_08 waits for.
            MainSceneStory.Instance.leaderNPC.AddSpecialDialog(MainSceneStory.Instance.dialog_leader);
            MainSceneStory.Instance.DriveSideProcess();
            if (MainSceneStory.Instance.sideStoryProcess >= 4)
            {
                MainSceneStory.Instance.DriveProcess();
            }
        }
    }

    public void StoryProcess04_03_01(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_04_03_01)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_03_01);
            GameUIManager.Instance.mainTaskTip.AddSideTask("帮助母子拿回失物。");
            GameUIManager.Instance.destinationMark3.SetTarget(MainSceneStory.Instance.mark_lostGoods);
            // The quest then waits on pickups rather than dialogs, until item 5004 is collected.
            GameEventManager.Instance.pickUpItemEvent.AddListener(StoryProcess04_03_02);
        }
    }
    public void StoryProcess04_03_02(int itemID)
    {
        if (itemID == 5004)
        {
            GameEventManager.Instance.pickUpItemEvent.RemoveListener(StoryProcess04_03_02);
            // The pickup retargets destinationMark3 from the goods to the mother instead of hiding
            // it.
            GameUIManager.Instance.destinationMark3.SetTarget(MainSceneStory.Instance.mark_mother);
            MainSceneStory.Instance.motherNPC.AddSpecialDialog(MainSceneStory.Instance.dialog_04_03_02);
            GameEventManager.Instance.dialogConfigEndEvent.AddListener(StoryProcess04_03_03);
        }
    }

    public void StoryProcess04_03_03(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_04_03_02)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_03_03);
            GameUIManager.Instance.mainTaskTip.RemoveSideTask("帮助母子拿回失物。");
            GameUIManager.Instance.destinationMark3.HideMark();
            // Takes the picked-up 5004 from the inventory and rewards item 1002.
            InventoryManager.Instance.ReduceItems(5004, 1);
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(1002));
            MainSceneStory.Instance.motherNPC.SetCommonDialog(MainSceneStory.Instance.dialog_04_03_03);
            MainSceneStory.Instance.DriveSideProcess();
            if (MainSceneStory.Instance.sideStoryProcess >= 4)
            {
                MainSceneStory.Instance.DriveProcess();
            }
        }
    }

    public void StoryProcess04_04_01(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_04_04_01)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_04_01);
            GameUIManager.Instance.mainTaskTip.AddSideTask("去见老巫师");
            GameUIManager.Instance.destinationMark4.SetTarget(MainSceneStory.Instance.mark_magicman);
            // The magic NPC's special dialog is set here, and the quest finishes only when that
            // dialog_04_04_03 ends in StoryProcess04_04_02.
            MainSceneStory.Instance.magicNPC.AddSpecialDialog(MainSceneStory.Instance.dialog_04_04_03);
            // Gives item 2001 when this quest starts; the remaining rewards come at its end.
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(2001));
            GameEventManager.Instance.dialogConfigEndEvent.AddListener(StoryProcess04_04_02);
        }
    }

    public void StoryProcess04_04_02(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_04_04_03)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_04_02);
            GameUIManager.Instance.mainTaskTip.RemoveSideTask("去见老巫师");
            GameUIManager.Instance.destinationMark4.HideMark();
            MainSceneStory.Instance.magicNPC.SetCommonDialog(MainSceneStory.Instance.dialog_04_04_02);
            // Also sets the mother NPC's common dialog to dialog_04_03_03, the same dialog
            // StoryProcess04_03_03 sets.
            MainSceneStory.Instance.motherNPC.SetCommonDialog(MainSceneStory.Instance.dialog_04_03_03);
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(2002));
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(2003));
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(2004));
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(3005));
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(4005));
            MainSceneStory.Instance.DriveSideProcess();
            if (MainSceneStory.Instance.sideStoryProcess >= 4)
            {
                MainSceneStory.Instance.DriveProcess();
            }
        }
    }
    public void StoryProcess04_05(DialogConfig dialog)
    {
        // Only dialog_04_05_02 unsubscribes this handler; dialog_04_05_04 is handled below while
        // the handler stays subscribed.
        if (dialog == MainSceneStory.Instance.dialog_04_05_02)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_05);
            // HasItems guards ReduceItems, so the step also completes when item 5003 (given in
            // StoryProcess04_02_03) is not held.
            if (InventoryManager.Instance.HasItems(5003, 1))
            {
                InventoryManager.Instance.ReduceItems(5003, 1);
            }
            MainSceneStory.Instance.DriveSideProcess2();
            // The same threshold closes the information quest in StoryProcess04_06_, 04_07 and
            // 04_08. Whichever handler sees sideStoryProcess2 at 4 or more removes the shared
            // side-task text.
            if (MainSceneStory.Instance.sideStoryProcess2 >= 4)
            {
                GameUIManager.Instance.mainTaskTip.RemoveSideTask("有些人也许知道外面的信息");
            }
        }
        if (dialog == MainSceneStory.Instance.dialog_04_05_04)
        {
            // Gives barNPC dialog_04_05_01 again after dialog_04_05_04 ends, while this handler
            // keeps listening for dialog_04_05_02.
            MainSceneStory.Instance.barNPC.AddSpecialDialog(MainSceneStory.Instance.dialog_04_05_01);
        }
    }
    public void StoryProcess04_06(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_04_06_01)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_06);
            MainSceneStory.Instance.mushiNPC.AddSpecialDialog(MainSceneStory.Instance.dialog_04_06_02);
            // The follow-up handler is registered before Interact opens dialog_04_06_02, so it is
            // already listening when that dialog ends.
            GameEventManager.Instance.dialogConfigEndEvent.AddListener(StoryProcess04_06_);
            MainSceneStory.Instance.mushiNPC.Interact();
            
        }
    }
    public void StoryProcess04_06_(DialogConfig dialog)
    {
        // Counts toward sideStoryProcess2 only after the second mushiNPC dialog, not the first.
        if (dialog == MainSceneStory.Instance.dialog_04_06_02)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_06_);
            MainSceneStory.Instance.DriveSideProcess2();
            if (MainSceneStory.Instance.sideStoryProcess2 >= 4)
            {
                GameUIManager.Instance.mainTaskTip.RemoveSideTask("有些人也许知道外面的信息");
            }
        }
    }
    public void StoryProcess04_07(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_04_07_01)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_07);
            MainSceneStory.Instance.DriveSideProcess2();
            if (MainSceneStory.Instance.sideStoryProcess2 >= 4)
            {
                GameUIManager.Instance.mainTaskTip.RemoveSideTask("有些人也许知道外面的信息");
            }
        }
    }

    public void StoryProcess04_08(DialogConfig dialog)
    {
        // Completes on dialog_leader, which StoryProcess04_02_03 gives to leaderNPC.
        if (dialog == MainSceneStory.Instance.dialog_leader)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess04_08);
            MainSceneStory.Instance.DriveSideProcess2();
            if (MainSceneStory.Instance.sideStoryProcess2 >= 4)
            {
                GameUIManager.Instance.mainTaskTip.RemoveSideTask("有些人也许知道外面的信息");
            }
        }
    }

    public void StoryProcess05_01(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_05_01_04)
        {
            // Hides guardNPC2 once its dialog ends, before advancing the main story.
            MainSceneStory.Instance.guardNPC2.SetActive(false);
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess05_01);
            MainSceneStory.Instance.DriveProcess();
        }
    }
    public void StoryProcess05_02(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_05_02_01)
        {
            MainSceneStory.Instance.jisiNPC.SetActive(false);
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess05_02);
            // hasJs is set to true here and reset to false by both StoryProcess06_01 and
            // StoryProcess07_01_02.
            FightPropertyManager.Instance.hasJs = true;
            MainSceneStory.Instance.DriveProcess();
        }
    }

    public void StoryProcess06_01(DialogConfig dialog)
    {
        // Does not advance the story by itself. It swaps bossNPC for boss2NPC and changes the
        // listeners so that only dialog_07_01 moves the story on.
        if (dialog == MainSceneStory.Instance.dialog_06_01)
        {
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess06_01);
            MainSceneStory.Instance.bossNPC.SetActive(false);
            MainSceneStory.Instance.boss2NPC.SetActive(true);
            // Removing StoryProcess07_01_02 closes the other route, where dialog_07_01_02 would
            // hide bossNPC and advance the story directly.
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess07_01_02);
            GameEventManager.Instance.dialogConfigEndEvent.AddListener(StoryProcess07_01);
            FightPropertyManager.Instance.hasJs = false;
        }
    }

    public void StoryProcess07_01_02(DialogConfig dialog)
    {
        // The other route from the bossNPC encounter: it ends on dialog_07_01_02 and advances the
        // story at once, without the boss2NPC step.
        if (dialog == MainSceneStory.Instance.dialog_07_01_02)
        {
            MainSceneStory.Instance.bossNPC.SetActive(false);
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess07_01_02);
            FightPropertyManager.Instance.hasJs = false;
            MainSceneStory.Instance.DriveProcess();
        }
    }
    public void StoryProcess07_01(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_07_01)
        {
            MainSceneStory.Instance.boss2NPC.SetActive(false);
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess07_01);
            // Item 1006 is given only on the boss2NPC route.
            InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(1006));
            MainSceneStory.Instance.DriveProcess();
        }
    }

    public void StoryProcess08_01(DialogConfig dialog)
    {
        if (dialog == MainSceneStory.Instance.dialog_08_01)
        {
            MainSceneStory.Instance.boss_jisiNPC.SetActive(false);
            GameEventManager.Instance.dialogConfigEndEvent.RemoveListener(StoryProcess08_01);
            // Last step: it updates the task text and calls no DriveProcess, so the chain ends
            // here.
            GameUIManager.Instance.mainTaskTip.UpdateTask("游戏通关","未完待续");
        }
    }
}
