// The start's scenes: each is built from prefabs in Resources/, as the engine would load it.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("FightScene", () => Build("Scenes/Fight/Main Camera", "Scenes/Fight/EventSystem", "Scenes/Fight/Fight", "Scenes/Fight/HexGrid"));
        // The data managers and the scene loader come first: the village's Awakes reach them, and on a later load their copies destroy themselves.
        Host.RegisterScene("MainScene", () =>
        {
            Build("Scenes/Village/WorldDataManager", "Scenes/Village/FightDataManager", "Scenes/Village/SceneLoader",
                "Scenes/Village/Main Camera", "Scenes/Village/EventSystem", "Scenes/Village/Village", "Scenes/Village/World");
            // A reference across the scene's prefabs, which their files cannot hold: the camera follows the player.
            Object.FindObjectOfType<CameraFollow>().target = GameObject.FindGameObjectWithTag("Player").transform;
        });
    }

    private static void Build(params string[] prefabs)
    {
        foreach (var path in prefabs)
        {
            var prefab = Resources.Load<GameObject>(path) ?? throw new ArgumentException("No prefab " + path);
            Object.Instantiate(prefab).name = prefab.name;
        }
    }

    /// <summary>The fight scene around a config, with the data manager as FightHelper.StartFight leaves it; the end is printed and ends the run.</summary>
    public static void StartFight(string configPath)
    {
        Host.Reset();
        Commands.Finished = false;
        Register();
        var config = Resources.Load<FightConfig>(configPath) ?? throw new ArgumentException("No fight config " + configPath);
        new GameObject("FightDataManager").AddComponent<FightDataManager>().FightConfig = config;
        FightDataManager.Instance.FightEndEvent.AddListener(result =>
        {
            Console.WriteLine("FightEndEvent: " + result);
            Commands.Finished = true;
        });
        Host.LoadScene("FightScene");
    }

    /// <summary>The village as a new game starts it; FightHelper loads the fight and the village again by their scene names.</summary>
    public static void StartVillage()
    {
        Host.Reset();
        Commands.Finished = false;
        Register();
        Host.LoadScene("MainScene");
    }
}
