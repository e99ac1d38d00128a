/// <summary>
/// Jis variant with isFriend set to false.
/// </summary>
public class NormalSkillForJisEnemy : NormalSkillForJis
{
    public NormalSkillForJisEnemy() : base(false)
    {
    }
}
