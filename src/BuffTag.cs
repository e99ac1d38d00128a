/// <summary>
/// Marks a buff as positive (BUFF) or negative (DEBUFF).
/// </summary>
public enum BuffTag
{
    BUFF,
    DEBUFF
}
