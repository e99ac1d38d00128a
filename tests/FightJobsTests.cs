// The jobs of the fight scene, each played from the start as a player plays it.
using System.Collections.Generic;
using System.Linq;
using Microlight.MicroBar;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FightPlay;

/// <summary>
/// Each fact loads a named fight through Open or Begin. It then drives the scene only through the
/// statically imported FightPlay helpers and reads back the shown hierarchy, the managers and the
/// units' properties.
/// </summary>
public class FightJobsTests : FightTest
{
    /// <summary>
    /// This prefix is joined with "Result" and "Stop Button" in the victory and defeat theory.
    /// </summary>
    private const string End = "Fight/Canvas/End Panel/";

    [Fact]
    public void PlacingPutsPartyUnitsOnFreeCellsAndStartDropsTheOthers()
    {
        // Open is used instead of Begin because the test does the placing itself and then taps
        // Start. Until that tap the stage is not Fight.
        Open("Wolves");
        AbsEntity phyllis = Unit("菲利斯"), anna = Unit("安娜");
        // The first free cell is used three times. It must be free again after Phyllis leaves it,
        // or the second Place would not land.
        var cell = FreeCells()[0];
        Place("菲利斯", cell);
        Assert.Equal(cell, phyllis.position);
        // This is a drag from her list item: press, hover her cell, hover with no cell, release.
        // The release therefore happens off the grid.
        Do("down " + Item("菲利斯"), $"hover {cell.X} {cell.Z}", "hover", "up");
        Assert.Equal(HexCoordinates.None, phyllis.position); // let go off the grid: back in the list
        Assert.False(Host.Find(Item("菲利斯")).GetComponent<EntityItem>().Placed);
        Place("菲利斯", cell);
        Place("安娜", cell);
        Place("安娜", Enemies[0].position);
        Assert.Equal(HexCoordinates.None, anna.position);     // taken cells refuse her
        Assert.Equal(cell, phyllis.position);
        Tap("Fight/Canvas/Pre Play Panel/Start Button");
        // RunUntil is asserted true, so the test fails if the stage never turns to Fight.
        Assert.True(RunUntil(() => Fight.Stage == FightStage.Fight));
        // Party and the unplaced unit are checked one frame after the stage has turned.
        Do("frames 1");
        Assert.Equal(new[] { phyllis }, Party);
        // Assert.False on a unit relies on Unity's object truth test, so a destroyed unit reads
        // false.
        Assert.False(anna);                                   // never placed: gone from the fight
        Assert.Null(Host.Find("Fight/Canvas/Pre Play Panel"));
    }

    [Fact]
    public void ThePlayersTurnTakesASkillItsTargetsAndConfirmOrCancel()
    {
        Begin("Wolves", new[] { "菲利斯", "安娜" }, NoDodge);
        AbsEntity phyllis = Unit("菲利斯"), anna = Unit("安娜");
        var here = phyllis.position;
        // This is the wolf farthest from her. The next assert makes sure it stands beyond one
        // cell, because it is used below as the out-of-range target.
        var wolf = Enemies.OrderBy(e => e.position.DistanceTo(here)).Last();
        Assert.True(wolf.position.DistanceTo(here) > 1);
        Click("Skills/Simple Skill Button");                  // her normal attack: a move of two cells at most, then a strike
        // Any free cell more than two away is beyond the two-cell move, so the tap only raises a
        // notice and moves nothing.
        Cell(FreeCells().First(c => c.DistanceTo(here) > 2));
        Assert.Contains("无法移动到该位置", Notices());
        Click("Skill Confirm Buttons/Cancel Button");         // back to the choice of skill
        Assert.True(RunUntil(() => TurnOf(phyllis)));
        Click("Skills/Simple Skill Button");
        // Choosing her own cell means a move of zero steps. Confirm then moves the skill on to
        // picking a target.
        Cell(here);
        Click("Skill Confirm Buttons/Confirm Button");
        // There are four wrong picks: an empty cell, herself, an ally, and the far wolf. Each tap
        // must leave the pick open, because the loop keeps tapping cells after each notice.
        var wrong = new[] { (FreeCells()[0], "该位置没有实体"), (here, "不能攻击自己"), (anna.position, "不能攻击友方"), (wolf.position, "超出攻击范围") };
        foreach (var (cell, notice) in wrong)
        {
            Cell(cell);
            Assert.Contains(notice, Notices());
        }
        Click("Skill Confirm Buttons/Cancel Button");         // no strike: her step is over
        Assert.True(RunUntil(() => TurnOf(anna)));
        // HP is ulong and Enumerable.Sum has no ulong overload, so each value is widened to long
        // before summing.
        long hp = Enemies.Sum(e => (long)e.property.HP);
        Click("Skills/Second Skill Button");                  // fireball: no target to pick, three blasts of 80% ATK
        Click("Skill Confirm Buttons/Confirm Button");
        NextTurn();
        // Worked out, ATK 200 at 80% is 160, and 5% resistance off gives 152. Three blasts take
        // 456 from the enemies' total HP.
        Assert.Equal(hp - 3 * 152, Enemies.Sum(e => (long)e.property.HP)); // 160 less the wolves' 5% magic resistance
        Pass();
        Assert.True(RunUntil(() => TurnOf(anna)));
        // The cooldown label is read on her next turn after casting, when it shows 2.
        Assert.Equal("CD: 2", Text(Hud + "Skills/Second Skill Button/CDText"));
        Click("Skills/Second Skill Button");
        Assert.Contains("技能未准备好", Notices());
        Hit(wolf);
        // Hit is not the fireball, so the fireball's cooldown can only drop through her other
        // skill use here.
        Assert.True(RunUntil(() => anna.SecondSkill.CD == 1)); // her next skill counts it down
    }

    [Fact]
    public void EnemiesChooseTheirSkillWalkUpMarkTheirTargetAndStrikeLater()
    {
        // This config sets her against a wolf, an archer and a necromancer, all found by name
        // below.
        Begin("Party", new[] { "安娜" }, NoDodge);
        AbsEntity anna = Unit("安娜"), wolf = Unit("灰狼"), archer = Unit("强盗弓箭手"), mage = Unit("亡灵魔法师");
        var wolfFrom = wolf.position;
        Hit(wolf);
        NextTurn();
        Assert.NotEqual(wolfFrom, wolf.position);                       // the wolf walked up to her
        Assert.Equal(1, wolf.position.DistanceTo(anna.position));
        // CD equal to MaxCD right after the turn shows that the charged skill was chosen and its
        // cooldown filled. The shot itself lands only when the next enemy turn opens.
        Assert.Equal(archer.FirstSkill.MaxCD, archer.FirstSkill.CD);    // the archer chose its charged bow
        Assert.Single(Marks());                                         // and marked her
        Assert.Equal(mage.FirstSkill.MaxCD, mage.FirstSkill.CD);        // the necromancer chose its curse
        ulong hp = anna.property.HP;
        Hit(wolf);
        Assert.True(RunUntil(() => !HUD.IsMineTurn));                   // the enemies' turn opens with the charged shot
        // Worked out, 150% of 150 is 225, and PRES 50 off gives 175 of damage.
        Assert.Equal(hp - (225 - 50), anna.property.HP);                // 150% of ATK 150, less her PRES 50
        // The mark icon goes once the charged shot has landed.
        Assert.Empty(Marks());
    }

    [Fact]
    public void EnemyJisActsOnItsOwnWithoutWaitingForConfirm()
    {
        Begin("JisEnemy", new[] { "安娜" }, NoDodge);
        var jis = Unit("基斯（敌）");
        Hit(Unit("强盗弓箭手"));
        NextTurn();
        // The test sends no Confirm during the enemies' turn. The full cooldown therefore proves
        // the skill went off without one.
        Assert.Equal(jis.SecondSkill.MaxCD, jis.SecondSkill.CD);        // its first choice, 威慑, is used up
    }

    [Fact]
    public void HitsDamageDodgesMissBuffsHoldAndTheFallenLeaveTheGrid()
    {
        // This setup runs before the fight starts. Anna's DR of 100 is what the later 800 HP check
        // rests on, and the archer at 1 HP falls to a single hit.
        Begin("Party", new[] { "安娜" }, () =>
        {
            NoDodge();
            Unit("安娜").property.DR = 100;
            Unit("强盗弓箭手").property.HP = 1;
        });
        AbsEntity anna = Unit("安娜"), archer = Unit("强盗弓箭手"), mage = Unit("亡灵魔法师");
        Hit(mage);
        Assert.True(RunUntil(() => mage.property.HP < 600));
        // ATK 200 less 40% magic resistance, +20% from her 魔晶石, x1.5 when her 手炮 rolls for damage
        Assert.Contains(600 - mage.property.HP, new ulong[] { 144, 216 });
        NextTurn();
        Assert.Equal(800ul, anna.property.HP);                          // every enemy hit missed her
        Assert.Contains("最终造成伤害：MISS", Host.Logs);
        Assert.Contains(Fight.BuffManager.GetBuffsOf(anna), b => b.Name == "死灵法师——诅咒" && b.tag == BuffTag.DEBUFF);
        // The curse shows in tempProperty: 200 less 10% is 180.
        Assert.Equal(180ul, anna.tempProperty.ATK);                     // the curse holds this turn: ATK -10%
        var at = archer.position;
        // The property is set through reflection by its name, so the unit that falls below has a
        // null Animator.
        typeof(AbsEntity).GetProperty(nameof(AbsEntity.Animator)).SetValue(archer, null); // it falls even without an Animator
        Hit(archer);
        Assert.True(RunUntil(() => !archer.IsAlive));
        // The unit's death and the freeing of its cell are awaited separately, so the cell may
        // clear on a later frame than IsAlive turns false.
        Assert.True(RunUntil(() => !Fight.PositionManager.ExistedOn(at)));
        Assert.Equal(HexCoordinates.None, archer.position);
    }

    [Fact]
    public void PhyllissHandGunGivesHerRockShellAndHerTotemSparesALethalHitOnce()
    {
        Begin("Party", new[] { "菲利斯" }, () =>
        {
            NoDodge();
            // At 1 HP any hit that lands is lethal, which is what the totem is tested against.
            Unit("菲利斯").property.HP = 1;
        });
        AbsEntity phyllis = Unit("菲利斯"), wolf = Unit("灰狼");
        // Her first skill button shows the hand gun's skill name, not her own first skill.
        Assert.Equal("岩炮弹", Text(Hud + "Skills/First Skill Button/SkillNameText"));
        Click("Skills/First Skill Button");
        Cell(wolf.position);
        Click("Skill Confirm Buttons/Confirm Button");
        Assert.True(RunUntil(() => wolf.property.HP < 750));
        // Worked out, 250% of 190 is 475, and 5% off gives 451.25, which is kept as 451. With the
        // roll it is 676.875, kept as 676, so the fraction is dropped.
        Assert.Contains(750 - wolf.property.HP, new ulong[] { 451, 676 }); // 250% of ATK 190 less 5% magic resistance, x1.5 on the gun's damage roll
        NextTurn();
        Assert.True(phyllis.IsAlive);                                   // the first lethal hit was spared, the rest missed
        Assert.Equal(1ul, phyllis.property.HP);
        Pass();
        // After Pass the enemies strike again. With the one spare already used, she falls.
        Assert.True(RunUntil(() => !phyllis.IsAlive));                  // but only once a fight
    }

    [Fact]
    public void TheHudShowsRoundsNoticesDamageBarsTheBossThePartyTheStepsAndTheSkill()
    {
        Begin("PreStart", new[] { "安娜", "菲利斯" }, NoDodge);
        AbsEntity anna = Unit("安娜"), dragon = Unit("巨龙");
        // The round counter starts at 0 on the first party turn.
        Assert.Equal("我方回合 - 0", Text(Hud + "Round Info"));
        Assert.Equal(new[] { "安娜", "菲利斯" }, Children(Hud + "Player List").Select(b => b.transform.Find("Name").GetComponent<Text>().text));
        // The "[1]" suffix picks the second same-named child, counting from zero. That second
        // button is Phyllis, whose Order label reads 2.
        Assert.Equal("2", Text(Hud + "Player List/Avatar Button(Clone)[1]/Order"));
        var steps = Children(Hud + "Step List/Content");
        // There are three step entries. The first holds Anna's avatar sprite as the same object,
        // since she acts first.
        Assert.Equal(3, steps.Count);
        Assert.Same(anna.UIInfo.avatar, steps[0].transform.GetChild(0).GetComponent<Image>().sprite);
        Assert.True(Shown(Hud + "Boss Info"));
        Assert.Equal("巨龙", Text(Hud + "Boss Info/Name"));
        Assert.False(Shown(Hud + "Skill Info"));
        Click("Skills/Simple Skill Button");
        Assert.Equal(anna.NormalSkill.Name, Text(Hud + "Skill Info/Skill Name"));
        Cell(anna.position);
        Assert.Contains("不能攻击自己", Notices());
        Assert.True(RunUntil(() => Notices().Count == 0, 120));         // a notice goes after a second
        Cell(dragon.position);
        Click("Skill Confirm Buttons/Confirm Button");
        Assert.True(RunUntil(() => dragon.property.HP < 3000));
        Do("frames 1");
        // This query is lazy. Where(t => t) drops destroyed texts by Unity's truth test, and it is
        // re-run on each frame of the wait at 469.
        var numbers = Children(Hud + "Damage Text Canvas").Select(o => o.GetComponent<Text>()).Where(t => t);
        // Assert.Single also returns the one element. Its text must equal the HP the dragon lost.
        Assert.Equal((3000 - dragon.property.HP).ToString(), Assert.Single(numbers).text);
        Assert.Equal(dragon.property.HP.ToString(), Text(Hud + "Boss Info/Health"));
        Assert.Equal(dragon.property.HP, Host.Find(Hud + "Boss Info/Health Bar").GetComponent<MicroBar>().CurrentValue);
        Assert.Equal(Fight.BuffManager.GetBuffsOf(dragon).Count(b => b.tag == BuffTag.DEBUFF).ToString(), Text(Hud + "Boss Info/Debuff Count"));
        var heads = Children(Hud + "Above Head Canvas").Where(o => o.name == "Above Head UI(Clone)").ToList();
        // The above-head panels follow Party order, which is what lets Zip pair each panel with
        // its unit.
        Assert.Equal(Party.Select(p => p.entityName), heads.Select(h => Text(h, "Name")));
        foreach (var (head, unit) in heads.Zip(Party))
        {
            Assert.Equal(unit.property.HP.ToString(), Text(head, "Health"));
            Assert.Equal(unit.property.HP, head.transform.Find("Health Bar").GetComponent<MicroBar>().CurrentValue);
            Assert.Equal(Fight.BuffManager.GetBuffsOf(unit).Count(b => b.tag == BuffTag.BUFF).ToString(), Text(head, "Buff Count"));
        }
        // This reuses the lazy numbers query, so each frame sees whether the damage text still
        // exists.
        Assert.True(RunUntil(() => !numbers.Any(), 120));               // a damage number goes after 1.5 s
        Pass();
        Assert.True(RunUntil(() => !HUD.IsMineTurn));
        Do("frames 1");
        // The two party units have acted when the enemies' turn opens, and the label then reads 2.
        Assert.Equal("敌方回合 - 2", Text(Hud + "Round Info"));
    }

    [Fact]
    public void TheCharacterPanelOpensFromThePartyAndTheStepListWithItsTabs()
    {
        Begin("Wolves", new[] { "菲利斯", "安娜" });
        Click("Player List/Avatar Button(Clone)[1]");
        Do("frames 1");
        Assert.Equal("安娜", Text(Info + "Board/Attributes/Name"));
        // This is Anna's ATK of 200, the same value the fireball damage above is worked from.
        Assert.Equal("攻击力：200", Text(Info + "Board/Attributes/Strength"));
        Tap(Info + "Board/Tabs/Skills Button");
        Assert.True(Shown(Info + "Board/Skills"));
        Assert.False(Shown(Info + "Board/Attributes"));
        // "[2]" is the third skill button, the fireball, whose name the Skill Info panel then
        // shows.
        Tap(Info + "Board/Skill List/Content/Skill Button(Clone)[2]");
        Assert.True(Shown(Info + "Board/Skill Info"));
        Assert.Equal("安娜——火球术", Text(Info + "Board/Skill Info/Skill Name"));
        Tap(Info + "Board/Tabs/Buffs Button");
        Assert.True(Shown(Info + "Board/Buffs"));
        // Switching to the Buffs tab hides the Skill Info panel that was opened under Skills.
        Assert.False(Shown(Info + "Board/Skill Info"));
        Assert.StartsWith("<color=blue>BUFF：</color>", Text(Info + "Board/Buffs/Buff Text"));
        Tap(Info + "Board/Tabs/Attributes Button");
        Assert.True(Shown(Info + "Board/Attributes"));
        Tap(Info + "Background");
        Assert.Null(Host.Find(Info + "Board"));
        // This is the third step entry. After the two party units, it belongs to the first wolf.
        Click("Step List/Content/Step List Avatar(Clone)[2]");          // third to act: the first wolf
        Do("frames 1");
        Assert.Equal("灰狼", Text(Info + "Board/Attributes/Name"));
        Tap(Info + "Background");
        Assert.Null(Host.Find(Info + "Board"));
    }

    [Fact]
    public void TheCameraButtonCyclesTheViewsAndExitEndsTheFightWithMinusOne()
    {
        Begin("Wolves", new[] { "安娜" });
        var views = new List<(CameraState, float)>();
        for (int i = 0; i < 5; i++)
        {
            Click("Camera Button");
            // Sixty frames let the camera move to the new view before its x is read. Rounding to
            // whole units lets exact values be compared.
            Do("frames 60");
            views.Add((Fight.CameraManager.State, (float)System.Math.Round(Camera.main.transform.position.x)));
        }
        // Five clicks run through Fight2, Fight3, Fight4 and FightFree, then back to Fight. The
        // camera x ends the same as after the first click.
        Assert.Equal(new[] { (CameraState.Fight2, -50f), (CameraState.Fight3, 50f), (CameraState.Fight4, 50f), (CameraState.FightFree, 50f), (CameraState.Fight, -50f) }, views);
        Click("Exit Button");
        Assert.True(Commands.Finished);
        // The results are -1 on exit, 1 on a win, 0 on a loss, and 0 after the story.
        Assert.Equal(-1, FightDataManager.Instance.FightResult);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheEndShowsVictoryOrDefeatAndStopReportsIt(bool won)
    {
        Begin("Wolves", new[] { "安娜" }, () =>
        {
            NoDodge();
            // In a win, every enemy at 1 HP falls to the three fireballs. In a loss, the fireballs
            // fell no one and the enemies' strikes on Anna at 1 HP end the fight.
            foreach (var unit in won ? Enemies : Party) unit.property.HP = 1;
        });
        Click("Skills/Second Skill Button");                            // three fireballs
        Click("Skill Confirm Buttons/Confirm Button");
        Assert.True(RunUntil(() => Shown(End + "Stop Button")));
        Assert.Equal(won ? "胜利" : "失败", Text(End + "Result"));
        // The end panel alone does not finish the command. Only the Stop tap does.
        Assert.False(Commands.Finished);
        Tap(End + "Stop Button");
        Do("frames 1");
        Assert.True(Commands.Finished);
        Assert.Equal(won ? 1 : 0, FightDataManager.Instance.FightResult);
    }

    [Fact]
    public void TheStoryShowsAnItemAClickThenItsStopButtonAndReportsZero()
    {
        const string story = "Fight/Canvas/Story Panel";
        Open("Story");
        Assert.True(RunUntil(() => Shown(story)));
        // This counts non-empty lines, so a trailing newline does not add a line.
        int Lines() => Text(story + "/Scroll View/Viewport/Story Text").Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Length;
        Assert.Contains("大陆北方的森林边上", Text(story + "/Scroll View/Viewport/Story Text"));
        // The first line shows on its own. Each tap adds one line up to five, with no Stop button
        // yet.
        for (int shown = 2; shown <= 5; shown++)
        {
            Tap(story);
            Assert.Equal(shown, Lines());
            Assert.False(Shown(story + "/Stop Button"));
        }
        // A tap after the fifth line adds no text and shows the Stop button.
        Tap(story);
        Assert.Equal(5, Lines());
        Assert.True(Shown(story + "/Stop Button"));
        Tap(story + "/Stop Button");
        Do("frames 1");
        Assert.True(Commands.Finished);
        Assert.Equal(0, FightDataManager.Instance.FightResult);
    }

    /// <summary>
    /// These are mark icons drawn on enemies' targets, found by their clone name among the
    /// above-head objects.
    /// </summary>
    private static IEnumerable<GameObject> Marks() => Children(Hud + "Above Head Canvas").Where(o => o.name == "Mark Icon(Clone)");
}
