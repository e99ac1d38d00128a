/// <summary>
/// One-turn debuff that scales ATK by 0.9 and truncates the result to a whole number, so ATK 105
/// becomes 94.
/// </summary>
public class DontComeForJisBuff : SimplePropertyBuff
{
    public DontComeForJisBuff(int start) : base("基斯——威慑", "使敌方攻击力受到的伤害增加10%，持续一回合", input =>
    {
        var (p, extra) = input;
        p.ATK = (ulong)(p.ATK * 0.9f);
        return (p, extra);
    }, BuffTag.DEBUFF, new TurnDuration(start, 1))
    {
    }
}
