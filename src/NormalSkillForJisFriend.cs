/// <summary>
/// Friend form that passes true as the friend flag to NormalSkillForJis.
/// </summary>
public class NormalSkillForJisFriend : NormalSkillForJis
{
    public NormalSkillForJisFriend() : base(true)
    {
    }
}
