using UnityEngine;

/// <summary>
/// 世界数据管理器：the configs and the save data in memory, kept across scene loads so the main
/// scene can rebuild from them when it is loaded again.
/// </summary>
public class WorldDataManager : MonoBehaviour
{
    private static WorldDataManager instance;

    /// <summary>
    /// Finds the data manager and keeps it across scene loads; throws if none exists in the scene.
    /// </summary>
    public static WorldDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<WorldDataManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public ItemConfig itemConfig;
    public CharacterConfig characterConfig;

    private SaveData data;

    /// <summary>
    /// The save data in memory. The players' gear lives only here, so the data of a new game,
    /// made on first use, starts with the gear the character config gives each player.
    /// </summary>
    public SaveData Data
    {
        get => data ??= NewGameData();
        set => data = value;
    }

    /// <summary>
    /// When set, the main scene builds its package and story step from Data instead of from its
    /// starting config.
    /// </summary>
    public bool NeedToInitFromSaveData { get; set; }

    /// <summary>
    /// Set when the opening story setting has been shown; the main scene raises
    /// storySettingEndEvent once it has started.
    /// </summary>
    public bool StorySettingEnded { get; set; }

    private void Awake()
    {
        // A second copy created by a scene load destroys itself so the first, and its data,
        // survives.
        if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private SaveData NewGameData()
    {
        SaveData newData = new SaveData();
        SetStartingEquipments(newData.playerSaveData.flsEquipments, FightPropertyManager.FlsName);
        SetStartingEquipments(newData.playerSaveData.AnnaEquipments, FightPropertyManager.AnnaName);
        SetStartingEquipments(newData.playerSaveData.JsEquipments, FightPropertyManager.JisName);
        return newData;
    }

    private void SetStartingEquipments(PlayerFiveEquipments equipments, string characterName)
    {
        PlayerProperty property = characterConfig.FindCharacterByName(characterName).Property;
        equipments.weaponID = property.weaponID;
        equipments.armorID = property.armorID;
        equipments.accessoryID = property.accessoryID;
        equipments.skillBookID1 = property.skillBookID1;
        equipments.skillBookID2 = property.skillBookID2;
    }

    /// <summary>
    /// 保存到内存：writes the package and the main story step of the live scene into Data.
    /// </summary>
    public void SaveToMemory()
    {
        Data.inventorySaveData.equipmentItemDataList = InventoryManager.Instance.GetPackageItemDataList();
        Data.gameProcessSaveData.storyProcess = MainSceneStory.Instance.storyProcess;
    }
}
