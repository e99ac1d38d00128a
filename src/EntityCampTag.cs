/// <summary>
/// The side an entity fights on in a battle; EntityManager splits the units by it.
/// </summary>
public enum EntityCampTag
{
    玩家,
    敌人
}
