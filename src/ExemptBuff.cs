/// <summary>
/// One-turn buff that sets DR to 100 and leaves the other values unchanged.
/// </summary>
public class ExemptBuff : SimplePropertyBuff
{
    public ExemptBuff(int start) : base("巨龙——龙啸", "获得一回合免疫", input =>
    {
        var (property, extra) = input;
        property.DR = 100;
        return (property, extra);
    }, BuffTag.BUFF, new TurnDuration(start, 1))
    {
    }
}
