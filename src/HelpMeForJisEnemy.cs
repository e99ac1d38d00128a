using System.Collections.Generic;

/// <summary>
/// Jis variant with isFriend set to false. An enemy has no player to confirm, so it buffs every
/// unit of its side at once.
/// </summary>
public class HelpMeForJisEnemy : HelpMeForJis
{
    public HelpMeForJisEnemy() : base(false)
    {
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var scheduler = FightController.Instance.FightScheduler;
        yield return ElementaryAction.Released;
        foreach (var entity in FightController.Instance.EntityManager.EnemyEntities)
        {
            yield return ElementaryAction.Buff(new BuffRecord() { Target = entity, Buff = new HelpMeForJisFriendBuff(scheduler.CurrentTurn, false) });
        }
    }
}
