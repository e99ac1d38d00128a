/// <summary>
/// Pairs a buff with the entity that Attach should give it to.
/// </summary>
public struct BuffRecord
{
    public AbsEntity Target;
    public AbsBuff Buff;

    public override string ToString()
    {
        return Target + " " + Buff;
    }
}
