using System.IO;
using UnityEngine;

public class SaveHelper
{
    private static SaveHelper instance;

    public static SaveHelper Instance => instance ??= new SaveHelper();

    /// <summary>
    /// The leading slash is needed because the name is appended directly to persistentDataPath.
    /// </summary>
    private const string SaveFileName = "/ArthurGameData.dat";

    public bool HaveSave => File.Exists(Application.persistentDataPath + SaveFileName);

    /// <summary>
    /// 保存游戏数据
    /// </summary>
    public void SaveGame()
    {
        // Snapshots the live world first so the file matches the current state. Any earlier file
        // is overwritten.
        WorldDataManager.Instance.SaveToMemory();
        SerializeSaveData(WorldDataManager.Instance.Data);
    }

    /// <summary>
    /// 加载游戏数据
    /// </summary>
    /// <returns></returns>
    public void LoadGame()
    {
        DeserializeSaveData();
        // The flag is set so the main scene, entered next, builds its package and story step from
        // Data; with no save file Data is left unchanged.
        WorldDataManager.Instance.NeedToInitFromSaveData = true;
    }

    private void DeserializeSaveData()
    {
        if (!File.Exists(Application.persistentDataPath + SaveFileName)) return;
        string json = File.ReadAllText(Application.persistentDataPath + SaveFileName);
        WorldDataManager.Instance.Data = JsonUtility.FromJson<SaveData>(json);
    }

    static void SerializeSaveData(SaveData data)
    {
        string json = JsonUtility.ToJson(data);
        File.WriteAllText(Application.persistentDataPath + SaveFileName, json);
    }
    
}
