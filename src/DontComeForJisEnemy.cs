using System.Collections.Generic;

/// <summary>
/// Jis variant with isFriend set to false. An enemy has no player to confirm, so it casts at once;
/// like the base, it applies no debuff for the enemy variant.
/// </summary>
public class DontComeForJisEnemy : DontComeForJis
{
    public DontComeForJisEnemy() : base(false)
    {
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        yield return ElementaryAction.Released;
    }
}
