/// <summary>
/// One-turn debuff from its start turn that sets CanAct to false and leaves all property values
/// unchanged.
/// </summary>
public class CannotActBuff : SimplePropertyBuff
{
    public CannotActBuff(int start) : base("技能书——寒冰冲击", "无法行动一回合", input =>
    {
        var (property, extra) = input;
        extra.CanAct = false;
        return (property, extra);
    }, BuffTag.DEBUFF, new TurnDuration(start, 1))
    {
    }
}
