// The rules the fight rests on, through the game's own classes as the fight uses them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static FightPlay;

/// <summary>
/// These facts call the managers, skills and loaders directly. Some need no scene and start from
/// Host.Reset.
/// </summary>
public class FightRulesTests : FightTest
{
    [Fact]
    public void EnemiesPickTheirTargetByTaunt()
    {
        Begin("Wolves", new[] { "菲利斯", "安娜" });
        AbsEntity phyllis = Unit("菲利斯"), anna = Unit("安娜"), wolf = Enemies[0];
        var pm = Fight.PositionManager;
        foreach (var (high, low) in new[] { (phyllis, anna), (anna, phyllis) })
        {
            // Both property and tempProperty are set, so the pick holds whichever of the two it
            // reads.
            high.property.TAUNT = high.tempProperty.TAUNT = 1;           // the least weight still outweighs none
            low.property.TAUNT = low.tempProperty.TAUNT = 0;
            // Host.Step runs on each pass, so twenty picks are made over twenty frames. A target
            // chosen by weight would show the zero-taunt unit if it had any chance.
            for (int frame = 0; frame < 20; frame++, Host.Step())
            {
                Assert.Same(high, Fight.EntityManager.GetRandomEnemyBasedOnTaunt(wolf));
                var (target, cell) = pm.GetRandomReachableEnemyAndCoordinatesBasedOnTaunt(wolf);
                Assert.Same(high, target);
                // The returned cell is one step from the chosen target and must also be reachable
                // by the wolf.
                Assert.Equal(1, cell.DistanceTo(high.position));        // and a free cell beside it to strike from
                Assert.True(pm.CanMoveTo(wolf, cell));
            }
        }
    }

    [Fact]
    public void TheDragonsClawSplashesTheUnitsBesideItsTarget()
    {
        Begin("PreStart", new[] { "安娜" }, () =>
        {
            // Phyllis is put beside Anna so the claw's target has a neighbour for the splash to
            // reach.
            Place("菲利斯", FreeCells().First(c => c.DistanceTo(Unit("安娜").position) == 1));
            NoDodge();
            // At a million HP nobody falls, so the check is only that each party unit lost some.
            foreach (var e in Fight.EntityManager) e.property.HP = e.property.MAX_HP = 1000000;
        });
        var dragon = Unit("巨龙");
        dragon.FirstSkill.RefillCD();                                   // no 龙息 yet: 爪击 is its choice
        Hit(dragon);
        // Hit ends Anna's action and Pass ends Phyllis's. NextTurn then lets the dragon act.
        Pass();
        NextTurn();
        Assert.All(Party, p => Assert.True(p.property.HP < 1000000, p.entityName)); // the one struck and the one beside
    }

    [Fact]
    public void TheBossKeepsItsCellAndNoTwoEnemiesShareOne()
    {
        Open("PreStart");
        var config = ScriptableObject.CreateInstance<FightConfig>();
        // The last entity of the PreStart config is the boss, as the check at 628 on cell (1, -2)
        // shows. Twenty copies of the last wolf then crowd the grid around it.
        config.EntityConfigs = new List<EntityConfig> { Resources.Load<FightConfig>("FightConfigs/PreStart").EntityConfigs.Last() };
        config.EntityConfigs.AddRange(Enumerable.Repeat(Resources.Load<FightConfig>("FightConfigs/Wolves").EntityConfigs.Last(), 20));
        for (int seed = 0; seed < 5; seed++)
        {
            // Each seed makes a different placement that can be repeated, and all five must keep
            // the boss's cell and give distinct cells.
            UnityEngine.Random.InitState(seed);
            var cells = FightLoader.LoadAllEntities(config, new GameObject("Entities")).Select(e => e.position).ToList();
            Assert.Equal(new HexCoordinates(1, -2), cells[0]);
            Assert.Equal(cells.Count, cells.Distinct().Count());
        }
    }

    [Fact]
    public void SkillsAreKnownByTheirOwnTypeAndRollsKeepTheGeneratorsSequence()
    {
        Host.Reset();
        var unit = new GameObject("基斯").AddComponent<ThreeSkillsSimpleEntity>();
        AbsSkill claw = new ClawStrike(), heal = new NormalSkillForJisFriend();
        heal.Init(unit);                                                // its Init names the shared base class
        Assert.Equal(SkillLoader.SkillType.巨龙_爪击, SkillLoader.GetSkillType(claw));
        Assert.Equal((int)SkillLoader.SkillType.基斯_友_普通攻击, heal.ID);
        UnityEngine.Random.InitState(7);
        // The first draw after seed 7 is skipped, and the second is kept.
        _ = UnityEngine.Random.value;
        float next = UnityEngine.Random.value;
        UnityEngine.Random.InitState(7);
        // After re-seeding, the roll must take exactly one draw for the next value to match the
        // kept one.
        FightRandom.RandomBool(0.5f);                                   // a crit roll takes one draw and seeds nothing
        Assert.Equal(next, UnityEngine.Random.value);
    }

    [Fact]
    public void PathsAreShortestGoAroundClosedCellsAndNeverOntoAUnit()
    {
        Open("Wolves");
        var pm = Fight.PositionManager;
        HexCoordinates from = new(0, -3), to = new(0, 3), gap = new(2, 0);
        // The predicate is true for open cells: every cell off row z = 0, plus the gap.
        Func<HexCoordinates, bool> wall = c => c.Z != 0 || c.Equals(gap); // row z = 0 closed but for one cell
        // Walk checks that a path starts and ends where asked, has one more cell than its steps,
        // moves one cell at a time, and enters only open cells.
        void Walk(List<HexCoordinates> path, Func<HexCoordinates, bool> open, int steps)
        {
            Assert.Equal(from, path[0]);
            Assert.Equal(to, path[^1]);
            Assert.Equal(steps + 1, path.Count);
            for (int i = 1; i < path.Count; i++)
            {
                Assert.Equal(1, path[i - 1].DistanceTo(path[i]));
                Assert.True(open(path[i]));
            }
        }
        Walk(pm.GetPath(from, to, _ => true), _ => true, from.DistanceTo(to));
        // The shortest way around the wall goes through the gap, so the expected length is the two
        // legs to and from it.
        Walk(pm.GetPath(from, to, wall), wall, from.DistanceTo(gap) + gap.DistanceTo(to));
        // With the whole of row z = 0 closed there is no way across, so no path comes back.
        Assert.Null(pm.GetPath(from, to, c => c.Z != 0));
        Assert.Null(pm.GetPath(from, HexCoordinates.None, _ => true));
        AbsEntity wolf = Enemies[0], other = Enemies[1];
        // A path cannot end on a cell that another unit holds.
        Assert.Null(pm.GetPathWhereNoEntityExist(wolf.position, other.position));
        Assert.False(pm.CanMoveTo(wolf, other.position));
        // A unit's own cell counts as one it can move to.
        Assert.True(pm.CanMoveTo(wolf, wolf.position));
        var path = pm.GetPathWhereNoEntityExist(wolf.position, FreeCells().Last());
        // The first cell is skipped because it is the wolf's own cell.
        Assert.All(path.Skip(1), c => Assert.False(pm.ExistedOn(c)));
    }

    [Fact]
    public void RangesCoverTheirCellsTheirRingAndOverlapOnlyOnTheGrid()
    {
        Open("Wolves");
        // Cells are sorted by (X, Z) so the sequences below compare element by element.
        var cells = Fight.HexGrid.Select(c => c.coordinates).OrderBy(c => (c.X, c.Z)).ToList();
        HexCoordinates center = new(0, 0);
        var disc = new CenterRadiusRange(center, 2);
        Assert.Equal(cells.Where(c => c.DistanceTo(center) <= 2), cells.Where(disc.Contains));
        // The neighbours of a radius 2 disc are exactly the cells at distance 3.
        Assert.Equal(cells.Where(c => c.DistanceTo(center) == 3), disc.GetNeighbors().OrderBy(c => (c.X, c.Z)));
        Assert.True(disc.Intersect(new CenterRadiusRange(new(3, -3), 1)));
        // A radius 0 disc at distance 3 from the centre lies outside the radius 2 disc.
        Assert.False(disc.Intersect(new CenterRadiusRange(new(0, 3), 0)));
        // By hex distance these two discs overlap. The false result shows that only grid cells
        // count, and these share none.
        Assert.False(new CenterRadiusRange(new(0, -5), 1).Intersect(new CenterRadiusRange(new(0, -6), 1)));
        Assert.True(cells.All(new AllRange().Contains));
        Assert.Equal(Enemies.Select(e => e.position).OrderBy(c => (c.X, c.Z)), cells.Where(Fight.PositionManager.ExistedOn));
    }

    [Fact]
    public void BuffsHoldThroughTheirTurnsAndAreDroppedAfter()
    {
        Begin("Wolves", new[] { "菲利斯" }, NoDodge);
        AbsEntity phyllis = Unit("菲利斯"), held = Enemies[0], free = Enemies[1];
        var buffs = Fight.BuffManager;
        buffs.Attach(new BuffRecord { Target = held, Buff = new CannotActBuff(Scheduler.CurrentTurn) });       // this turn and the next
        // This buff's turns ended before now. It must change nothing and be dropped.
        buffs.Attach(new BuffRecord { Target = free, Buff = new KnightSwordBuff(Scheduler.CurrentTurn - 4) }); // over before it came
        var heldAt = held.position;
        Pass();
        NextTurn();
        Assert.Equal(heldAt, held.position);                            // it could not act in the enemies' turn
        Assert.Equal(1, free.position.DistanceTo(phyllis.position));
        Assert.Equal(free.property.PRES, free.tempProperty.PRES);       // the spent buff changed nothing
        Assert.Empty(buffs.GetBuffsOf(held));
        Assert.Empty(buffs.GetBuffsOf(free));
        Pass();
        NextTurn();
        Assert.Equal(1, held.position.DistanceTo(phyllis.position));    // free again, it came too
    }

    [Fact]
    public void ASkillIsReadyOnlyAtNoCooldownAndBlockOnlyOnce()
    {
        Host.Reset();
        var unit = new GameObject("菲利斯").AddComponent<ThreeSkillsSimpleEntity>();
        var fireball = new FireballForAnna();
        fireball.Init(unit);
        Assert.True(fireball.IsAvailable());
        // RefillCD fills the cooldown. The loop counts the decreases until the skill is available,
        // and stops at ten steps so it cannot spin forever.
        fireball.RefillCD();
        int steps = 0;
        while (!fireball.IsAvailable() && steps < 10) { fireball.DecreaseCD(); steps++; }
        Assert.Equal(fireball.MaxCD, steps);
        // Decreasing at zero leaves the cooldown at 0.
        fireball.DecreaseCD();
        Assert.Equal(0, fireball.CD);
        var block = new Block();
        block.Init(unit);
        Assert.False(block.IsAvailable());                              // a turn of cooldown on entry
        block.DecreaseCD();
        Assert.True(block.IsAvailable());
        block.RefillCD();
        // Five decreases after a refill still leave Block unavailable.
        for (int i = 0; i < 5; i++) block.DecreaseCD();
        Assert.False(block.IsAvailable());                              // used once, never again
    }

    [Fact]
    public void TheRobeAndHandGunBringACastSkillBackOneTurnSooner()
    {
        Begin("Party", new[] { "安娜" }, () =>
        {
            foreach (var e in Fight.EntityManager) e.property.HP = e.property.MAX_HP = 1000000;
        });
        var anna = Unit("安娜");
        var ice = anna.FirstSkill;                                      // 寒冰冲击: one hit, full cooldown 2
        var shown = new List<string>();
        // Up to forty turns are played until the cooldown label after a cast reads one below full.
        // Each turn Anna casts when she can and strikes otherwise.
        for (int turn = 0; turn < 40 && !shown.Contains("CD: " + (ice.MaxCD - 1)); turn++)
        {
            var target = Enemies.First(e => e.IsAlive);
            bool cast = ice.IsAvailable();
            if (cast)
            {
                Click("Skills/First Skill Button");
                Cell(target.position);
                Click("Skill Confirm Buttons/Confirm Button");
            }
            else Hit(target);
            NextTurn();                                                 // hers: she is the only one placed
            Do("frames 1");
            // The label is read a frame after her next turn begins, so it shows her cast's
            // cooldown after that turn's count.
            if (cast) shown.Add(Text(Hud + "Skills/First Skill Button/CDText"));
        }
        Assert.Contains("CD: " + (ice.MaxCD - 1), shown);               // 法袍 20%, 手炮 50% a hit
        // Every recorded label must be either the full cooldown or one less.
        Assert.All(shown, cd => Assert.True(cd == "CD: " + ice.MaxCD || cd == "CD: " + (ice.MaxCD - 1), cd));
    }

    [Fact]
    public void TurnsAlternatePartyThenEnemiesInListOrderSkippingTheFallen()
    {
        Begin("Wolves", new[] { "菲利斯", "安娜" }, () =>
        {
            NoDodge();
            Enemies[0].property.HP = 1;
        });
        AbsEntity phyllis = Unit("菲利斯"), anna = Unit("安娜"), fallen = Enemies[0], standing = Enemies[1];
        var order = new List<AbsEntity>();
        // Watch records each newly outlined unit in order. On every frame it also asserts that the
        // fight has not ended.
        bool Watch(Func<bool> until) => RunUntil(() =>
        {
            var lit = Fight.EntityManager.FirstOrDefault(e => e.GetComponent<Outline>().enabled);
            if (lit && order.LastOrDefault() != lit) order.Add(lit);
            Assert.False(Scheduler.CheckIfEnd());
            return until();
        });
        // A condition that is always true records the first lit unit straight away.
        Assert.True(Watch(() => true));
        Pass();
        Assert.True(Watch(() => TurnOf(anna)));
        // Passing one party unit does not move the turn counter.
        Assert.Equal(0, Scheduler.CurrentTurn);
        Hit(fallen);
        Assert.True(Watch(() => Scheduler.CurrentTurn == 2 && TurnOf(phyllis)));
        // The fallen wolf is missing from the order. The standing wolf acts, and then Phyllis
        // starts turn 2.
        Assert.Equal(new[] { phyllis, anna, standing, phyllis }, order);
        Assert.Equal(4, Scheduler.CurrentRound);                        // the fallen wolf's slot still counts
        Assert.True(HUD.IsMineTurn);
    }
}
