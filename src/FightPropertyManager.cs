/// <summary>
/// 战斗属性管理器：the party's stats as worn. Not a scene object, so hasJs stays through scene
/// loads.
/// </summary>
public class FightPropertyManager
{
    private static FightPropertyManager instance;

    public static FightPropertyManager Instance => instance ??= new FightPropertyManager();

    /// <summary>
    /// The names the three players have in the character config.
    /// </summary>
    public const string FlsName = "菲利斯";
    public const string AnnaName = "安娜";
    public const string JisName = "基斯";

    /// <summary>
    /// Null until the first ReCalculate.
    /// </summary>
    public PlayerProperty FlsProperty { get; private set; }
    public PlayerProperty AnnaProperty { get; private set; }
    public PlayerProperty JisProperty { get; private set; }

    /// <summary>
    /// Whether Js has joined the party.
    /// </summary>
    public bool hasJs;

    /// <summary>
    /// Rebuilds the three properties as new objects, so a property taken before keeps the old
    /// values.
    /// </summary>
    public void ReCalculate()
    {
        PlayerSaveData save = WorldDataManager.Instance.Data.playerSaveData;
        FlsProperty = Calculate(FlsName, save.flsEquipments);
        AnnaProperty = Calculate(AnnaName, save.AnnaEquipments);
        JisProperty = Calculate(JisName, save.JsEquipments);
    }

    /// <summary>
    /// The character's own stats from the character config, the gear from the save, then each worn
    /// item's bonus in the order weapon, armor, accessory, skill books.
    /// </summary>
    private static PlayerProperty Calculate(string characterName, PlayerFiveEquipments equipments)
    {
        WorldDataManager dataManager = WorldDataManager.Instance;
        PlayerProperty property = dataManager.characterConfig.FindCharacterByName(characterName).Property;
        equipments.AttachTo(ref property);
        int[] itemIDs = { property.weaponID, property.armorID, property.accessoryID, property.skillBookID1, property.skillBookID2 };
        foreach (int itemID in itemIDs)
        {
            // An empty place finds no item and adds nothing.
            EquipmentItem item = dataManager.itemConfig.FindItemByID(itemID);
            if (item != null)
            {
                item.ApplyTo(ref property);
            }
        }
        return property;
    }
}
