/// <summary>
/// 物品类型；Item.GetItemTypeName gives the name of each.
/// </summary>
public enum ItemType
{
    Accessory,
    SkillBook,
    Weapon,
    Armor,
    Equipment
}
