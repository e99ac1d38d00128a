/// <summary>
/// Stage of the fight scene, in the order FightController goes through them; Story replaces Place
/// to End in a story battle.
/// </summary>
public enum FightStage
{
    Init,
    Story,
    Place,
    Fight,
    End,
    Stopped
}
