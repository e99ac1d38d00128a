/// <summary>
/// Friend form of the intimidation skill; only this form debuffs the caster's enemies on confirm.
/// </summary>
public class DontComeForJisFriend : DontComeForJis
{
    public DontComeForJisFriend() : base(true)
    {
    }
}
