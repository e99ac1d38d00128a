/// <summary>
/// Maps each role tag to its display string, returning null for any tag not listed.
/// </summary>
public static class EntityTagHelper
{
    public static string GetRoleTagNameByTag(EntityRoleTag entityRoleTag)
    {
        return entityRoleTag switch
        {
            EntityRoleTag.弓箭手   => "弓箭手",
            EntityRoleTag.战士    => "战士",
            EntityRoleTag.辅助    => "辅助",
            EntityRoleTag.野兽    => "野兽",
            EntityRoleTag.魔法师   => "魔法师",
            EntityRoleTag.BOSS => "BOSS",
            _                 => null
        };
    }
}
