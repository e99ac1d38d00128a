/// <summary>
/// Two-turn debuff from its start turn that sets CanMove to false and leaves all property values
/// unchanged.
/// </summary>
public class CannotMoveBuff : SimplePropertyBuff
{
    public CannotMoveBuff(int start) : base("巨龙——龙啸", "震慑敌人，使敌人无法移动", input =>
    {
        var (property, extra) = input;
        extra.CanMove = false;
        return (property, extra);
    }, BuffTag.DEBUFF, new TurnDuration(start, 2))
    {
    }
}
