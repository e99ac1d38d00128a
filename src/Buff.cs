using UnityEngine;

/// <summary>
/// 描述一个 buff 持续的回合数
/// </summary>
public class TurnDuration : AbsDuration
{
    /// <summary>
    /// 开始回合
    /// </summary>
    private int startTurn;

    /// <summary>
    /// 持续时间
    /// </summary>
    private int duration;

    /// <summary>
    /// startTurn and duration are in turns of the fight scheduler.
    /// </summary>
    public TurnDuration(int startTurn, int duration)
    {
        this.startTurn = startTurn;
        this.duration = duration;
    }

    // BUFF 是否有效
    public override bool Valid()
    {
        // Inclusive bound: started on turn 3 with duration 2, the buff stays valid through turn 5.
        return startTurn + duration >= FightController.Instance.FightScheduler.CurrentTurn;
    }

    /// <summary>
    /// buff 直接是否需要应用
    /// </summary>
    /// <returns>如果要应用返回 true，否则返回 false</returns>
    public override bool NeedApply()
    {
        // A turn buff applies for exactly as long as it is valid.
        return Valid();
    }

    public override string ToString()
    {
        return $"TurnDuration({startTurn}, {duration})";
    }
}

public abstract class AbsDuration
{
    public abstract bool Valid();
    public abstract bool NeedApply();
}
