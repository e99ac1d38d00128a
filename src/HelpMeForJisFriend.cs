/// <summary>
/// Friend form of the rally skill, which buffs the player side on confirm.
/// </summary>
public class HelpMeForJisFriend : HelpMeForJis
{
    public HelpMeForJisFriend() : base(true)
    {
    }
}
