/// <summary>
/// Jis variant with isFriend set to false.
/// </summary>
public class DontComeForJisEnemy : DontComeForJis
{
    public DontComeForJisEnemy() : base(false)
    {
    }
}
