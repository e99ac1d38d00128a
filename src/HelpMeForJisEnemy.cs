/// <summary>
/// Jis variant with isFriend set to false.
/// </summary>
public class HelpMeForJisEnemy : HelpMeForJis
{
    public HelpMeForJisEnemy() : base(false)
    {
    }
}
