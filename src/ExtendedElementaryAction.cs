/// <summary>
/// Pairs an ElementaryAction with a BreakContinueMarker that SkillHelper.ScaffoldedAct reads after
/// yielding the action: 0 just passes the action on, 1 ends the target-input loop, and 2 drops the
/// current handler and keeps selecting. The presets cover the Released, None, break and continue
/// cases.
/// </summary>
public struct ExtendedElementaryAction
{
    public ElementaryAction Action;
    public int BreakContinueMarker;

    public static ExtendedElementaryAction ElementaryAction(ElementaryAction action)
    {
        return new ExtendedElementaryAction()
            { Action = action, BreakContinueMarker = 0 };
    }

    public static readonly ExtendedElementaryAction Released = new ExtendedElementaryAction()
        { Action = global::ElementaryAction.Released, BreakContinueMarker = 0 };

    public static ExtendedElementaryAction None = new ExtendedElementaryAction()
        { Action = global::ElementaryAction.None, BreakContinueMarker = 0 };

    public static readonly ExtendedElementaryAction BreakAction = new ExtendedElementaryAction()
        { Action = global::ElementaryAction.None, BreakContinueMarker = 1 };

    public static readonly ExtendedElementaryAction ContinueAction = new ExtendedElementaryAction()
        { Action = global::ElementaryAction.None, BreakContinueMarker = 2 };
}
