using UnityEngine;
using Xunit;

public class BuffDurationTests
{
    /// <summary>
    /// A buff started on turn 3 for 2 turns lasts through turn 5 and is over on turn 6.
    /// </summary>
    [Theory]
    [InlineData(5, true)]
    [InlineData(6, false)]
    public void TurnDurationLastsThroughStartPlusDuration(int currentTurn, bool valid)
    {
        Host.Reset();
        var fight = new GameObject("Fight").AddComponent<FightController>();
        // The scheduler's turn counter only moves when whole turns are played; set it directly.
        typeof(FightScheduler).GetProperty(nameof(FightScheduler.CurrentTurn)).SetValue(fight.FightScheduler, currentTurn);
        var duration = new TurnDuration(3, 2);

        Assert.Equal(valid, duration.Valid());
        Assert.Equal(valid, duration.NeedApply());
    }
}
