/// <summary>
/// Describes the primitive steps a skill's iterator yields: a type tag plus an untyped payload. The
/// factory methods pair types with payloads (an entity for Mark, hex coordinates for the move and
/// turn types, an AttackRecord, a BuffRecord or float seconds), so a consumer must check Type
/// before casting Data.
/// </summary>
public enum ElementaryActionType
{
    None,
    TurnTo,
    ForceTurnTo,
    Move,
    ForceMove,
    Attack,
    Buff,
    Mark,
    Extra,
    Cancel,
    Wait,
    WeakScaffoldedAct,
    EmptyScaffoldedAct,

    Released
}

public struct ElementaryAction
{
    public ElementaryActionType Type;
    /// <summary>
    /// Holds the payload as object, so float seconds are boxed; the static presets leave it null.
    /// </summary>
    public object Data;
    /// <summary>
    /// Static readonly presets are copied wherever they are used, because ElementaryAction is a
    /// struct.
    /// </summary>
    public static readonly ElementaryAction None = new ElementaryAction() { Type = ElementaryActionType.None, Data = null };
    public static readonly ElementaryAction Cancel = new ElementaryAction() { Type = ElementaryActionType.Cancel, Data = null };
    public static readonly ElementaryAction EmptyExtra = new ElementaryAction() { Type = ElementaryActionType.Extra, Data = null };

    /// <summary>
    /// Released carries no data; the skills shown yield it before any of their effects.
    /// </summary>
    public static readonly ElementaryAction Released = new ElementaryAction() { Type = ElementaryActionType.Released, Data = null };

    public static ElementaryAction Mark(AbsEntity entity)
    {
        return new ElementaryAction() { Type = ElementaryActionType.Mark, Data = entity };
    }

    public static ElementaryAction Extra(object data)
    {
        return new ElementaryAction() { Type = ElementaryActionType.Extra, Data = data };
    }

    public static ElementaryAction Move(HexCoordinates coordinates)
    {
        return new ElementaryAction() { Type = ElementaryActionType.Move, Data = coordinates };
    }

    public static ElementaryAction ForceMove(HexCoordinates coordinates)
    {
        return new ElementaryAction() { Type = ElementaryActionType.ForceMove, Data = coordinates };
    }

    public static ElementaryAction TurnTo(HexCoordinates coordinates)
    {
        return new ElementaryAction() { Type = ElementaryActionType.TurnTo, Data = coordinates };
    }

    public static ElementaryAction ForceTurnTo(HexCoordinates coordinates)
    {
        return new ElementaryAction() { Type = ElementaryActionType.ForceTurnTo, Data = coordinates };
    }

    public static ElementaryAction Attack(AttackRecord attackRecord)
    {
        return new ElementaryAction() { Type = ElementaryActionType.Attack, Data = attackRecord };
    }

    public static ElementaryAction Buff(BuffRecord buffRecord)
    {
        return new ElementaryAction() { Type = ElementaryActionType.Buff, Data = buffRecord };
    }

    public static ElementaryAction Wait(float seconds)
    {
        // Seconds are stored as a float, so readers must unbox Data as float.
        return new ElementaryAction() { Type = ElementaryActionType.Wait, Data = seconds };
    }
}
