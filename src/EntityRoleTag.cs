/// <summary>
/// An entity's role in a battle; EntityTagHelper gives the name shown for each.
/// </summary>
public enum EntityRoleTag
{
    战士,
    魔法师,
    辅助,
    野兽,
    弓箭手,
    BOSS
}
