// The village for the village tests, built as the start builds it, with a save folder of its own.
using System;
using System.IO;
using Xunit;

public abstract class VillagePlay : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "village-" + Guid.NewGuid());

    protected VillagePlay()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
        FightPropertyManager.Instance.hasJs = false;
        Scenes.StartVillage();
        Run("frames 1");
    }

    public void Dispose()
    {
        FightPropertyManager.Instance.hasJs = false;
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Assert.Null(Commands.Run(line));
    }
}
