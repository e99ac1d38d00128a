// Plays the fight scene for the fight tests as a player does, through the start's commands, and reads what the game shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public static class FightPlay
{
    public const string Hud = "Fight/Canvas/Fight HUD Panel/";
    public const string Info = "Fight/Canvas/Fight Character Info Panel/";
    private const string Items = "Fight/Canvas/Pre Play Panel/Entity List/Content/Entity Item(Clone)";

    public static FightController Fight => FightController.Instance;
    public static FightHUDPanel HUD => Fight.HUDPanel;
    public static FightScheduler Scheduler => Fight.FightScheduler;
    public static List<AbsEntity> Party => Fight.EntityManager.PlayerEntities;
    public static List<AbsEntity> Enemies => Fight.EntityManager.EnemyEntities;
    public static AbsEntity Actor => Fight.EntityManager[Scheduler.CurrentEntityIndex];

    /// <summary>Builds the fight scene around FightConfigs/name and runs its first frame: placing begins.</summary>
    public static void Open(string config)
    {
        Scenes.StartFight("FightConfigs/" + config);
        Do("frames 1");
    }

    public static void Do(params string[] lines)
    {
        foreach (var line in lines) Assert.Null(Commands.Run(line));
    }

    /// <summary>Waits, as a player does, until the HUD shows the button, and clicks it.</summary>
    public static void Click(string hudPath)
    {
        Assert.True(RunUntil(() => Shown(Hud + hudPath)), hudPath + " never shown");
        Do("click " + Hud + hudPath);
    }

    /// <summary>Clicks a cell once the HUD asks for a target, as its Confirm and Cancel bar tells, then looks for a sixth of a second, as a player would before the next click.</summary>
    public static void Cell(HexCoordinates cell)
    {
        Assert.True(RunUntil(() => Shown(Hud + "Skill Confirm Buttons")), "no target asked for");
        Do($"cell {cell.X} {cell.Z}", "frames 10");
    }

    public static void Tap(string path) => Do("click " + path);

    public static AbsEntity Unit(string name) => Fight.EntityManager.First(e => e.entityName == name);

    /// <summary>The party unit's item in the list of the placing panel.</summary>
    public static string Item(string name) => $"{Items}[{Party.FindIndex(e => e.entityName == name)}]";

    /// <summary>Presses on the party unit's list item, moves over the cell, lets go.</summary>
    public static void Place(string name, HexCoordinates cell) => Do("down " + Item(name), $"hover {cell.X} {cell.Z}", "up");

    /// <summary>The free cells, those farthest from every enemy first.</summary>
    public static List<HexCoordinates> FreeCells() => Fight.HexGrid.Select(c => c.coordinates)
        .Where(c => !Fight.PositionManager.ExistedOn(c))
        .OrderByDescending(c => Enemies.Select(e => e.position.DistanceTo(c)).DefaultIfEmpty(9).Min()).ToList();

    /// <summary>Places the named party units far from the enemies, lets the test set the stage, starts, and runs to the first turn.</summary>
    public static void Begin(string config, string[] names, Action arrange = null)
    {
        Open(config);
        foreach (var name in names) Place(name, FreeCells()[0]);
        arrange?.Invoke();
        Do("click Fight/Canvas/Pre Play Panel/Start Button");
        Assert.True(RunUntil(() => TurnOf(Party[0])));
        Do("frames 1"); // the HUD shows the turn
    }

    /// <summary>Every dodge roll hits, so damage does not hang on chance.</summary>
    public static void NoDodge()
    {
        foreach (var e in Fight.EntityManager) e.property.DR = 0;
    }

    /// <summary>Runs frames until the condition holds; false if it never did.</summary>
    public static bool RunUntil(Func<bool> condition, int frames = 30000)
    {
        for (int i = 0; i < frames; i++)
        {
            if (condition()) return true;
            if (Commands.Finished) return false;
            Host.Step();
        }
        return condition();
    }

    /// <summary>The unit is choosing a skill.</summary>
    public static bool TurnOf(AbsEntity unit) => Fight.Stage == FightStage.Fight && HUD.State == FightHUDPanel.HUDPanelState.SkillSelect && Actor == unit;

    /// <summary>The party's next turn has come, the fight going on.</summary>
    public static void NextTurn()
    {
        int turn = Scheduler.CurrentTurn;
        Assert.True(RunUntil(() => Fight.Stage != FightStage.Fight || Scheduler.CurrentTurn > turn && TurnOf(Party.FirstOrDefault(p => p.IsAlive))));
        Assert.Equal(FightStage.Fight, Fight.Stage);
    }

    /// <summary>菲利斯 ends her step doing nothing: her normal attack moves to her own cell, then Cancel instead of a strike.</summary>
    public static void Pass()
    {
        Click("Skills/Simple Skill Button");
        Cell(Actor.position);
        Click("Skill Confirm Buttons/Confirm Button");
        Click("Skill Confirm Buttons/Cancel Button");
    }

    /// <summary>The acting unit's normal attack on the target.</summary>
    public static void Hit(AbsEntity target)
    {
        Click("Skills/Simple Skill Button");
        Cell(target.position);
        Click("Skill Confirm Buttons/Confirm Button");
    }

    public static string Text(string path) => Host.Find(path)?.GetComponent<Text>()?.text;

    public static string Text(GameObject go, string child) => go.transform.Find(child).GetComponent<Text>().text;

    public static bool Shown(string path) => Host.Find(path)?.activeInHierarchy == true;

    public static List<string> Notices() => Object.FindObjectsOfType<Notice>().Select(n => n.Content).ToList();

    public static List<GameObject> Children(string path) => Host.Find(path).transform.Cast<Transform>().Select(t => t.gameObject).ToList();
}

/// <summary>A fight test also fails on any exception the game threw inside a frame, which the stand-in only logs.</summary>
public abstract class FightTest : IDisposable
{
    public void Dispose() => Assert.Empty(Host.Exceptions);
}
