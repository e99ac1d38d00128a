/// <summary>
/// 角色职业；EquipmentItem.Fit matches each one to its fit flag.
/// </summary>
public enum CharacterCareer
{
    战士,
    法师,
    辅助
}
