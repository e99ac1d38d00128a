/*
 * Plays the village story through the host's command runner and checks the results. Each test
 * clicks NPCs, the dialog panel and its options by scene path, then reads item IDs in the package,
 * the counters on MainSceneStory, which NPCs are visible and the task-tip texts. OpeningStory
 * plays the fight-scene prologue and returns to the village, ToSideQuests adds the first three
 * talks, and ResumeAt re-enters the village at a chosen main step. Talk clicks through a dialog
 * and spends its queued option numbers whenever options appear. Talks must come in story order,
 * because each NPC's dialog depends on counters that earlier talks advanced.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The village's story, played through the start: clicking NPCs, choosing options, picking up items.
/// </summary>
public class StoryTests : VillagePlay
{
    [Fact]
    public void StoryIsPlayedFromTheOpeningToTheEnd()
    {
        // No dialog is shown before the opening story has been played.
        Assert.False(Panel.activeSelf);
        OpeningStory();
        var story = MainSceneStory.Instance;
        // On return the village opens straight into a dialog, and its first line is checked before
        // any click; Talk(null) below goes on with it.
        Assert.Equal("你们终于醒了，这里是边境的村子。", TextOf("Content"));
        // Items 1005 and 2001 are already in the package while that first dialog is still open.
        Assert.True(Has(1005) && Has(2001));
        Talk(null);
        Talk("Wolf");
        // The wolf's talk hides its NPC and hands out 1003 and 1004.
        Assert.False(story.woofNPC.activeSelf);
        Assert.True(Has(1003) && Has(1004));
        Talk("City Guard");
        Assert.False(story.cityNPC.activeSelf);
        // The side-task tip grows one line per task; the Smith's task is appended after a newline,
        // as the next assertion shows.
        Assert.Equal("有些人也许知道外面的信息", SideTasks());

        Talk("Smith");
        Assert.Equal("有些人也许知道外面的信息\n获取铁矿和合金矿", SideTasks());
        // Both ores are picked up in one Run call, so the next talk with the Smith reaches its
        // options and option 3 is chosen.
        Run("click Village/Pick-ups/Iron Ore", "click Village/Pick-ups/Alloy Ore");
        Talk("Smith", 3);
        Assert.True(Has(3001) && Has(4001));
        Assert.False(Has(5001) || Has(5002));
        Talk("Leader");
        // The Leader shows the fourth destination mark, and the Wizard's talk hides it again.
        Assert.True(GameUIManager.Instance.destinationMark4.gameObject.activeSelf);
        Talk("Wizard");
        Assert.True(Has(2002) && Has(3005) && Has(4005));
        Assert.False(GameUIManager.Instance.destinationMark4.gameObject.activeSelf);
        Talk("Trader");
        // The Trader's first talk brings out the robber; beating him hides it, and the second
        // Trader talk gives 1001 and 5003.
        Assert.True(story.robberyNPC.activeSelf);
        Talk("Robber");
        Assert.False(story.robberyNPC.activeSelf);
        Talk("Trader");
        Assert.True(Has(1001) && Has(5003));
        Talk("Child");
        Run("click Village/Pick-ups/Lost Item");
        Talk("Mother");
        Assert.True(Has(1002));
        Assert.False(Has(5004));
        // After the Mother's talk the main story counter stands at 4.
        Assert.Equal(4, story.storyProcess);

        // Option 1 hands the goods over, so 5003 leaves the package;
        // BarTalkRepeatsUntilTheGoodsAreGiven covers the other option.
        Talk("Barkeeper", 1);
        Assert.False(Has(5003));
        Talk("Mushi");
        Talk("Traveller");
        Talk("Leader");
        // The Leader closes the second side chain at 4, and with every side task done the tip is
        // empty.
        Assert.Equal(4, story.sideStoryProcess2);
        Assert.Equal("", SideTasks());

        Talk("Gate Guard");
        Talk("Jis");
        // Talking with Jis sets hasJs, which the party panel and the spared-boss ending read.
        Assert.True(FightPropertyManager.Instance.hasJs);
        // Option 1 fights the boss; the dragon then appears and gives 1006.
        Talk("Necromancer", 1);
        Talk("Dragon");
        Assert.True(Has(1006));
        Talk("Jis At The End");
        Assert.False(story.boss_jisiNPC.activeSelf);
        Assert.Equal("游戏通关", TextOf("Village/Canvas/Task Tip/Task Name"));
        Assert.Equal("未完待续", TextOf("Village/Canvas/Task Tip/Task Content"));
        // Host.Exceptions collects anything thrown during play, so an empty list means the whole
        // run passed without one.
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DialogShowsALineAClickAndEndsOnlyByItsOptions()
    {
        OpeningStory();
        Talk(null);
        Talk("Wolf");
        Talk("City Guard");
        // The first line of the Barkeeper's dialog shows the speaker with no options; two panel
        // clicks advance to the line that offers them.
        Run("click Village/NPCs/Barkeeper");
        Assert.Equal("酒馆老板", TextOf("Speaker"));
        Assert.False(Host.Find("Village/Canvas/Dialog Panel/Option 1").activeSelf);
        Run("click Village/Canvas/Dialog Panel", "click Village/Canvas/Dialog Panel");
        Assert.Equal("消息可不是白给的。", TextOf("Content"));
        Assert.Equal("把货物给他", TextOf("Option 1/Text"));
        // This dialog offers only two options, so Option 3 stays hidden.
        Assert.False(Host.Find("Village/Canvas/Dialog Panel/Option 3").activeSelf);
        // An NPC clicked while a dialog is open does not take over the panel.
        Run("click Village/NPCs/Smith");
        Assert.Equal("酒馆老板", TextOf("Speaker"));
        // Combat input stays off for as long as a dialog is open.
        Assert.False(PlayerInputManager.Instance.combatController.enabled);

        // dialogConfigEndEvent fires once for each dialog config that ends, so the list records
        // them in order.
        var ended = new List<DialogConfig>();
        GameEventManager.Instance.dialogConfigEndEvent.AddListener(ended.Add);
        // Option 2 ends the first config and plays a second one to its end: 04_05_01, then
        // 04_05_04.
        Talk(null, 2);
        Assert.Equal(new[] { MainSceneStory.Instance.dialog_04_05_01, MainSceneStory.Instance.dialog_04_05_04 }, ended);
        // Combat input comes back only once the last dialog has ended.
        Assert.True(PlayerInputManager.Instance.combatController.enabled);
    }

    [Theory]
    [InlineData("Iron Ore", "Alloy Ore")]
    [InlineData("Alloy Ore", "Iron Ore")]
    public void OresArePickedUpInEitherOrder(string first, string second)
    {
        ToSideQuests();
        Talk("Smith");
        // Taking the Smith's task shows a side mark for each ore.
        Assert.True(GameUIManager.Instance.sideDestinationMark.gameObject.activeSelf);
        Assert.True(GameUIManager.Instance.sideDestinationMark2.gameObject.activeSelf);

        Run("click Village/Pick-ups/" + first);
        // After one ore the main destination mark is still hidden, and talking to the Smith again
        // only repeats his request.
        Assert.False(GameUIManager.Instance.destinationMark.gameObject.activeSelf);
        Talk("Smith");
        Assert.Equal("给我带一块铁矿和一块合金矿，我就给你们打一套装备。", TextOf("Content"));

        Run("click Village/Pick-ups/" + second);
        // The second ore, in either order, hides both side marks and brings the main mark back to
        // lead to the Smith.
        Assert.False(GameUIManager.Instance.sideDestinationMark.gameObject.activeSelf);
        Assert.False(GameUIManager.Instance.sideDestinationMark2.gameObject.activeSelf);
        Assert.True(GameUIManager.Instance.destinationMark.gameObject.activeSelf);
        Talk("Smith", 3);
        Assert.True(Has(3001) && Has(4001));
        // Handing both ores over moves the first side chain to 1.
        Assert.Equal(1, MainSceneStory.Instance.sideStoryProcess);
    }

    [Theory]
    [InlineData(1, 40, 400, 60)]
    [InlineData(2, 60, 200, 40)]
    [InlineData(3, 40, 200, 40)]
    public void EachSmithEndingGivesItsOwnReward(int option, int strength, int maxHealth, int physicalDefence)
    {
        // Each case picks one Smith option, and the numbers are the bonuses on the two items he
        // hands out; for example, option 1 gives a weapon with +40 strength and armour with +400
        // max health and +60 defence.
        ToSideQuests();
        Talk("Smith");
        Run("click Village/Pick-ups/Iron Ore", "click Village/Pick-ups/Alloy Ore");
        Talk("Smith", option);

        // FindItemsInPackage returns the slots that hold the ID, and the first one's item is cast
        // to reach its equipment bonuses.
        var weapon = (EquipmentItem)InventoryManager.Instance.FindItemsInPackage(3001)[0].item;
        var armour = (EquipmentItem)InventoryManager.Instance.FindItemsInPackage(4001)[0].item;
        Assert.Equal(strength, (int)weapon.addStrength);
        Assert.Equal(new[] { maxHealth, physicalDefence }, new[] { (int)armour.addMaxHealth, (int)armour.addPhysicalDefence });
        // Once the info line is removed nothing is left, so the ore task has been cleared from the
        // tip.
        Assert.Equal("", SideTasks().Replace("有些人也许知道外面的信息", ""));
        Talk("Smith");
        // Talking to the Smith again after the reward gives his closing line.
        Assert.Equal("我的手艺，村里没人不知道。", TextOf("Content"));
    }

    [Fact]
    public void BarTalkRepeatsUntilTheGoodsAreGiven()
    {
        ToSideQuests();
        // Option 2 withholds the goods; the dialog can be repeated as often as wanted and the
        // counter stays at 0.
        Talk("Barkeeper", 2);
        Talk("Barkeeper", 2);
        Assert.Equal(0, MainSceneStory.Instance.sideStoryProcess2);
        Talk("Barkeeper", 1);
        Assert.Equal(1, MainSceneStory.Instance.sideStoryProcess2);
        // Talking again after the goods are given does not advance the counter a second time.
        Talk("Barkeeper", 1);
        Assert.Equal(1, MainSceneStory.Instance.sideStoryProcess2);
    }

    [Fact]
    public void BeatenBossLeadsToTheDragon()
    {
        // Starts at main step 6 without playing the story that leads there.
        ResumeAt(6);
        Talk("Necromancer", 1);
        var story = MainSceneStory.Instance;
        // Beating the boss swaps in the dragon but leaves the main step at 6; only the dragon's
        // talk moves it to 7.
        Assert.False(story.bossNPC.activeSelf);
        Assert.True(story.boss2NPC.activeSelf);
        Assert.Equal(6, story.storyProcess);
        Talk("Dragon");
        Assert.False(story.boss2NPC.activeSelf);
        Assert.True(Has(1006));
        Assert.Equal(7, story.storyProcess);
    }

    [Fact]
    public void SparedBossEndsTheStepAtOnce()
    {
        ResumeAt(6);
        // hasJs is set first, so the test can show that sparing the boss clears it.
        FightPropertyManager.Instance.hasJs = true;
        // Option 2 hides both bosses, gives no 1006 and moves straight to step 7.
        Talk("Necromancer", 2);
        var story = MainSceneStory.Instance;
        Assert.False(story.bossNPC.activeSelf);
        Assert.False(story.boss2NPC.activeSelf);
        Assert.False(FightPropertyManager.Instance.hasJs);
        Assert.False(Has(1006));
        Assert.Equal(7, story.storyProcess);
        Talk("Jis At The End");
        Assert.Equal("游戏通关", TextOf("Village/Canvas/Task Tip/Task Name"));
    }

    [Fact]
    public void SavedGameResumesAtItsStep()
    {
        ToSideQuests();
        // Saves, starts the village again and lets one frame run before loading, so the loaded
        // data lands in a running scene.
        Run("save");
        Scenes.StartVillage();
        Run("frames 1", "load");

        // ToSideQuests leaves the main step at 3, and the load restores it along with the items.
        Assert.Equal(3, MainSceneStory.Instance.storyProcess);
        Assert.True(Has(1003) && Has(1005));
        Assert.False(Panel.activeSelf);
        // The Smith's task is still offered after loading, so the side chains pick up where they
        // were saved.
        Talk("Smith");
        Assert.Equal("有些人也许知道外面的信息\n获取铁矿和合金矿", SideTasks());
    }

    /// <summary>
    /// The village dialog panel; its visibility decides when Talk stops.
    /// </summary>
    private static GameObject Panel => Host.Find("Village/Canvas/Dialog Panel");

    /// <summary>The opening story in the fight scene, clicked through to its stop button, then back in the village.</summary>
    private static void OpeningStory()
    {
        Run("story");
        while (!Host.Find("Fight/Canvas/Story Panel/Stop Button").activeSelf) Run("click Fight/Canvas/Story Panel");
        // The five frames let the village come back before the caller checks it.
        Run("click Fight/Canvas/Story Panel/Stop Button", "frames 5");
    }

    private static void ToSideQuests()
    {
        OpeningStory();
        Talk(null);
        Talk("Wolf");
        Talk("City Guard");
    }

    /// <summary>The village entered again at a main step, as after a fight.</summary>
    private static void ResumeAt(int step)
    {
        // SaveToMemory copies the live state into Data first, so only the story step differs from
        // the current game.
        WorldDataManager.Instance.SaveToMemory();
        WorldDataManager.Instance.Data.gameProcessSaveData.storyProcess = step;
        // With this flag set, the scene that loads next takes its state from Data.
        WorldDataManager.Instance.NeedToInitFromSaveData = true;
        SceneLoader.instance.LoadScene("MainScene", true);
        // Three frames let the reloaded scene start before the test carries on.
        Run("frames 3");
    }

    /// <summary>Clicks the NPC (or, with null, goes on with the open dialog) and clicks through to the end, choosing the options in turn.</summary>
    private static void Talk(string npc, params int[] options)
    {
        if (npc != null) Run("click Village/NPCs/" + npc);
        // Options are used in the order given; Talk("Smith", 3) clicks each line until options
        // appear, then clicks Option 3.
        var choices = new Queue<int>(options);
        // Each pass is one click; the loop ends when the panel hides, or after 50 clicks.
        for (int i = 0; Panel.activeSelf && i < 50; i++)
        {
            bool choosing = Host.Find("Village/Canvas/Dialog Panel/Option 1").activeSelf;
            // If options appear and none are left in the queue, the dialog is left open, so
            // Talk(null, ...) can choose later, as DialogShowsALineAClickAndEndsOnlyByItsOptions
            // does.
            if (choosing && choices.Count == 0) return;
            Run(choosing ? "click Village/Canvas/Dialog Panel/Option " + choices.Dequeue() : "click Village/Canvas/Dialog Panel");
        }
    }

    private static bool Has(int id) => InventoryManager.Instance.HasItem(id);

    private static string SideTasks() => TextOf("Village/Canvas/Task Tip/Side Tasks");

    /// <summary>
    /// Paths that start with "Village/" are used as they are; any other path is taken under the
    /// dialog panel, so "Content" means "Village/Canvas/Dialog Panel/Content".
    /// </summary>
    private static string TextOf(string path) => Host.Find(path.StartsWith("Village/") ? path : "Village/Canvas/Dialog Panel/" + path).GetComponent<Text>().text;
}
